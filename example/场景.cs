using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds the lawn scene and its prefabs in code, turns typed commands into the clicks
/// Unity's buttons would send, runs frames and prints what the screen would show.
/// </summary>
public static class 场景
{
    public const string 名称 = "草坪";
    const int 路线层 = 8, 单位层 = 9, 投射物层 = 10, 受击层 = 11;

    public static List<UI_卡牌框> 卡牌 = new List<UI_卡牌框>();
    public static UI_地图格子[,] 格子;
    public static Text 暂停按钮;

    public static void 启动()
    {
        for (int a = 路线层; a <= 受击层; a++)
        {
            for (int b = a; b <= 受击层; b++)
            {
                Physics2D.IgnoreLayerCollision(a, b, !(a == 路线层 && b == 单位层) && !(a == 投射物层 && b == 受击层));
            }
        }
        Host.Scene(名称, 构建);
        SceneManager.LoadScene(名称);
    }

    static void 构建()
    {
        new GameObject("游戏管理器") { tag = "游戏管理器" }.AddComponent<Data_游戏管理器>();
        GameObject 界面 = new GameObject("游戏UI") { tag = "游戏UI" };
        Data_游戏UI UI = 界面.AddComponent<Data_游戏UI>();
        UI.阳光值 = "500";
        UI.阳光显示框 = 界面.AddComponent<Text>();
        UI.参数_生命值 = 界面.AddComponent<InputField>();
        UI.参数_攻击倍数 = 界面.AddComponent<InputField>();
        UI.参数_攻击速度倍数 = 界面.AddComponent<InputField>();
        UI.参数_移动速度倍数 = 界面.AddComponent<InputField>();
        UI.参数_阵营 = 界面.AddComponent<Dropdown>();
        UI.参数_方向 = 界面.AddComponent<Dropdown>();
        暂停按钮 = new GameObject("暂停按钮").AddComponent<Text>();
        暂停按钮.text = "暂 停";

        格子 = new UI_地图格子[5, 9];
        for (int 行 = 1; 行 <= 5; 行++)
        {
            GameObject 路线 = 物体("路线" + 行, null, new Vector2(5, -行));
            路线.layer = 路线层;
            路线.AddComponent<Collider地图路线碰撞>().编号 = 行;
            路线.AddComponent<BoxCollider2D>().size = new Vector2(11, 0.9f);
            for (int 列 = 1; 列 <= 9; 列++)
            {
                GameObject 物 = 物体("格子", null, new Vector2(列, -行));
                UI_地图格子 格 = 格子[行 - 1, 列 - 1] = 物.AddComponent<UI_地图格子>();
                格.编号 = 行;
                格.类型 = 地图格子类型.草坪;
                格.主体图像 = 物.AddComponent<Image>();
            }
        }

        GameObject 掉落物 = 预制("掉落物", "掉落物");
        Data_掉落物 落 = 掉落物.AddComponent<Data_掉落物>();
        落.掉落物 = 物体("掉落物", 掉落物, default).AddComponent<SpriteRenderer>().transform;
        落.影子 = 物体("影子", 掉落物, default).AddComponent<SpriteRenderer>().transform;
        Host.Resource("Obj_掉落物", 掉落物);
        GameObject 阳光 = 预制("阳光", "阳光");
        阳光.AddComponent<UI_阳光>();

        AnimationData 站立 = 循环("stand0"), 射击 = 一次("attack0", 0.6f, "ATTACK", "ATTACK_END");
        AnimationData[] 僵尸动画 = { 站立, 循环("walk0"), 循环("run0"), 循环("attack0", (0.5f, "ATTACK")), 死亡("death0") };
        卡牌.Clear();

        var 向日葵 = 单位<AI_向日葵>("向日葵", 300, 0, 站立, 一次("sun0", 1, "SUN", "SUN_END"));
        向日葵.子弹 = 阳光;
        植物卡(向日葵, 50);
        var 豌豆射手 = 单位<AI_豌豆射手>("豌豆射手", 300, 0, 站立, 射击);
        豌豆射手.子弹 = 投射物<AI_豌豆射手子弹>("豌豆").gameObject;
        植物卡(豌豆射手, 100);
        var 寒冰射手 = 单位<AI_豌豆射手>("寒冰射手", 300, 0, 站立, 射击);
        寒冰射手.子弹 = 投射物<AI_寒冰射手子弹>("寒冰豌豆").gameObject;
        植物卡(寒冰射手, 175);
        var 卷心菜投手 = 单位<AI_卷心菜投手>("卷心菜投手", 300, 0, 站立,
            一次("attack0", 1, "ATTACK", "ATTACK_END"), 一次("attack1", 1, "ATTACK", "ATTACK_END"), 一次("attack2", 1, "ATTACK", "ATTACK_END"));
        AI_卷心菜投手子弹 卷心菜 = 投射物<AI_卷心菜投手子弹>("卷心菜");
        卷心菜.Col = 卷心菜.GetComponent<CircleCollider2D>();
        卷心菜.Data.移动速度 = 4;
        卷心菜投手.子弹 = 卷心菜.gameObject;
        植物卡(卷心菜投手, 100);
        var 坚果墙 = 单位<AI_坚果墙>("坚果墙", 4000, 0, 循环("stand"));
        防具(植物卡(坚果墙, 50), 单位类型_防具.盔甲, 1000);
        var 窝瓜 = 单位<AI_窝瓜>("窝瓜", 300, 0, 循环("stand"),
            一次("attack", 2, "ATTACK_MOVE", "ATTACK_MOVE_END", "ATTACK", "DEATH"));
        植物卡(窝瓜, 50);

        僵尸卡(单位<AI_普通僵尸>("普通僵尸", 270, 90, 僵尸动画), 50);
        防具(僵尸卡(单位<AI_普通僵尸>("路障僵尸", 270, 90, 僵尸动画), 75), 单位类型_防具.路障, 370);
        防具(僵尸卡(单位<AI_普通僵尸>("铁桶僵尸", 270, 90, 僵尸动画), 125), 单位类型_防具.铁桶, 1100);
        var 报纸僵尸 = 单位<AI_报纸僵尸>("报纸僵尸", 270, 90, 循环("stand_bz"), 步行("walk_bz", "WALK_1", "WALK_2"),
            循环("attack_bz", (0.5f, "ATTACK")), 一次("fn", 1, "FN"), 循环("stand"), 步行("walk", "WALK_1", "WALK_2"),
            循环("attack", (0.5f, "ATTACK")), 死亡("death"));
        报纸僵尸.防具效果 = 预制("报纸碎片", "Untagged");
        报纸僵尸.防具效果.AddComponent<SpriteRenderer>();
        防具(僵尸卡(报纸僵尸, 100), 单位类型_防具.报纸, 150);
        僵尸卡(单位<AI_麦霸僵尸>("麦霸僵尸", 500, 150, 循环("stand"), 步行("walk", "WALK_1", "WALK_2"),
            一次("attack", 1, "ATTACK", "ATTACK_END"), 死亡("death")), 100);
        僵尸卡(单位<AI_搏击僵尸>("搏击僵尸", 1000, 100, 站立, 循环("walk0"), 循环("run0"), 循环("jump0"), 一次("attack0", 0.8f, "ATTACK", "ATTACK_END"),
            一次("attack1", 0.8f, "ATTACK", "ATTACK_END"), 一次("attack_run0", 0.8f, "ATTACK", "ATTACK_END"), 死亡("death0")), 150);
        僵尸卡(单位<AI_狂热巨尸>("狂热巨尸", 3000, 600, 站立, 步行("walk0", "WALK_GO", "WALK_EXIT"),
            一次("attack0", 2, "ATTACK", "ATTACK_END"), 死亡("death0")), 300);
    }

