/*
 * Moves a lobbed projectile horizontally while its 高度 rises and falls under constant gravity.
 * Flight ends when 高度 reaches zero or a trigger contact hits an allowed enemy. Either way 生命值
 * becomes zero. The one-time hit branch then plays the zd_death clip, a sound and a random tilt,
 * and that clip's COMPLETE event destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;


public class AI_卷心菜投手子弹 : MonoBehaviour
{
    public Data_投射物属性 Data;
    public CircleCollider2D Col;
    public bool 击中;


    private float Y速度 = 10;
    private float 时间 = 1.5f;


    public List<AudioClip> 攻击音效 = new List<AudioClip>();


    private void Start()
    {
        Data.Data_Arm.AddDBEventListener(EventObject.COMPLETE, 动画结束);
        Data.Data_Arm.animation.Play("zd_stand", -1);
    }
    private void Update()
    {
        移动();
    }

    void 移动()
    {
        if (Data.生命值 > 0)
        {
            if (时间 > 0) { 时间 -= Time.deltaTime * Find.Data游戏管理器().GameSpeed; }
            // The collider is offset to wherever the armature sits relative to the root, so
            // contacts register at the drawn position.
            Col.offset = (Data.Data_Arm.transform.position - transform.position);
            transform.Translate(new Vector2(Data.方向, 0) * Data.移动速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed, Space.World);
            transform.GetChild(0).Rotate(new Vector3(0, 0, 750 * Data.方向) * Time.deltaTime * Find.Data游戏管理器().GameSpeed, Space.World);

            if (Data.目标)
            {
                bool check = false;
                if (Data.方向 > 0)
                {
                    check = (Data.目标.transform.position.x > transform.position.x);
                }
                else
                {
                    check = (Data.目标.transform.position.x < transform.position.x);
                }
                if (check && 时间 > 0)
                {
                    // Speed becomes remaining distance over remaining 时间. A target 6 units ahead
                    // with 1.0 s left gives 6 per second. Once the target is passed or 时间 runs
                    // out, the last speed is kept.
                    Data.移动速度 = Mathf.Abs(Data.目标.transform.position.x - transform.position.x) / 时间;
                }
            }

            Data.高度 += Y速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
            // Starting at 10 and losing 15 per second, the climb peaks after about 0.67 s of
            // scaled time.
            Y速度 -= 15 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
            if (Data.高度 <= 0) { Data.高度 = 0; Data.生命值 = 0; }
        }
        if(Data.生命值 <= 0 && !击中)
        {
            击中 = true;
            Data.Data_Arm.animation.Play("zd_death", -1);
            if(攻击音效.Count > 0) { 输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]); }
            Data.Data_Arm.transform.Rotate(new Vector3(0, 0, Random.Range(0f, 360f)));
        }
    }

    private void 动画结束(string type, EventObject eventObject)
    {
        // Completions of other clips are ignored until 击中 has been set.
        if(击中) { Destroy(gameObject); }
    }


    bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 data = Obj.GetComponent<Data_单位属性>();

            if(Data.目标 != null)
            {
                // Once a target is assigned, only that object can be struck. The vertical gap must
                // also stay under 1 + Y体积.
                if(Data.目标 != Obj) { return false; }
            }

            if (Mathf.Abs(data.transform.position.y - transform.position.y) >= 1 + data.Y体积) { return false; }
            if (data.阵营 == Data.阵营) { return false; }
            if (data.生命值 <= 0) { return false; }
            if (
                data.单位类型_碰撞类型 != 单位类型_碰撞.地面 && 
                data.单位类型_碰撞类型 != 单位类型_碰撞.飘浮 &&
                data.单位类型_碰撞类型 != 单位类型_碰撞.飞行 &&
                data.单位类型_碰撞类型 != 单位类型_碰撞.低矮
                ) 
            { return false; }

            return true;
        }
        else { return false; }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data.生命值 > 0)
        {
            if (判断_目标条件(collision.transform.parent.gameObject))
            {
                Data_单位属性 data = collision.transform.parent.GetComponent<Data_单位属性>();

                输出.伤害(gameObject, data.gameObject, Data.攻击力, Data.攻击类型_伤害类型, Data.攻击类型_武器类型);
                输出.状态(data.gameObject, 单位类型_状态.受到伤害, 0.25f);

                // Zeroing 生命值 stops movement and further hits, and lets the next 移动 start the
                // death clip.
                Data.生命值 = 0;
            }
        }
    }
}
