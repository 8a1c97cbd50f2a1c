/*
 * Drives a unit that lobs projectiles at enemies. Each frame it removes itself at zero health and
 * keeps the DragonBones armature's clip, playback speed and sort order in step with the shared
 * Data_单位属性. While alive, it picks a target and starts an attack when the cooldown is full. Clips
 * change only when Data.当前动画 is set. The projectile is fired by the armature's ATTACK frame event,
 * not by 攻击, and ATTACK_END returns the unit to "stand".
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;


public class AI_卷心菜投手 : MonoBehaviour
{
    public Data_单位属性 Data;


    public float 子弹生命值 = 1;
    public float 攻击力 = 50;
    public float 攻击范围 = 10;
    public float 攻击冷却_上限 = 2.4f;
    public float 攻击冷却 = 2.4f;
    public 攻击类型_伤害 攻击类型_伤害类型;
    public 攻击类型_武器 攻击类型_武器类型 = 攻击类型_武器.抛物线投射物;


    public string 播放动画;
    public GameObject 子弹;


    public List<AudioClip> 攻击音效 = new List<AudioClip>();


    private void Start()
    {
        Data.当前动画 = "stand";

        Data.Data_Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件监听);
    }
    private void Update()
    {
        // Clip changes are applied before speed. Target search runs before 攻击, so a target found
        // this frame can be attacked in the same frame.
        临界点();
        动画配置();
        动画速度();
        动画深度();
        if (Data.生命值 > 0)
        {
            检索目标();
            攻击();
        }
    }


    private void 临界点()
    {
        if (Data.生命值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    private void 检索目标()
    {
        // Searching only while the cooldown is full keeps the chosen target fixed from the start
        // of one attack until the next can begin.
        if (攻击冷却 >= 攻击冷却_上限)
        {
            Data.目标 = null;
            List<GameObject> Arr = Find.Data单位集(Data.编号);
            // A later candidate replaces Data.目标 only when 判断_目标距离 prefers it. The loop therefore
            // ends with the nearest non-obstacle enemy, or with the nearest obstacle when no other
            // unit qualifies.
            for(int i = 0; i < Arr.Count; i++)
            {
                if(判断_目标条件(Arr[i]) && 判断_目标距离(Arr[i]))
                {
                    Data.目标 = Arr[i];
                }
            }
        }
    }
    private void 动画配置()
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;

            int 变种 = 0;
            switch (播放动画)
            {
                case "attack":
                    {
                        // The int overload excludes 3, so the clip is attack0, attack1 or attack2.
                        // Other states use variant 0, such as stand0.
                        变种 = Random.Range(0, 3);
                        break;
                    }
            }


            Data.Data_Arm.animation.FadeIn
                (
                    播放动画 + 变种,
                    -1,
                    -1, 
                    0, 
                    null, 
                    AnimationFadeOutMode.SameLayerAndGroup
                );
        }
    }
    private void 动画速度()
    {
        switch (播放动画)
        {
            case "stand":
                {
                    Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                    break;
                }
            case "attack":
                {
                    Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                    break;
                }
        }
    }
    private void 动画深度()
    {
        // Lower units draw in front. At y = 1.5 the order is -1500 plus 层级序号, and at y = -2 it is
        // 2000 plus 层级序号.
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 1000) + Data.层级序号;
    }

    private void 攻击()
    {
        if (!Data.无法攻击 && Data.目标 != null && 攻击冷却 >= 攻击冷却_上限 && Data.生命值 > Data.生命值_临界点)
        {
            // Resetting to a small random value instead of zero staggers units that share the same
            // cooldown.
            攻击冷却 = Random.Range(-0.1f, 0.1f);
            if (Data.当前动画 != "attack")
            {
                Data.当前动画 = "attack";
            }
        }

        if(攻击冷却 < 攻击冷却_上限)
        {
            // The cooldown refills in scaled time. With every speed factor at 1 and a limit of
            // 2.4, about 2.4 seconds pass between attacks.
            攻击冷却 += Time.deltaTime * Find.Data游戏管理器().GameSpeed * Data.全局速度 * Data.攻击速度;
        }
    }

    private void 事件监听(string type, EventObject eventObject)
    {
        switch(eventObject.name)
        {
            case "DEATH": { Destroy(gameObject); break; }
            case "ATTACK":
                {
                    if (攻击音效.Count > 0)
                    {
                        输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]);
                    }

                    if (Data.目标 == null)
                    {
                        检索目标();
                    }

                    // The projectile spawns 0.1 × 尺寸 opposite the facing direction. With 尺寸 1 and
                    // 方向 1 it starts 0.1 to the left of the unit.
                    GameObject obj = Instantiate(子弹, new Vector2(transform.position.x - 0.1f * Data.尺寸 * Data.方向, transform.position.y), Quaternion.identity);
                    Data_投射物属性 zd = obj.GetComponent<Data_投射物属性>();
                    if(Data.目标)
                    {
                        zd.目标 = Data.目标;
                    }
                    zd.高度 = Data.高度 + 1.2f * Data.尺寸;
                    zd.攻击力 = 攻击力 * Data.倍数_攻击力;
                    zd.生命值 = 子弹生命值;
                    zd.尺寸 = Data.尺寸 * 1.2f;
                    zd.阵营 = Data.阵营;
                    zd.方向 = Data.方向;
                    zd.Y底线 = transform.position.y;
                    zd.攻击类型_伤害类型 = 攻击类型_伤害类型;
                    zd.攻击类型_武器类型 = 攻击类型_武器类型;
                    break;
                }
            case "ATTACK_END": { Data.当前动画 = "stand"; break; }
        }
    }


    /// <summary>
    /// Accepts detectable units of another faction that are above their health threshold, within
    /// 攻击范围 horizontally, on the facing side, and of ground or floating collision type. Vertical
    /// distance is not checked.
    /// </summary>
    bool 判断_目标条件(GameObject Obj)
    {
        if(Obj != null)
        {
            Data_单位属性 data = Obj.GetComponent<Data_单位属性>();
            if (data.无法被检测) { return false; }

            if (data.阵营 == Data.阵营) { return false; }
            if (data.生命值 <= data.生命值_临界点) { return false; }

            if (Mathf.Abs(data.transform.position.x - transform.position.x) > 攻击范围) { return false; }

            if (Data.方向 > 0)
            {
                if (data.transform.position.x < Data.transform.position.x) { return false; }
            }
            else
            {
                if (data.transform.position.x > Data.transform.position.x) { return false; }
            }

            if (
                data.单位类型_碰撞类型 != 单位类型_碰撞.地面 && 
                data.单位类型_碰撞类型 != 单位类型_碰撞.飘浮
                ) 
            { return false; }

            return true;
        }else { return false; }
    }
    /// <summary>
    /// With no current target, any candidate wins. Otherwise a non-obstacle beats an obstacle, and
    /// between equals only a strictly closer unit wins, so ties keep the earlier one.
    /// </summary>
    bool 判断_目标距离(GameObject Obj)
    {
        if (Data.目标 != null && Obj != null)
        {
            Data_单位属性 NewData = Obj.GetComponent<Data_单位属性>();
            Data_单位属性 OldData = Data.目标.GetComponent<Data_单位属性>();
            if (!NewData.是障碍物 && OldData.是障碍物)
            {
                return true;
            }

            if (NewData.是障碍物 && !OldData.是障碍物)
            {
                return false;
            }

            if (Vector2.Distance(NewData.transform.position, Data.transform.position) < Vector2.Distance(Data.目标.transform.position, Data.transform.position))
            {
                return true;
            }
            return false;
        }
        else
        {
            return true;
        }
    }
}
