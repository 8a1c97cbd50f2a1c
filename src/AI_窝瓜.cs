/*
 * Drives a melee unit that leaps onto a chosen enemy and crushes everything near where it lands.
 * Each frame, Update runs in a fixed order. It first checks for removal, then syncs the animation
 * clip, speed and draw order, and only while health is above zero does it search for a target and
 * attack. Attacking records the target's position once. The DragonBones frame events ATTACK_MOVE
 * and ATTACK_MOVE_END switch the 起跳 flag that lets 攻击 glide toward that point. The ATTACK event
 * then deals damage to every qualifying enemy at that moment, not just the target.
 */
using System.Collections.Generic;
using UnityEngine;

/*******************************************************************/

/// <summary> 窝瓜 </summary>
public class AI_窝瓜 : MonoBehaviour
{
    /// <summary> 单位属性 </summary>
    public Data_单位属性 Data;

    [Header("攻击音效")]
    /// <summary> 起跳音效 </summary>
    public List<AudioClip> 起跳音效 = new List<AudioClip>();
    /// <summary> 攻击音效 </summary>
    public List<AudioClip> 攻击音效 = new List<AudioClip>();

    /// <summary>
    /// 攻击范围 only limits which units can become the target; the damage dealt by the ATTACK frame
    /// event uses its own fixed x distance of 1.
    /// </summary>
    [Header("攻击参数"), Space(20)]
    /// <summary> 攻击力 </summary>
    public float 攻击力 = 1000;
    /// <summary> 攻击范围 </summary>
    public float 攻击范围 = 1.5f;
    /// <summary> 攻击类型_武器类型 </summary>
    public 攻击类型_武器 攻击类型_武器类型 = 攻击类型_武器.碾压;
    /// <summary> 攻击类型_伤害类型 </summary>
    public 攻击类型_伤害 攻击类型_伤害类型;

    /// <summary> 动画 </summary>
    public string 播放动画;
    /// <summary> 起跳 </summary>
    public bool 起跳;
    /// <summary> 落点 </summary>
    public Vector2 落点;

    /*******************************************************************/

    private void Start()
    {
        // 初始角色动画设置
        Data.当前动画 = "stand";
        // Every gameplay effect (leap start and stop, damage, death) is driven by frame events in
        // the animation, so this listener must be registered before any clip plays.
        Data.Data_Arm.AddDBEventListener(DragonBones.EventObject.FRAME_EVENT, 事件监听);
    }

    private void Update()
    {
        // 单位临界点
        临界点();

        // 动画配置
        动画配置();
        // 动画速度
        动画速度();
        // 动画深度
        动画深度();

        if (Data.生命值 > 0)
        {
            // 检索目标
            检索目标();
            // 攻击
            攻击();
        }
    }

    /// <summary> 单位临界点 </summary>
    private void 临界点()
    {
        // Removal waits for the "stand" clip. A unit whose health reaches zero mid-attack stays
        // until its animation has returned to stand, or until a DEATH frame event arrives.
        if (Data.生命值 <= 0 && Data.当前动画 == "stand")
        {
            Destroy(gameObject);
        }
    }

    /// <summary> 检索目标 </summary>
    private void 检索目标()
    {
        // Searching only while standing keeps the target and landing point fixed for the whole
        // jump.
        if (Data.当前动画 == "stand")
        {
            Data.目标 = null;
            List<GameObject> 全部单位 = Find.Data单位集(Data.编号);
            for (int i = 0; i < 全部单位.Count; i++)
            {
                // 判断_目标距离 compares each candidate against the best one found so far, so the loop
                // ends with the best candidate. For example, with enemies at distances 3 and 1,
                // the first becomes 目标 and the second then replaces it.
                if (判断_目标条件(全部单位[i]) && 判断_目标距离(全部单位[i]))
                {
                    Data.目标 = 全部单位[i];
                }
            }
        }
    }

