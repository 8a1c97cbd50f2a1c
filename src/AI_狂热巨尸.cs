/*
 * Runs a heavy melee unit with the same per-frame order and shared Data record as the ordinary
 * unit, but its attacks are discrete. A cooldown gates starting the attack animation, the ATTACK
 * frame event deals one hit, and ATTACK_END returns it to stand. Walking only moves the unit
 * between the WALK_GO and WALK_EXIT frame events, which toggle 移动速率. Damage shows in three health
 * stages, and Data.状态_搏击僵尸防御姿态 is raised while walking.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_狂热巨尸 : MonoBehaviour
{
    public Data_单位属性 Data;
    public float 攻击力 = 800;
    public float 攻击范围 = 0.6f;
    public float 攻击冷却_上限 = 1.5f;
    /// <summary>
    /// Cooldown timer counting up toward 攻击冷却_上限; an attack can start only once it has reached the
    /// cap.
    /// </summary>
    public float 攻击冷却 = 1.5f;
    public float 移动速度 = 0.25f;
    public bool 闲置移动 = true;
    public 攻击类型_伤害 攻击类型_伤害类型;
    public 攻击类型_武器 攻击类型_武器类型;
    public bool 移动中;
    public string 播放动画;

    public List<AudioClip> 攻击音效 = new List<AudioClip>();
    public List<AudioClip> 断肢音效 = new List<AudioClip>();
    public List<AudioClip> 死亡音效 = new List<AudioClip>();
    public List <Sprite> 飞物_头部 = new List<Sprite>();

    /// <summary>
    /// Step multiplier of 0 or 1 set by walk frame events and reset to 0 on every animation change.
    /// </summary>
    public float 移动速率;

    void Start()
    {
        Data.当前动画 = "stand";
        Data.Data_Arm.AddDBEventListener(DragonBones.EventObject.FRAME_EVENT, 事件监听);
    }

    void Update()
    {
        临界点();
        动画配置(); 
        动画速度();
        动画深度();
        if (Data.生命值>0)
        {
            尸体损耗();
            检索目标();
            攻击();
            移动();
        }  
    }

    private void 临界点()
    {
        // Stages fall at 66% and 33% of the range above the critical point: with 上限 3000 and 临界点
        // 1000 they fire at 2320 and 1660, and a single large hit can pass several stages in one
        // call.
        if (Data.生命值 <= (Data.生命值_上限 - Data.生命值_临界点) * 0.66f + Data.生命值_临界点  && Data.临界点 < 1)
        {
            Data.临界点 = 1;
            Data.Data_Arm.armature.GetSlot("绷带2").displayIndex = 0;
        }
        if (Data.生命值 <= (Data.生命值_上限 - Data.生命值_临界点) * 0.33f + Data.生命值_临界点 && Data.临界点 < 2)
        {
            Data.临界点 = 2;
            Data.Data_Arm.armature.GetSlot("绷带").displayIndex = 0;
            Data.Data_Arm.armature.GetSlot("身体").displayIndex = 1;
        }
        // Head stage also hides the bandage, and zeroing 防具生命值 marks any armour as gone.
        if (Data.生命值 <= Data.生命值_临界点  && Data.临界点 < 3)
        {
            Data.临界点 = 3;
            Data.防具生命值 = 0;

            Slot 头部 = Data.Data_Arm.armature.GetSlot("头部");
            头部.displayIndex = -1;
            头部.displayController = "none";
            Slot 嘴 = Data.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "none";
            Slot 左眼 = Data.Data_Arm.armature.GetSlot("左眼");
            左眼.displayIndex = -1;
            左眼.displayController = "none";
            Slot 右眼 = Data.Data_Arm.armature.GetSlot("右眼");
            右眼.displayIndex = -1;
            右眼.displayController = "none";
            Slot 绷带 = Data.Data_Arm.armature.GetSlot("绷带");
            绷带.displayIndex = -1;
            绷带.displayController = "none";

            if (断肢音效.Count > 0)
            {
                输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)] );
            }

            if (飞物_头部.Count > 0)
            {
                GameObject Obj_抛物 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 目标 = Obj_抛物.GetComponent<Data_掉落物>();
                目标.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_头部[Random.Range(0, 飞物_头部.Count)];
                Obj_抛物.transform.position = new Vector2(transform.position.x, transform.position.y + 2.15f * Data.尺寸);
                目标.落点Y = transform.position.y;
                目标.X速度 = Random.Range(-2f, 2f);
                目标.Y速度 = Random.Range(1f, 2f);
                目标.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.3f, Data.尺寸 * 0.3f);
                目标.影子.localScale = new Vector2(Data.尺寸 * 3f, Data.尺寸 * 1.5f);
            }
        }  

        if (Data.生命值 <= 0 && Data.当前动画 != "death") //死亡
        {
            播放动画 = "";
            Data.当前动画 = "death";
        }
    }

    private void 尸体损耗()
    {
        if (Data.生命值 <= Data.生命值_临界点)
        {
            // Headless decay here is 40 per second, twice the ordinary unit's rate.
            Data.生命值 -= 40f * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }
    }

    private void 检索目标()
    {
        Data.目标 = null;
        List<GameObject> Coll_Objs = Find.Data单位集(Data.编号);

        for (int A = 0; A < Coll_Objs.Count; A++)
        {
            if (判断_目标条件(Coll_Objs[A]) && 判断_目标距离(Coll_Objs[A]))
            {
                Data.目标 = Coll_Objs[A];
            }
        }
    }

    private void 动画配置()
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;
            // A new walk starts stationary until its WALK_GO event fires.
            移动速率 = 0;
            Data.Data_Arm.animation.FadeIn(播放动画 + "0");
        }
    }
    private void 动画速度()
    {
        switch (播放动画)
        {
            case "stand":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f,1.25f);
                break;
            case "walk":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                break;
            case "death":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                break;
        }
        // Reads the requested animation, so the flag changes in the same frame a walk is
        // requested.
        if (Data.当前动画 == "walk")
        {
            Data.状态_搏击僵尸防御姿态 = 1;
        }
        else
        {
            Data.状态_搏击僵尸防御姿态 = 0;
        }
    }
    private void 动画深度()
    {
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 1000) + Data.层级序号;
    }

    private void 攻击()
    {
        if (Data.生命值 > 0)
        {
            if (!Data.无法攻击)
            {
                if (Data.目标 != null)
                {
                    if (Mathf.Abs(Data.目标.transform.position.x - transform.position.x) <= 攻击范围)
                    {
                        if (攻击冷却 >= 攻击冷却_上限) 
                        {
                            if (Data.生命值 > Data.生命值_临界点)
                            {
                                if (Data.当前动画 != "attack")
                                {
                                    // Restarting the timer at -0.1..0.1 means the next attack
                                    // needs 1.4–1.6 s at unit speed; the != "attack" guard stops
                                    // an ongoing swing from resetting it.
                                    攻击冷却 = Random.Range(-0.1f, 0.1f);
                                    Data.当前动画 = "attack";
                                }
                            }
                        }
                    }
                }
            }

            // The cooldown refills whether or not a target exists, scaled by game, global and
            // attack speed.
            if (攻击冷却 < 攻击冷却_上限) 
            {
                攻击冷却 += Time.deltaTime * Find.Data游戏管理器().GameSpeed * Data.全局速度 * Data.攻击速度;
            }
        }
    }

    private void 移动()
    {
        // After an attack the unit stays standing until the cooldown refills, then resumes
        // walking.
        if (播放动画 == "stand" && 闲置移动 && !Data.无法移动 && 攻击冷却 >= 攻击冷却_上限)
        {
            Data.当前动画 = "walk";
        }

        if (播放动画 == "walk")
        {
            if (Data.无法移动)
            {
                Data.当前动画 = "stand";
            }
        }

        if (播放动画 == "walk")
        {
            // Movement is zero except between WALK_GO and WALK_EXIT.
            transform.Translate(new Vector2(移动速率, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f));
        }
    }

    private void 事件监听(string type, EventObject eventObject)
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
                if (Data.生命值 > Data.生命值_临界点 && Data.目标 != null)
                {
                    // One hit per ATTACK event with no deltaTime factor: 800 × 倍数_攻击力 each swing;
                    // a lost target or loss of the head skips it.
                    输出.伤害(gameObject, Data.目标, 攻击力 * Data.倍数_攻击力, 攻击类型_伤害类型, 攻击类型_武器类型);
                    输出.状态(Data.目标, 单位类型_状态.受到伤害, 0.25f);
                }
                break;
            case "ATTACK_END":
                Data.当前动画 = "stand";
                break;
            case "WALK_GO":
                移动速率 = 1;
                break;
            case "WALK_EXIT":
                移动速率 = 0;
                break;
        }
    }

    /// <summary>
    /// Compared with the ordinary unit, it needs targets above their own critical point, limits
    /// range to exactly 攻击范围 rather than six times it, and also accepts buried units.
    /// </summary>
    private bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 查询 = Obj.GetComponent<Data_单位属性>();

            if (查询.无法被检测) return false;
            if (查询.阵营 == Data.阵营) return false;
            if (!(查询.生命值 > 查询.生命值_临界点)) return false;
            if (Mathf.Abs(查询.transform.position.x - transform.position.x) > 攻击范围) return false;
            if (Data.方向 > 0)
            {
                if (!(查询.transform.position.x >= Data.transform.position.x)) return false; 
            }
            else
            {
                if (!(查询.transform.position.x <= Data.transform.position.x))return false; 
            }
            if (查询.单位类型_碰撞类型 != 单位类型_碰撞.地面 && 查询.单位类型_碰撞类型 != 单位类型_碰撞.飘浮 && 查询.单位类型_碰撞类型 != 单位类型_碰撞.埋地) return false;
            return true;
        }
        return false;
    }

    private bool 判断_目标距离(GameObject Obj)
    {
        // With no current target any candidate counts as closer, so 检索目标 ends on the nearest.
        if (Data.目标 != null && Obj != null)
        {
            if (Vector2.Distance(Obj.GetComponent<Data_单位属性>().transform.position, Data.transform.position) >= Vector2.Distance(Data.目标.transform.position, Data.transform.position))
            {
                return false;
            }
            return true;
        }
        return true;
    }
}
