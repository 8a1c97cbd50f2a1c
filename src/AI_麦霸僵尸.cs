/*
 * Runs a walking melee unit that loses body parts as its health falls. Each frame, Update checks
 * the health thresholds, syncs the animation clip, speed and draw order, and then, while alive,
 * applies health drain, target search, attack start and walking. Damage is applied from the ATTACK
 * frame event. ATTACK_END goes back to "stand", and the WALK_1 and WALK_2 events turn forward
 * motion off and on within the walk cycle. Data.临界点 stores how far the unit has broken, so each
 * breakage runs once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> 麦霸僵尸 </summary>
public class AI_麦霸僵尸 : MonoBehaviour
{
    /// <summary> 单位属性 </summary>
    public Data_单位属性 Data;

    /// <summary> 音效 </summary>
    [Header("音效")]
    /// <summary> 攻击音效 </summary>
    public List<AudioClip> 攻击音效 = new List<AudioClip>();
    /// <summary> 断肢音效 </summary>
    public List<AudioClip> 断肢音效 = new List<AudioClip>();
    /// <summary> 死亡音效 </summary>
    public List<AudioClip> 死亡音效 = new List<AudioClip>();

    /// <summary> 飞出物 </summary>
    [Header("飞出物")]
    /// <summary> 飞出物 </summary>
    public List<Sprite> 飞物_胳膊 = new List<Sprite>();
    /// <summary> 飞出物 </summary>
    public List<Sprite> 飞物_头部 = new List<Sprite>();
    /// <summary> 飞出物 </summary>
    public List<Sprite> 飞物_路障 = new List<Sprite>();
    /// <summary> 飞出物 </summary>
    public List<Sprite> 飞物_铁桶 = new List<Sprite>();


    /// <summary>
    /// When 闲置移动 is false, the unit stays standing instead of walking on its own.
    /// </summary>
    [Header("状态参数")]
    /// <summary> 闲置移动 </summary>
    public bool 闲置移动 = true;
    /// <summary> 移动速度 </summary>
    public float 移动速度 = 0.4f;

    [Header("攻击参数")]
    /// <summary> 攻击力 </summary>
    public float 攻击力 = 50;
    /// <summary> 攻击范围 </summary>
    public float 攻击范围 = 0.5f;
    /// <summary> 攻击类型_武器 </summary>
    public 攻击类型_武器 攻击类型_武器类型;
    /// <summary> 攻击类型_伤害 </summary>
    public 攻击类型_伤害 攻击类型_伤害类型;

    /// <summary> 移动速率 </summary>
    public float 移动速率;
    /// <summary> 移动中 </summary>
    public bool 移动中;
    /// <summary> 动画 </summary>
    public string 播放动画;

    /*******************************************************************/

    private void Start()
    {
        // 初始角色动画设置
        Data.当前动画 = "stand";
        // Damage, death sounds, removal and the stepping rhythm all come from frame events handled
        // by this listener.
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

        // Everything below stops once health is zero; only the death animation and its events
        // continue.
        if (Data.生命值 > 0)
        {
            // 尸体损耗
            尸体损耗();
            // 检索目标
            检索目标();
            // 攻击
            攻击();
            // 移动
            移动();
        }
    }

    /// <summary> 单位临界点 </summary>
    private void 临界点()
    {
        // The first threshold is halfway between 生命值_临界点 and 生命值_上限. For example, with 上限 270 and
        // 临界点 90, it is 180 × 0.5 + 90 = 180. A single large hit can pass both thresholds in one
        // frame, and then both blocks run in order.
        if (Data.生命值 <= (Data.生命值_上限 - Data.生命值_临界点) * 0.5f + Data.生命值_临界点 && Data.临界点 < 1)
        {
            Data.临界点 = 1;
            // The upper arm switches to its second display, while the forearm and hand slots are
            // hidden by setting a display index of -1.
            Data.Data_Arm.armature.GetSlot("右胳膊").displayIndex = 1;

            DragonBones.Slot 右小胳膊 = Data.Data_Arm.armature.GetSlot("右小胳膊");
            右小胳膊.displayIndex = -1;
            右小胳膊.displayController = "none";
            DragonBones.Slot 右手 = Data.Data_Arm.armature.GetSlot("右手");
            右手.displayIndex = -1;
            右手.displayController = "none";

            if (断肢音效.Count > 0)
            {
                输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }

            if (飞物_胳膊.Count > 0)
            {
                // A drop object is spawned at 0.4 × 尺寸 above the unit with a random sprite and a
                // random sideways and upward speed. Its landing height is set to the unit's feet.
                GameObject Obj = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 抛物 = Obj.GetComponent<Data_掉落物>();
                抛物.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_胳膊[Random.Range(0, 飞物_胳膊.Count)];
                Obj.transform.position = new Vector2(transform.position.x, transform.position.y + 0.4f * Data.尺寸);
                抛物.落点Y = transform.position.y;
                抛物.X速度 = Random.Range(-2f, 2f);
                抛物.Y速度 = Random.Range(1f, 2f);
                抛物.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.5f, Data.尺寸 * 0.5f);
                抛物.影子.localScale = new Vector2(Data.尺寸 * 1.5f, Data.尺寸 * 1);
            }
        }

        // At or below 生命值_临界点, the head, mouth, microphone, glasses and hat slots are hidden and a
        // head piece is thrown. Armor health is also cleared.
        if (Data.生命值 <= Data.生命值_临界点 && Data.临界点 < 2)
        {
            Data.临界点 = 2;
            Data.防具生命值 = 0;

            DragonBones.Slot 头部 = Data.Data_Arm.armature.GetSlot("头部");
            头部.displayIndex = -1;
            头部.displayController = "none";
            DragonBones.Slot 嘴 = Data.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "none";
            DragonBones.Slot 嘴3 = Data.Data_Arm.armature.GetSlot("麦霸僵尸/嘴3");
            嘴3.displayIndex = -1;
            嘴3.displayController = "none";
            DragonBones.Slot 麦克风 = Data.Data_Arm.armature.GetSlot("麦克风");
            麦克风.displayIndex = -1;
            麦克风.displayController = "none";
            DragonBones.Slot 麦克风线 = Data.Data_Arm.armature.GetSlot("麦克风线");
            麦克风线.displayIndex = -1;
            麦克风线.displayController = "none";
            DragonBones.Slot 眼镜 = Data.Data_Arm.armature.GetSlot("眼镜");
            眼镜.displayIndex = -1;
            眼镜.displayController = "none";
            DragonBones.Slot 帽子 = Data.Data_Arm.armature.GetSlot("帽子");
            帽子.displayIndex = -1;
            帽子.displayController = "none";

            if (断肢音效.Count > 0)
            {
                输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }

            if (飞物_头部.Count > 0)
            {
                GameObject Obj = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 抛物 = Obj.GetComponent<Data_掉落物>();
                抛物.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_头部[Random.Range(0, 飞物_头部.Count)];
                Obj.transform.position = new Vector2(transform.position.x, transform.position.y + 0.9f * Data.尺寸);
                抛物.落点Y = transform.position.y;
                抛物.X速度 = Random.Range(-2f, 2f);
                抛物.Y速度 = Random.Range(1f, 2f);
                抛物.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.5f, Data.尺寸 * 0.5f);
                抛物.影子.localScale = new Vector2(Data.尺寸 * 3, Data.尺寸 * 1.5f);
            }
        }

        // Clearing 播放动画 forces 动画配置, later in this frame, to see a change and fade in the death
        // clip.
        if (Data.生命值 <= 0 && Data.当前动画 != "death")
        {
            播放动画 = "";
            Data.当前动画 = "death";
        }
    }

    /// <summary> 尸体损耗 </summary>
    private void 尸体损耗()
    {
        // Below the critical value, health drains at 20 per second of game time, so from 90 the
        // unit reaches zero in 4.5 s without further damage.
        if (Data.生命值 <= Data.生命值_临界点)
        {
            Data.生命值 -= 20 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }
    }

    /// <summary> 检索目标 </summary>
    private void 检索目标()
    {
        // Candidates come from the unit lists for this 编号 and the two neighbouring numbers, and
        // the first match in that order is taken.
        Data.目标 = null;
        List<GameObject> 全部单位 = Find.Data单位集(Data.编号);
        全部单位.AddRange(Find.Data单位集(Data.编号 + 1));
        全部单位.AddRange(Find.Data单位集(Data.编号 - 1));
        for (int i = 0; i < 全部单位.Count; i++)
        {
            if (判断_目标条件(全部单位[i]))
            {
                Data.目标 = 全部单位[i];
                return;
            }
        }
    }

    /// <summary> 动画配置 </summary>
    private void 动画配置()
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;
            Data.Data_Arm.animation.FadeIn(播放动画, -1, -1, 0, null, DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }
    }

    /// <summary> 动画速度 </summary>
    private void 动画速度()
    {
        switch (播放动画)
        {
            case "stand":
                // Standing, walking and dying all scale with 移动速度; only attacking uses 攻击速度. The
                // random factor of 0.8 to 1.1 is drawn again every frame.
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "walk":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
            case "death":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.8f, 1.1f) * Find.Data游戏管理器().GameSpeed;
                break;
        }
    }

    /// <summary> 动画深度 </summary>
    private void 动画深度()
    {
        // 角色渲染深度
        Data.Data_Arm.sortingOrder = (int)-(transform.position.y * 1000) + Data.层级序号;
    }

    /// <summary> 攻击 </summary>
    private void 攻击()
    {
        // An attack begins whenever a target exists; "attack" stays until the ATTACK_END frame
        // event sets "stand" again.
        if (!Data.无法攻击 && Data.目标 != null && Data.当前动画 != "attack")
        {
            Data.当前动画 = "attack";
        }
    }

    /// <summary> 移动 </summary>
    private void 移动()
    {
        // The walk and stand switches test the clip actually playing (播放动画), not the requested
        // one.
        if (播放动画 == "stand" && 闲置移动 && !Data.无法移动)
        {
            Data.当前动画 = "walk";
        }

        if (播放动画 == "walk" && Data.无法移动)
        {
            Data.当前动画 = "stand";
        }

        if (播放动画 == "walk")
        {
            // Movement is only applied while 移动速率 is 1. With all multipliers at 1 and 移动速度 0.4,
            // the unit advances 0.4 units per second of game time in its facing direction during
            // those parts of the cycle.
            transform.Translate(new Vector2(移动速率, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed);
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
            case "DEATH_SOUND":
                if (死亡音效.Count > 0)
                {
                    输出.音效(死亡音效[Random.Range(0, 死亡音效.Count)]);
                }
                break;
            case "ATTACK":
                // Once health is at or below the critical value, the attack animation no longer
                // deals damage. Every enemy passing 判断_命中条件 is hit, not just the current target.
                if (Data.生命值 > Data.生命值_临界点)
                {
                    Data.目标 = null;
                    List<GameObject> 全部单位 = Find.Data单位集(Data.编号);
                    全部单位.AddRange(Find.Data单位集(Data.编号 + 1));
                    全部单位.AddRange(Find.Data单位集(Data.编号 - 1));
                    for (int i = 0; i < 全部单位.Count; i++)
                    {
                        if (判断_命中条件(全部单位[i]))
                        {
                            输出.伤害(gameObject, 全部单位[i], 攻击力, 攻击类型_伤害类型, 攻击类型_武器类型);
                            输出.状态(全部单位[i], 单位类型_状态.受到伤害, 0.25f);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                Data.当前动画 = "stand";
                break;
            // These two frame events split the walk cycle into phases with and without forward
            // motion.
            case "WALK_1":
                移动速率 = 0;
                break;
            case "WALK_2":
                移动速率 = 1;
                break;
        }
    }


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
            if (Data1.单位类型_碰撞类型 != 单位类型_碰撞.地面 &&
                Data1.单位类型_碰撞类型 != 单位类型_碰撞.飘浮)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    private bool 判断_命中条件(GameObject Obj)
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
            // The hit check allows 1.2 times the selection range (0.6 for 0.5), so a target chosen
            // at the edge of range can still be hit after moving slightly during the swing.
            if (Mathf.Abs(Data1.transform.position.x - transform.position.x) > 攻击范围 * 1.2f)
            {
                return false;
            }
            if (Data1.单位类型_碰撞类型 != 单位类型_碰撞.地面 &&
                Data1.单位类型_碰撞类型 != 单位类型_碰撞.飘浮)
            {
                return false;
            }
            return true;
        }
        return false;
    }
}
