/*
 * Drives a walking, attacking unit that carries newspaper armor, working entirely through its
 * shared Data_单位属性 record and DragonBones frame events. Every frame Update handles damage stages,
 * animation choice, playback speed and depth. While the unit is alive it also drains health,
 * re-picks a target, attacks and moves. Data.当前动画 holds the requested animation and 播放动画 holds the
 * one last faded in; 动画配置 adds "_bz" while armor health remains. Frame events end the
 * newspaper-loss sequence, set stride speed, play sounds and destroy the object at the end of the
 * death animation.
 */
using UnityEngine;
using System.Collections.Generic;
using DragonBones;

public class AI_报纸僵尸 : MonoBehaviour
{
    public Data_单位属性 Data;
    /// <summary>
    /// Damage per second at unit speeds, because 攻击 multiplies it by the frame time.
    /// </summary>
    public float 攻击力 = 200;
    public 攻击类型_伤害 攻击类型_伤害类型;
    public 攻击类型_武器 攻击类型_武器类型;
    public float 攻击范围 = 0.5f;
    public float 移动速度 = 0.35f;
    /// <summary>
    /// Stride factor set by the WALK_1 and WALK_2 frame events. It is 0 unless set otherwise, so no
    /// distance is covered before the first event.
    /// </summary>
    public float 移动速率;
    public bool 移动中;
    /// <summary>
    /// Allows the stand-to-walk switch in 移动; when false the unit waits in place.
    /// </summary>
    public bool 闲置移动 = true;
    public string 播放动画;
    public List<AudioClip> 攻击音效 = new List<AudioClip>();
    public List<AudioClip> 断肢音效 = new List<AudioClip>();
    public List<AudioClip> 死亡音效 = new List<AudioClip>();
    public List<AudioClip> 报纸音效 = new List<AudioClip>();
    public List<AudioClip> 愤怒音效 = new List<AudioClip>();
    public GameObject 防具效果;
    public List<Sprite> 飞物_胳膊 = new List<Sprite>();
    public List<Sprite> 飞物_头部 = new List<Sprite>();