    /// <summary>
    /// A unit prefab: Data_单位属性 and its AI on a root with a small collider for the lanes, an
    /// armature child with the AI's clips and one mesh, and a hitbox child for projectiles.
    /// </summary>
    static T 单位<T>(string 名, float 生命值, float 临界点, params AnimationData[] 动画) where T : MonoBehaviour, new()
    {
        GameObject 根 = 预制(名, "Untagged");
        根.layer = 单位层;
        根.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        Data_单位属性 属性 = 根.AddComponent<Data_单位属性>();
        属性.生命值 = 属性.生命值_上限 = 生命值;
        属性.生命值_临界点 = 临界点;
        属性.单位类型_碰撞类型 = 单位类型_碰撞.地面;
        属性.受伤音效_本体.Add(声音("受伤"));
        属性.受伤音效_防具.Add(声音("防具受伤"));
        T AI = 根.AddComponent<T>();
        typeof(T).GetField("Data").SetValue(AI, 属性);
        GameObject 骨架 = 物体("骨架", 根, default);
        属性.Data_Arm = 骨架.AddComponent<UnityArmatureComponent>();
        属性.Data_Arm.animations.AddRange(动画);
        物体("网格", 骨架, default).AddComponent<MeshRenderer>();
        GameObject 受击 = 物体("受击框", 根, default);
        受击.layer = 受击层;
        BoxCollider2D 框 = 受击.AddComponent<BoxCollider2D>();
        框.size = new Vector2(0.6f, 1.2f);
        框.offset = new Vector2(0, 0.5f);
        return AI;
    }

