/*
 * Controls a stationary shooter that fires projectiles at the first enemy found in front of it.
 * Update checks removal, syncs the animation clip, speed and draw order, then, while alive,
 * searches and attacks. A cooldown value that climbs toward 攻击冷却_上限 gates both target search and
 * the start of an attack. The ATTACK frame event spawns and configures a bullet from the 子弹
 * prefab. ATTACK_END returns the unit to "stand".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> 豌豆射手 </summary>
public class AI_豌豆射手 : MonoBehaviour
{
    /// <summary> 单位属性 </summary>
    public Data_单位属性 Data;

    /// <summary> 音效 </summary>
    [Header("攻击音效")]
    /// <summary> 攻击音效 </summary>
    public List<AudioClip> 攻击音效 = new List<AudioClip>();

    [Header("子弹", order = 0), Header("参数"), Space(20)]
    /// <summary> 子弹 </summary>
    public GameObject 子弹;
    /// <summary> 子弹生命值 </summary>
    public float 子弹生命值 = 1;
    /// <summary> 子弹速度 </summary>
    public float 子弹速度 = 8.0f;

    [Header("攻击参数", order = 1), Header("状态"), Space(20)]
    /// <summary> 攻击力 </summary>
    public float 攻击力 = 20;
    /// <summary> 攻击范围 </summary>
    public float 攻击范围 = 10;
    /// <summary> 攻击冷却 </summary>
    public float 攻击冷却_上限 = 1.1f;
    /// <summary> 攻击冷却 </summary>
    public float 攻击冷却 = 1.1f;
    /// <summary> 攻击类型_武器类型 </summary>
    public 攻击类型_武器 攻击类型_武器类型 = 攻击类型_武器.直线投射物;
    /// <summary> 攻击类型_伤害类型 </summary>
    public 攻击类型_伤害 攻击类型_伤害类型;

    /// <summary> 动画 </summary>
    public string 播放动画;

    /*******************************************************************/

    private void Start()
    {
        // 初始角色动画设置
        Data.当前动画 = "stand";
        // Shooting and the return to "stand" both come from animation frame events handled by this
        // listener.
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
        // Unlike the jumping unit, this one is destroyed as soon as health reaches zero,
        // regardless of animation.
        if (Data.生命值 <= 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary> 检索目标 </summary>
    private void 检索目标()
    {
        // Searching only when the cooldown is full means the target chosen then is the one the
        // next attack uses.
        if (攻击冷却 >= 攻击冷却_上限)
        {
            Data.目标 = null;
            List<GameObject> 全部单位 = Find.Data单位集(Data.编号);
            for (int i = 0; i < 全部单位.Count; i++)
            {
                if (判断_目标条件(全部单位[i]))
                {
                    // The first qualifying unit in list order is taken, not the nearest.
                    Data.目标 = 全部单位[i];
                    return;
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
            // Clip names in this armature carry a "0" suffix, so "attack" plays "attack0".
            Data.Data_Arm.animation.FadeIn(播放动画 + "0", -1, -1, 0, null, DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }
    }

    /// <summary> 动画速度 </summary>
    private void 动画速度()
    {
        switch (播放动画)
        {
            case "stand":
                // The random factor is drawn again every frame, so the playback speed jitters
                // between 75% and 125% of the scaled rate.
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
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
        // Attacks also require health above 生命值_临界点, so a badly damaged unit stops shooting.
        if (!Data.无法攻击 && Data.目标 != null && 攻击冷却 >= 攻击冷却_上限 && Data.生命值 > Data.生命值_临界点)
        {
            if (Data.当前动画 == "stand")
            {
                // The cooldown is reset to a small random value rather than zero. With all speed
                // factors at 1 and a limit of 1.1, the next shot becomes ready after roughly 1.0
                // to 1.2 seconds.
                攻击冷却 = Random.Range(-0.1f, 0.1f);
                if (Data.当前动画 != "attack")
                {
                    Data.当前动画 = "attack";
                }
            }
        }

        // The cooldown grows with frame time scaled by game, global and attack speed, so doubling
        // 攻击速度 halves the wait.
        if (攻击冷却 < 攻击冷却_上限)
        {
            // 攻击冷却
            攻击冷却 += Time.deltaTime * Find.Data游戏管理器().GameSpeed * Data.全局速度 * Data.攻击速度;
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
            case "ATTACK":
                if (攻击音效.Count > 0)
                {
                    输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]);
                }
                // The bullet starts 0.1 × 尺寸 ahead of the unit in its facing direction.
                Data_投射物属性 Data1 = Instantiate(子弹, new Vector2(transform.position.x + 0.1f * Data.尺寸 * Data.方向, transform.position.y), Quaternion.identity).GetComponent<Data_投射物属性>();
                // The bullet starts 0.4 × 尺寸 above the shooter's own height, with a small upward
                // speed. The bullet script then applies gravity to this height.
                Data1.高度 = Data.高度 + 0.4f * Data.尺寸;
                Data1.Y速度 = 0.50f;
                // Bullet health counts how many blocking units it can hit before it stops.
                Data1.生命值上限 = 子弹生命值;
                Data1.生命值 = 子弹生命值;
                Data1.攻击力 = 攻击力 * Data.倍数_攻击力;
                Data1.尺寸 = Data.尺寸;
                Data1.阵营 = Data.阵营;
                Data1.方向 = Data.方向;
                Data1.攻击类型_武器类型 = 攻击类型_武器类型;
                Data1.攻击类型_伤害类型 = 攻击类型_伤害类型;
                Data1.移动速度 = 子弹速度;
                break;
            case "ATTACK_END":
                // Returning to "stand" is what lets 攻击 start the next shot once the cooldown is
                // full again.
                Data.当前动画 = "stand";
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
            // Only enemies in the facing direction qualify. A unit at exactly the same x passes in
            // either direction.
            if (Data.方向 > 0)
            {
                if (Data1.transform.position.x < Data.transform.position.x)
                {
                    return false;
                }
            }
            else
            {
                if (Data1.transform.position.x > Data.transform.position.x)
                {
                    return false;
                }
            }
            // Ground and floating units are valid targets; low units are not, unlike for the
            // leaping unit.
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