    /// <summary> 动画配置 </summary>
    private void 动画配置()
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;
            // The fade is issued only when the requested clip changes, so a clip is not restarted
            // every frame.
            Data.Data_Arm.animation.FadeIn(播放动画, -1, -1, 0, null, DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }
    }

    /// <summary> 动画速度 </summary>
    private void 动画速度()
    {
        // Clips other than "stand" and "attack" keep whatever timeScale was last set.
        switch (播放动画)
        {
            case "stand":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed;
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed;
                break;
        }
    }

    /// <summary> 动画深度 </summary>
    private void 动画深度()
    {
        // The sort order is y × 1000 negated and truncated, so lower units draw in front. At y =
        // 1.25 the order is -1250 + 层级序号. The extra 100 while attacking lifts the unit above
        // neighbours up to 0.1 lower in y.
        if (Data.当前动画 == "attack")
        {
            // 角色渲染深度
            Data.Data_Arm.sortingOrder = (int)-(transform.position.y * 1000) + Data.层级序号 + 100;
        }
        else
        {
            // 角色渲染深度
            Data.Data_Arm.sortingOrder = (int)-(transform.position.y * 1000) + Data.层级序号;
        }
    }

    /// <summary> 攻击 </summary>
    private void 攻击()
    {
        if (!Data.无法攻击 && Data.目标 != null && Data.当前动画 != "attack")
        {
            Data.当前动画 = "attack";
            // 落点 is captured only when the attack begins, so a target that moves afterwards is not
            // followed.
            落点 = Data.目标.transform.position;
        }

        if (起跳)
        {
            // Each frame covers 5% of the remaining gap, so starting 2 units away the unit moves
            // 0.1 in the first frame and then 0.095 in the next.
            transform.position = Vector2.Lerp(transform.position, 落点, 0.05f);
        }
    }

    /// <summary> 事件监听 </summary>
    private void 事件监听(string type, DragonBones.EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "DEATH":
                Destroy(gameObject);
                break;
            case "ATTACK_MOVE":
                起跳 = true;
                if (起跳音效.Count > 0)
                {
                    输出.音效(起跳音效[Random.Range(0, 起跳音效.Count)]);
                }
                break;
            case "ATTACK_MOVE_END":
                起跳 = false;
                break;
            case "ATTACK":
                if (攻击音效.Count > 0)
                {
                    输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]);
                }

                List<GameObject> 全部单位 = Find.Data单位集(Data.编号);
                for (int i = 0; i < 全部单位.Count; i++)
                {
                    // Every enemy passing 判断_目标条件 within 1 unit in x of the landing spot is hit,
                    // so several units can be crushed at once.
                    if (判断_目标条件(全部单位[i]) && Mathf.Abs(全部单位[i].transform.position.x - transform.position.x) <= 1)
                    {
                        输出.伤害(gameObject, 全部单位[i], 攻击力 * Data.倍数_攻击力, 攻击类型_伤害类型, 攻击类型_武器类型);
                        输出.状态(全部单位[i], 单位类型_状态.受到伤害, 0.25f);
                    }
                }
                break;
        }
    }

    /*******************************************************************/

    /// <summary> 判断目标条件 </summary>
    private bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 Data1 = Obj.GetComponent<Data_单位属性>();
            if (Data1.无法被检测)
            {
                return false;
            }
            if (Data1.阵营 == Data.阵营)
            {
                return false;
            }
            if (Data1.生命值 <= 0)
            {
                return false;
            }
            if (Mathf.Abs(Data1.transform.position.x - transform.position.x) > 攻击范围)
            {
                return false;
            }
            // Only ground, floating and low units qualify; any other collision type is never
            // selected or hit.
            if (Data1.单位类型_碰撞类型 != 单位类型_碰撞.地面 &&
                Data1.单位类型_碰撞类型 != 单位类型_碰撞.飘浮 &&
                Data1.单位类型_碰撞类型 != 单位类型_碰撞.低矮)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary> 判断目标距离 </summary>
    private bool 判断_目标距离(GameObject Obj)
    {
        // With no current target, any candidate wins. A non-obstacle always beats an obstacle.
        // Between two units of the same kind, the strictly closer one wins, so ties keep the
        // earlier one.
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
        return true;
    }
}