    static T 投射物<T>(string 名) where T : MonoBehaviour, new()
    {
        GameObject 根 = 预制(名, "投射物");
        根.layer = 投射物层;
        Data_投射物属性 属性 = 根.AddComponent<Data_投射物属性>();
        T AI = 根.AddComponent<T>();
        typeof(T).GetField("Data").SetValue(AI, 属性);
        属性.Data_Arm = 物体("骨架", 根, default).AddComponent<UnityArmatureComponent>();
        属性.Data_Arm.animations.AddRange(new[] { 循环("zd_stand"), 一次("zd_death", 0.3f) });
        根.AddComponent<CircleCollider2D>().radius = 0.15f;
        return AI;
    }

    static Data_单位属性 植物卡(MonoBehaviour AI, int 价格)
    {
        Data_单位属性 属性 = 卡牌框(AI, 价格, 1, 1);
        属性.是占据格子的建筑物 = true;
        return 属性;
    }

    /// <summary> Zombies also get a placeholder for each sound list and each 飞物_ list. </summary>
    static Data_单位属性 僵尸卡(MonoBehaviour AI, int 价格)
    {
        foreach (var 字段 in AI.GetType().GetFields())
        {
            if (字段.GetValue(AI) is List<AudioClip> 音效) 音效.Add(声音(字段.Name));
            if (字段.GetValue(AI) is List<Sprite> 飞物) 飞物.Add(new Sprite { name = 字段.Name });
        }
        return 卡牌框(AI, 价格, -1, 2);
    }

    static Data_单位属性 卡牌框(MonoBehaviour AI, int 价格, int 方向, int 阵营)
    {
        Data_单位属性 属性 = AI.GetComponent<Data_单位属性>();
        GameObject 物 = new GameObject("卡牌" + (卡牌.Count + 1)) { tag = "卡牌框" };
        UI_卡牌框 卡 = 物.AddComponent<UI_卡牌框>();
        卡.生成单位 = 属性.gameObject;
        卡.价格 = 价格;
        卡.冷却时间 = 卡.冷却时间上限 = 3;
        卡.方向 = 方向;
        卡.阵营 = 阵营;
        卡.放置音效.Add(声音("放置"));
        卡.价格文字组件 = 物.AddComponent<Text>();
        卡.冷却进度条组件 = 物.AddComponent<Image>();
        卡牌.Add(卡);
        return 属性;
    }

    static void 防具(Data_单位属性 属性, 单位类型_防具 类型, float 生命值)
    {
        属性.防具类型 = 类型;
        属性.防具生命值 = 属性.防具生命值_上限 = 生命值;
    }

