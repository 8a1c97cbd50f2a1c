/*
 * Moves a projectile horizontally until its 生命值 runs out. On touching an enemy ground or floating
 * unit, it deals damage, applies a 0.25 s hurt status and a 3 s freeze (unless the unit is
 * immune), and loses one life if the unit blocks projectiles. At zero life it plays zd_death once,
 * and the COMPLETE listener destroys it when that animation finishes.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class AI_寒冰射手子弹 : MonoBehaviour
{
    public Data_投射物属性 Data;
    public List<AudioClip> 攻击音效 = new List<AudioClip>();
    public List<AudioClip> 冰冻音效 = new List<AudioClip>();
    /// <summary>
    /// Latches once the projectile has died, so zd_death starts only once and the completion
    /// handler knows to destroy the object.
    /// </summary>
    public bool 击中;

    void Start()
    {
        Data.Data_Arm.AddDBEventListener(EventObject.COMPLETE, 动画结束);
        Data.Data_Arm.animation.Play("zd_stand");
    }
    void Update()
    {
        移动();
    }
    void 移动()
    {
        if (Data.生命值 > 0)
        {
            // 生命值 works as a hit budget here: a value of 2 lets the projectile pass through one
            // blocking unit and stop at the second.
            transform.Translate(new Vector2(Data.方向, 0) * Data.移动速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed);
        }
        if (Data.生命值 <= 0 && !击中)
        {
            击中 = true;
            Data.Data_Arm.animation.Play("zd_death");
        }
    }
    void 动画结束(string type, EventObject eventObject)
    {
        // The listener receives completion of any animation, so this check keeps a finished
        // zd_stand from removing a projectile that is still flying.
        if (击中)
        {
            Destroy(gameObject);
        }
    }
    bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 Data_ = Obj.GetComponent<Data_单位属性>();
            if (Data_.阵营 == Data.阵营)
            {
                return false;
            }
            if (Data_.生命值 <= 0)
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
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data.生命值 > 0)
        {
            // Expects the collider to sit on a child of the unit, with the unit's data on the
            // parent object.
            if (判断_目标条件(collision.transform.parent.gameObject))
            {
                Data_单位属性 Data_ = collision.transform.parent.GetComponent<Data_单位属性>();

                if (攻击音效.Count > 0)
                {
                    输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]);
                }
                输出.伤害(gameObject, Data_.gameObject, Data.攻击力, Data.攻击类型_伤害类型, Data.攻击类型_武器类型);
                输出.状态(Data_.gameObject, 单位类型_状态.受到伤害, 0.25f);

                if (!Data_.无法冰冻)
                {
                    // The freeze sound plays only when the target is not already frozen; the
                    // status is still reapplied on every hit.
                    if (Data_.状态_冰冻 == 0 && 冰冻音效.Count > 0)
                    {
                        输出.音效(冰冻音效[Random.Range(0, 冰冻音效.Count)]);
                    }
                    输出.状态(Data_.gameObject, 单位类型_状态.冰冻, 3);
                }

                // Non-blocking targets are damaged but let the projectile continue at full life.
                if (!Data_.无法阻挡子弹)
                {
                    Data.生命值 -= 1;
                }
            }
        }
    }
}
