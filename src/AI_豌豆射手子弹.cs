/*
 * Moves a fired bullet in a straight line while simulating its height under gravity, and deals
 * damage on trigger contact. Its health drops on each blocking hit, and it also drops to zero when
 * its height reaches the ground. Either way, the death clip, a random rotation and a hit sound
 * play exactly once, guarded by 击中. The COMPLETE listener then destroys the object when that clip
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary> 豌豆射手子弹 </summary>
public class AI_豌豆射手子弹 : MonoBehaviour
{
    /// <summary> 单位属性 </summary>
    public Data_投射物属性 Data;

    /// <summary> 音效 </summary>
    [Header("攻击音效")]
    /// <summary> 攻击音效 </summary>
    public List<AudioClip> 攻击音效 = new List<AudioClip>();

    /// <summary> 击中 </summary>
    public bool 击中;

    /*******************************************************************/

    private void Start()
    {
        // The complete listener lets the pea be destroyed only after the zd_death clip finishes.
        Data.Data_Arm.AddDBEventListener(DragonBones.EventObject.COMPLETE, 动画结束);
        // The flight clip plays while the bullet is alive; its completion events are ignored until
        // 击中 is set.
        Data.Data_Arm.animation.Play("zd_stand", -1);
    }

    private void Update()
    {
        // 移动
        移动();
    }

    /// <summary> 移动 </summary>
    private void 移动()
    {
        // Position and height change only while the bullet is alive, so a spent bullet stays in
        // place during its death clip.
        if (Data.生命值 > 0)
        {
            // 子弹物理
            transform.Translate(new Vector2(Data.方向, 0) * Data.移动速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed);
            // Height uses the vertical speed before gravity lowers it by 3 per second. For a
            // shooter at height 0 with 尺寸 1, height starts at 0.4 with speed 0.5 and reaches 0
            // after about 0.7 s, which is about 5.7 units of travel at speed 8.
            Data.高度 += Data.Y速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
            Data.Y速度 -= 3 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }

        // Touching the ground counts as a miss that ends the bullet.
        if (Data.高度 <= 0)
        {
            Data.生命值 = 0;
        }

        // 击中 ensures the death clip, rotation and sound run only once even though health stays at
        // zero.
        if (Data.生命值 <= 0 && !击中)
        {
            击中 = true;
            Data.Data_Arm.animation.Play("zd_death", -1);
            Data.Data_Arm.transform.Rotate(new Vector3(0,0,Random.Range(0f,360f)));
            if (攻击音效.Count > 0)
            {
                输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]);
            }
        }
    }

    /// <summary> 动画结束 </summary>
    private void 动画结束(string type, DragonBones.EventObject eventObject)
    {
        // The check ignores completions of the flight clip, so only the death clip's end removes
        // the bullet.
        if (击中)
        {
            Destroy(gameObject);
        }
    }

    /*******************************************************************/

    /// <summary> 判断目标条件 </summary>
    private bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 Data1 = Obj.GetComponent<Data_单位属性>();
            if (Data1.阵营 == Data.阵营)
            {
                return false;
            }
            if (Data1.生命值 <= 0)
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

    /// <summary> 碰撞触发 </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The collider sits on a child of the unit, so the unit data is read from its parent. Hits
        // are ignored once health is zero.
        if (Data.生命值 > 0 && 判断_目标条件(collision.transform.parent.gameObject))
        {
            Data_单位属性 Data1 = collision.transform.parent.GetComponent<Data_单位属性>();
            输出.伤害(gameObject, Data1.gameObject, Data.攻击力, Data.攻击类型_伤害类型, Data.攻击类型_武器类型);
            输出.状态(Data1.gameObject, 单位类型_状态.受到伤害, 0.25f);
            // Units that do not block bullets are damaged but let the bullet continue; with 子弹生命值
            // 1, the first blocking unit ends it.
            if (Data1.无法阻挡子弹 == false)
            {
                Data.生命值--;
            }

        }
    }
}