    void Start()
    {
        Data.当前动画 = "stand";

        // 报纸僵尸动画事件
        Data.Data_Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件监听);
    }
    void Update()
    {
        临界点();
        动画配置();
        动画速度();
        动画深度();

        if (Data.生命值 > 0)
        {
            尸体损耗();
            检索目标();
            攻击();
            移动();
        }
    }

    /// <summary>
    /// The first threshold lies midway between maximum health and 生命值_临界点. For example, with 270
    /// and 90 it is (270 - 90) * 0.5 + 90 = 180. The `&lt; 1` and `&lt; 2` guards make each stage
    /// fire once and let a large hit trigger both stages in one frame.
    /// </summary>
    void 临界点()
    {
        if (Data.生命值 <= (Data.生命值_上限 - Data.生命值_临界点) * 0.5f + Data.生命值_临界点 && Data.临界点 < 1)
        {
            Data.临界点 = 1;
            Data.Data_Arm.armature.GetSlot("右胳膊").displayIndex = 1;// 显示断肢
            DragonBones.Slot 右小胳膊 = Data.Data_Arm.armature.GetSlot("右小胳膊");// 隐藏小胳膊
            右小胳膊.displayIndex = -1;
            // Setting the display controller to "none" is paired with index -1 on each hidden
            // slot.
            右小胳膊.displayController = "none";
            DragonBones.Slot 右手 = Data.Data_Arm.armature.GetSlot("右手");// 隐藏手
            右手.displayIndex = -1;
            右手.displayController = "none";

            if (断肢音效.Count > 0)
            {
                输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }
            if (飞物_胳膊.Count > 0)
            {
                GameObject Clone = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 Data_ = Clone.GetComponent<Data_掉落物>();
                Data_.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_胳膊[Random.Range(0, 飞物_胳膊.Count)];
                Clone.transform.position = new Vector2(transform.position.x, transform.position.y + 0.4f * Data.尺寸);
                Data_.落点Y = transform.position.y;
                Data_.X速度 = Random.Range(-2f, 2f);
                Data_.Y速度 = Random.Range(1f, 2f);
                Data_.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.5f, Data.尺寸 * 0.5f);
                Data_.影子.localScale = new Vector2(Data.尺寸 * 1.5f, Data.尺寸 * 1f);
            }
        }
        if (Data.生命值 <= Data.生命值_临界点 && Data.临界点 < 2)
        {
            Data.临界点 = 2;
            // Losing the head zeroes armor health. If the newspaper is still on, the armor block
            // further down therefore strips it in this same frame.
            Data.防具生命值 = 0;
            DragonBones.Slot 头部 = Data.Data_Arm.armature.GetSlot("头部"); // 隐藏所有头部部件
            头部.displayIndex = -1;
            头部.displayController = "none";
            DragonBones.Slot 嘴 = Data.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "none";
            DragonBones.Slot 眼镜 = Data.Data_Arm.armature.GetSlot("眼镜");
            眼镜.displayIndex = -1;
            眼镜.displayController = "none";
            DragonBones.Slot 头发 = Data.Data_Arm.armature.GetSlot("头发");
            头发.displayIndex = -1;
            头发.displayController = "none";
            DragonBones.Slot 眉毛 = Data.Data_Arm.armature.GetSlot("眉毛");
            眉毛.displayIndex = -1;
            眉毛.displayController = "none";



            if (断肢音效.Count > 0)
            {
                输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }
            if (飞物_头部.Count > 0)
            {
                GameObject Clone = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 Data_ = Clone.GetComponent<Data_掉落物>();
                Data_.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_头部[Random.Range(0, 飞物_头部.Count)];
                Clone.transform.position = new Vector2(transform.position.x, transform.position.y + 0.9f * Data.尺寸);
                Data_.落点Y = transform.position.y;
                Data_.X速度 = Random.Range(-2f, 2f);
                Data_.Y速度 = Random.Range(1f, 2f);
                Data_.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.5f, Data.尺寸 * 0.5f);
                Data_.影子.localScale = new Vector2(Data.尺寸 * 3f, Data.尺寸 * 1.5f);
            }
        }

        // 尸体死亡
        if (Data.生命值 <= 0 && Data.当前动画 != "death")
        {
            // Clearing the played name guarantees 动画配置 sees a mismatch and fades into death. If
            // the newspaper is also stripped below in this frame, 当前动画 becomes "fn" and the next
            // frame's check sets death again.
            播放动画 = "";
            Data.当前动画 = "death";
            Data.状态_报纸僵尸愤怒 = 0;
        }

        // 防具临界点
        if (Data.防具类型 == 单位类型_防具.报纸)
        {
            // Paper bands are at 66% and 33% of armor maximum. Reaching 0 hides the paper, clears
            // the armor type so this block stops running, starts the "fn" animation and spawns the
            // paper effect mirrored by 方向.
            DragonBones.Slot 报纸 = Data.Data_Arm.armature.GetSlot("报纸1");
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 1)
            {
                Data.防具临界点 = 1;
                报纸.displayIndex = 0;
            }
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.33f && Data.防具生命值 < Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 2)
            {
                Data.防具临界点 = 2;
                报纸.displayIndex = 1;
            }
            if (Data.防具生命值 < Data.防具生命值_上限 * 0.33f && Data.防具临界点 != 3)
            {
                Data.防具临界点 = 3;
                报纸.displayIndex = 2;
            }
            if (Data.防具生命值 <= 0 && Data.防具临界点 != -1)
            {
                Data.防具临界点 = -1;
                报纸.displayIndex = -1;
                Data.防具类型 = 单位类型_防具.无;

                if (断肢音效.Count > 0)
                {
                    输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
                }
                Data.当前动画 = "fn";

                GameObject Clone = Instantiate(防具效果, new Vector2(transform.position.x + 0.2f * Data.方向, transform.position.y), Quaternion.identity);
                Clone.transform.localScale = new Vector3(Data.尺寸 * Data.方向, Data.尺寸, 1);
                if (报纸音效.Count > 0)
                {
                    输出.音效(报纸音效[Random.Range(0, 报纸音效.Count)]);
                }
                if (愤怒音效.Count > 0)
                {
                    输出.音效(愤怒音效[Random.Range(0, 愤怒音效.Count)]);
                }
            }
        }
    }
    void 尸体损耗()
    {
        // After head loss the body drains 20 health per second at game speed 1, so 90 remaining
        // health runs out in 4.5 s.
        if (Data.生命值 <= Data.生命值_临界点)
        {
            Data.生命值 -= 20f * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }
    }

    void 检索目标()
    {
        // Cleared every frame, so a target that dies or leaves range is dropped at once.
        Data.目标 = null;
        List<GameObject> 全部单位 = Find.Data单位集(Data.编号);
        for (int i = 0; i < 全部单位.Count; i++)
        {
            // 判断_目标距离 accepts a candidate when there is no target yet or when it is strictly
            // closer than the current one. The loop therefore ends on the nearest valid unit, and
            // on a tie the earlier unit is kept.
            if (判断_目标条件(全部单位[i]) == true && 判断_目标距离(全部单位[i]) == true)
            {
                Data.目标 = 全部单位[i];
            }

        }
    }

    void 动画配置() // 播放单位动画
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;
            // The suffixed clip is chosen from armor health at fade time, while the stored 播放动画
            // keeps the plain name.
            if (Data.防具生命值 > 0)
            {
                Data.Data_Arm.animation.FadeIn(播放动画 + "_bz");
            }
            else
            {
                Data.Data_Arm.animation.FadeIn(播放动画);
            }
        }
    }
    void 动画速度() // 单位速度由 动画速度 决定
    {
        // A fresh random factor between 0.8 and 1.1 is drawn every frame. For example, with all
        // speeds at 1 the timeScale varies from 0.8 to 1.1 frame by frame. Names not listed keep
        // their previous timeScale.
        switch (播放动画)
        {
            case "stand":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "walk":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "death":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "stand_bz":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "walk_bz":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "attack_bz":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "fn":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
        }
    }
    void 动画深度() // 单位深度由 Y轴坐标 决定
    {
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 1000) + Data.层级序号;
    }
    void 攻击()
    {
        // No attacking during the "fn" sequence; the FN frame event returns the unit to stand.
        if (Data.无法攻击 == false && Data.当前动画 != "fn")
        {
            if (Data.目标 != null)
            {
                if (Data.当前动画 != "attack")
                {
                    Data.当前动画 = "attack";
                }
                // A headless body still plays the attack animation but deals no damage. At 200
                // damage per second, 50 fps and unit speeds, each frame deals 4.
                if (Data.生命值 > Data.生命值_临界点)
                {
                    输出.伤害(gameObject, Data.目标, 攻击力 * Data.全局速度 * Data.攻击速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed, 攻击类型_伤害类型, 攻击类型_武器类型);
                    输出.状态(Data.目标, 单位类型_状态.受到伤害, 0.25f);
                }
            }
            else
            {
                // Only an attack is cancelled, so walk or fn continue when no target remains.
                if (Data.当前动画 == "attack")
                {
                    Data.当前动画 = "stand";
                }
            }
        }
    }
    void 移动()
    {
        // These checks read 播放动画, which is updated in 动画配置 earlier in Update. A change requested
        // by 攻击 in this frame therefore takes effect on the next one.
        if (播放动画 == "stand" || 播放动画 == "stand_bz")
        {
            if (闲置移动 && !Data.无法移动)
            {
                Data.当前动画 = "walk";
            }
        }
        if (播放动画 == "walk" || 播放动画 == "walk_bz")
        {
            if (Data.无法移动)
            {
                Data.当前动画 = "stand";
            }
        }
        if (播放动画 == "walk" || 播放动画 == "walk_bz")
        {
            // For example, 移动速率 1, 方向 -1, 移动速度 0.35 and other factors 1 move the unit 0.35 units
            // per second to the left. The 0.2 stride factor slows it between footfalls.
            transform.Translate(new Vector2(移动速率, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed);
        }
    }
    void 事件监听(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            // The unit is destroyed from the death animation's event rather than when health
            // reaches zero, so the body stays visible until the animation marks its end.
            case "DEATH":
                Destroy(gameObject);
                break;
            case "DEATH_SOUND":
                if (死亡音效.Count > 0)
                {
                    输出.音效(死亡音效[Random.Range(0, 死亡音效.Count)]);
                }
                break;
            case "ATTACK":
                // The attack sound is silent once the head is gone, matching the lack of damage in
                // 攻击.
                if (Data.生命值 > Data.生命值_临界点 && 攻击音效.Count > 0)
                {
                    输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]);
                }
                break;
            // Ends the newspaper-loss sequence: the unit returns to stand, the angry status is
            // set, and the base speed rises from 0.35 to 0.6.
            case "FN": // 结束翻脸后变后的动作
                Data.当前动画 = "stand";
                Data.状态_报纸僵尸愤怒 = 1;
                移动速度 = 0.6f;
                break;
            case "WALK_1": // 行走动作 第一只脚落地
                移动速率 = 0.2f;
                break;
            case "WALK_2":// 行走动作 第二只脚落地
                移动速率 = 1;
                break;
        }
    }
    /// <summary>
    /// Valid targets must be detectable, in another faction, alive, within 攻击范围 on the x axis only,
    /// and of ground or floating collision type.
    /// </summary>
    bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 Data_ = Obj.GetComponent<Data_单位属性>();
            if (Data_.无法被检测)
            {
                return false;
            }
            if (Data_.阵营 == Data.阵营)
            {
                return false;
            }
            if (Data_.生命值 <= 0)
            {
                return false;
            }
            if (Mathf.Abs(Data_.transform.position.x - transform.position.x) > 攻击范围)
            {
                return false;
            }
            if (Data_.单位类型_碰撞类型 != 单位类型_碰撞.地面 && Data_.单位类型_碰撞类型 != 单位类型_碰撞.飘浮)
            {
                return false;
            }
            return true;
        }
        else
        {
            return false;
        }
    }
    bool 判断_目标距离(GameObject Obj)
    {
        if (Data.目标 != null && Obj != null)
        {
            // Both distances are measured from this unit's Data transform.
            if (Vector2.Distance(Obj.GetComponent<Data_单位属性>().transform.position, Data.transform.position) < Vector2.Distance(Data.目标.transform.position, Data.transform.position))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }
}