    static GameObject 预制(string 名, string 标签)
    {
        var 物 = new GameObject(名) { tag = 标签 };
        Host.Prefab(物);
        return 物;
    }

    static GameObject 物体(string 名, GameObject 父, Vector2 位置)
    {
        var 物 = new GameObject(名);
        物.transform.position = 位置;
        物.transform.SetParent(父?.transform);
        return 物;
    }

    static AudioClip 声音(string 名) => AudioClip.Create(名, 22050, 1, 44100, false);
    static AnimationData 循环(string 名, params (float, string)[] 事件) => new AnimationData(名, 1, 0, 事件);
    static AnimationData 步行(string 名, string 起, string 止) => 循环(名, (0.25f, 起), (0.75f, 止));
    static AnimationData 死亡(string 名) => new AnimationData(名, 1.5f, 1, (0.5f, "DEATH_SOUND"), (1.5f, "DEATH"));

    /// <summary> A clip played once, its events spread evenly and the last at its end. </summary>
    static AnimationData 一次(string 名, float 时长, params string[] 事件) =>
        new AnimationData(名, 时长, 1, 事件.Select((e, i) => (时长 * (i + 1) / 事件.Length, e)).ToArray());

    /// <summary> Does what one typed command says; a click is followed by one frame, as Unity's would be. </summary>
    public static void 执行(string 命令)
    {
        string[] 词 = 命令.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (词.Length == 0) return;
        Data_游戏UI UI = Find.Data游戏UI();
        switch (词[0])
        {
            case "卡牌": 卡牌[int.Parse(词[1]) - 1].点击(); break;
            case "格子": 格子[int.Parse(词[1]) - 1, int.Parse(词[2]) - 1].点击(); break;
            case "阳光":
                foreach (GameObject 物 in GameObject.FindGameObjectsWithTag("阳光")) 物.GetComponent<UI_阳光>().点击();
                break;
            case "暂停": UI.暂停(暂停按钮); break;
            case "重新开始": UI.初始化(); break;
            case "沙盒": UI.沙盒模式 = 词[1] == "开"; break;
            case "输入": 参数<InputField>(UI, 词[1]).text = 词.Length > 2 ? 词[2] : ""; break;
            case "选择": 参数<Dropdown>(UI, 词[1]).value = int.Parse(词[2]); break;
            case "等":
                for (int i = (int)Math.Round(double.Parse(词[1]) * 60); i > 0; i--) Host.Frame();
                return;
            default:
                Console.WriteLine("命令: 卡牌 N · 格子 行 列 · 阳光 · 暂停 · 重新开始 · 沙盒 开|关 · 输入 字段 [值] · 选择 阵营|方向 序号 · 等 秒");
                return;
        }
        Host.Frame();
    }

    static T 参数<T>(Data_游戏UI UI, string 名) => (T)typeof(Data_游戏UI).GetField("参数_" + 名).GetValue(UI);

    public static string 状态()
    {
        Data_游戏UI UI = Find.Data游戏UI();
        UI_卡牌框 选中 = UI.当前选择卡牌;
        var 行 = new List<string> { $"阳光 {UI.阳光值} · 选中 {(选中 ? 选中.生成单位.name : "无")} · {暂停按钮.text}" };
        for (int 路 = 1; 路 <= 5; 路++)
        {
            IEnumerable<string> 单位 = Find.Data单位集(路).Where(o => o).OrderBy(o => o.transform.position.x).Select(o => o.GetComponent<Data_单位属性>())
                .Select(d => $"{d.gameObject.name} x={d.transform.position.x:F2} 生命值={d.生命值:F0} 防具={d.防具生命值:F0} {d.当前动画}");
            行.Add(($"{路}路 " + string.Join(" · ", 单位)).TrimEnd());
        }
        行.Add($"阳光×{数("阳光")} 投射物×{数("投射物")} 掉落物×{数("掉落物")}");
        return string.Join(Environment.NewLine, 行);
    }

    static int 数(string 标签) => GameObject.FindGameObjectsWithTag(标签).Length;
}
