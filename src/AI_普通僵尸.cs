/*
 * Drives one melee unit every frame. It watches health thresholds and strips arm, head and armour
 * displays from the DragonBones armature, dropping a debris object and a sound for each. It keeps
 * the playing animation in step with the state requested in Data.当前动画. While health is above zero
 * it also drains health below the critical point, picks the nearest valid enemy, deals damage
 * every frame while in range, and walks or runs along Data.方向. Methods change state by writing
 * Data.当前动画, and 动画配置 fades the new animation in on the next frame; the object is destroyed by the
 * DEATH frame event.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_普通僵尸 : MonoBehaviour
{
    /// <summary>
    /// Shared unit record (health, thresholds, speed multipliers, faction, facing, armature) that
    /// every method here reads and writes; it must be assigned before Start runs.
    /// </summary>
    public Data_单位属性 Data;
    public float 攻击力 = 50;
    public float 攻击范围 = 0.5f;
    public float 移动速度 = 0.4f;
    public bool 闲置移动 = true;
    public 攻击类型_伤害 攻击类型_伤害类型;
    public 攻击类型_武器 攻击类型_武器类型;
    public bool 移动中;
    /// <summary>
    /// Name of the animation last faded in; movement and animation speed follow this, not the
    /// requested Data.当前动画, so a state change takes effect one 动画配置 call later.
    /// </summary>
    public string 播放动画;

    /// <summary>
    /// Each sound and debris list is optional: an empty list skips that sound or debris spawn
    /// instead of indexing.
    /// </summary>
    public List<AudioClip> 攻击音效 = new List<AudioClip>();
    public List<AudioClip> 断肢音效 = new List<AudioClip>();
    public List<AudioClip> 死亡音效 = new List<AudioClip>();
    public List<Sprite> 飞物_胳膊 = new List<Sprite>();
    public List<Sprite> 飞物_头部 = new List<Sprite>();
    public List<Sprite> 飞物_路障 = new List<Sprite>();
    public List<Sprite> 飞物_铁桶 = new List<Sprite>();

    void Start()
    {
        Data.当前动画 = "stand";
        // Frame events from the animations (DEATH, DEATH_SOUND, ATTACK) reach 事件监听 through this
        // listener, so destruction and death sounds depend on the animation data firing them.
        Data.Data_Arm.AddDBEventListener(DragonBones.EventObject.FRAME_EVENT, 事件监听);
    }

    void Update()
    {
        // 临界点 runs first so a death detected this frame is faded in by 动画配置 in the same frame; the
        // animation steps run even at zero health so the death animation keeps playing until its
        // DEATH event.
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
        // Arm stage triggers halfway between the critical point and maximum health: with 上限 270
        // and 临界点 90 it fires at (270-90)*0.5+90 = 180; Data.临界点 records the stage so each stage
        // runs once.
        if (Data.生命值 <= (Data.生命值_上限 - Data.生命值_临界点) * 0.5f + Data.生命值_临界点  && Data.临界点 < 1) //胳膊
        {
            Data.临界点 = 1;
            Data.Data_Arm.armature.GetSlot("右胳膊").displayIndex = 1;
            Slot 右小胳膊 = Data.Data_Arm.armature.GetSlot("右小胳膊");
            右小胳膊.displayIndex = -1;
            // Setting displayController to "none" keeps animation timelines from switching the
            // hidden display back on.
            右小胳膊.displayController = "none";
            Slot 右手 = Data.Data_Arm.armature.GetSlot("右手");
            右手.displayIndex = -1;
            右手.displayController = "none";

            if (断肢音效.Count > 0)
            {
                输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }

            if (飞物_胳膊.Count > 0)
            {
                // Debris spawns 0.4×尺寸 above the unit, falls back to the unit's own y, and flies
                // with random x speed in [-2,2) and upward speed in [1,2); multiplying the x scale
                // by 方向 mirrors it to the unit's facing.
                GameObject Obj_抛物 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 目标 = Obj_抛物.GetComponent<Data_掉落物>();
                目标.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_胳膊[Random.Range(0, 飞物_胳膊.Count)];
                Obj_抛物.transform.position = new Vector2(transform.position.x, transform.position.y + 0.4f *Data.尺寸);
                目标.落点Y = transform.position.y;
                目标.X速度 = Random.Range(-2f,2f);
                目标.Y速度 = Random.Range(1f, 2f);
                目标.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.25f, Data.尺寸 * 0.25f);
                目标.影子.localScale = new Vector2(Data.尺寸 * 1.5f, Data.尺寸 * 1f);
            }
        }

        // Head stage at the critical point; zeroing 防具生命值 here makes the armour blocks below knock
        // the armour off in the same call.
        if (Data.生命值 <= Data.生命值_临界点  && Data.临界点 < 2) //头部
        {
            Data.临界点 = 2;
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

            if (断肢音效.Count > 0)
            {
                输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }

            if (飞物_头部.Count > 0)
            {
                GameObject Obj_抛物 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                Data_掉落物 目标 = Obj_抛物.GetComponent<Data_掉落物>();
                目标.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_头部[Random.Range(0, 飞物_头部.Count)];
                Obj_抛物.transform.position = new Vector2(transform.position.x, transform.position.y + 0.9f * Data.尺寸);
                目标.落点Y = transform.position.y;
                目标.X速度 = Random.Range(-2f, 2f);
                目标.Y速度 = Random.Range(1f, 2f);
                目标.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.25f, Data.尺寸 * 0.25f);
                目标.影子.localScale = new Vector2(Data.尺寸 * 3f, Data.尺寸 * 1.5f);
            }
        }  

        if (Data.生命值 <= 0 && Data.当前动画 != "death") //死亡
        {
            // Clearing 播放动画 guarantees 动画配置 sees a mismatch and fades in death0; the != "death"
            // check makes this branch run once.
            播放动画 = "";
            Data.当前动画 = "death";
        }

        // Cone armour shows display 0, 1 or 2 for ≥66%, 33–66% and <33% of its maximum; with 上限
        // 370 the switches are at 244.2 and 122.1, and 防具临界点 stops the slot being reset every
        // frame.
        if (Data.防具类型 == 单位类型_防具.路障)
        {
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 1)
            {
                Data.防具临界点 = 1;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 0;
            }
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.33f && Data.防具生命值 < Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 2)
            {
                Data.防具临界点= 2;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 1;
            }
            if (Data.防具生命值 < Data.防具生命值_上限 * 0.33f && Data.防具临界点 != 3)
            {
                Data.防具临界点 = 3;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 2;
            }
            // At zero armour the slot is hidden and the type set to 无, so this whole block stops
            // running afterwards.
            if (Data.防具生命值 <= 0 && Data.防具临界点 != -1)
            {
                Data.防具临界点 = -1;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = -1;
                Data.防具类型 = 单位类型_防具.无;

                if (断肢音效.Count > 0)
                {
                    输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
                }

                if (飞物_路障.Count > 0)
                {
                    GameObject Obj_抛物 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                    Data_掉落物 目标 = Obj_抛物.GetComponent<Data_掉落物>();
                    目标.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_路障[Random.Range(0, 飞物_路障.Count)];
                    Obj_抛物.transform.position = new Vector2(transform.position.x, transform.position.y + 1.1f * Data.尺寸);
                    目标.落点Y = transform.position.y;
                    目标.X速度 = Random.Range(-2f, 2f);
                    目标.Y速度 = Random.Range(1f, 2f);
                    目标.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.25f, Data.尺寸 * 0.25f);
                    目标.影子.localScale = new Vector2(Data.尺寸 * 2.5f, Data.尺寸 * 1.5f);
                }
            }
        }

        // Bucket armour uses the same tiers on the same slot with displays 3, 4 and 5.
        if (Data.防具类型 == 单位类型_防具.铁桶)
        {
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 1)
            {
                Data.防具临界点 = 1;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 3;
            }
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.33f && Data.防具生命值 < Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 2)
            {
                Data.防具临界点 = 2;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 4;
            }
            if (Data.防具生命值 < Data.防具生命值_上限 * 0.33f && Data.防具临界点 != 3)
            {
                Data.防具临界点 = 3;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = 5;
            }
            if (Data.防具生命值 <= 0 && Data.防具临界点 != -1)
            {
                Data.防具临界点 = -1;
                Data.Data_Arm.armature.GetSlot("防具").displayIndex = -1;
                Data.防具类型 = 单位类型_防具.无;

                if (断肢音效.Count > 0)
                {
                    输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
                }

                if (飞物_铁桶.Count > 0)
                {
                    GameObject Obj_抛物 = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), transform.position, Quaternion.identity);
                    Data_掉落物 目标 = Obj_抛物.GetComponent<Data_掉落物>();
                    目标.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_铁桶[Random.Range(0, 飞物_铁桶.Count)];
                    Obj_抛物.transform.position = new Vector2(transform.position.x, transform.position.y + 1.1f * Data.尺寸);
                    目标.落点Y = transform.position.y;
                    目标.X速度 = Random.Range(-2f, 2f);
                    目标.Y速度 = Random.Range(1f, 2f);
                    目标.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.25f, Data.尺寸 * 0.25f);
                    目标.影子.localScale = new Vector2(Data.尺寸 * 3f, Data.尺寸 * 1.5f);
                }
            }
        }
    }

    private void 尸体损耗()
    {
        if (Data.生命值 <= Data.生命值_临界点)
        {
            // A headless unit loses 20 health per second scaled by game speed until 临界点 sees zero
            // and starts the death animation; at 90 critical health that takes 4.5 s at GameSpeed
            // 1.
            Data.生命值 -= 20f * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }
    }

    private void 检索目标()
    {
        // The target is rebuilt from scratch each frame; a candidate replaces it only if it passes
        // the filter and is strictly closer, so the loop ends on the nearest one and ties keep the
        // earlier entry.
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
            // Animation clips are looked up as state name plus "0", e.g. "walk0".
            Data.Data_Arm.animation.FadeIn(播放动画 + "0");
        }
    }
    private void 动画速度()
    {
        switch (播放动画)
        {
            case "stand":
                // Each frame rerolls a 0.75–1.25 jitter on the playback rate; attack scales with
                // 攻击速度, the other states with 移动速度, and an unlisted name leaves timeScale
                // unchanged.
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f,1.25f);
                break;
            case "walk":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                break;
            case "run":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                break;
            case "death":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                break;
        }
    }
    private void 动画深度()
    {
        // Lower units draw in front: y 1.234 gives -1234 plus 层级序号, with the cast truncating
        // toward zero.
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 1000) + Data.层级序号;
    }
    
    private void 攻击()
    {
        if (Data.生命值 > 0 && !Data.无法攻击)
        {
            if (Data.目标 != null)
            {
                if (Mathf.Abs(Data.目标.transform.position.x - transform.position.x) <= 攻击范围)
                {
                    if (Data.当前动画 != "attack")
                    {
                        Data.当前动画 = "attack";
                    }
                    // Damage is applied every frame scaled by deltaTime, so with all multipliers
                    // at 1 the default 攻击力 of 50 deals 50 per second; below the critical point the
                    // attack animation still plays but deals nothing.
                    if (Data.生命值 > Data.生命值_临界点)
                    {
                        输出.伤害(gameObject, Data.目标, 攻击力 * Data.全局速度 * Data.攻击速度 * Data.倍数_攻击力 * Time.deltaTime * Find.Data游戏管理器().GameSpeed, 攻击类型_伤害类型, 攻击类型_武器类型);
                        输出.状态(Data.目标, 单位类型_状态.受到伤害, 0.25f);
                    }
                }
                else
                {
                    if (Data.当前动画 == "attack")
                    {
                        Data.当前动画 = "stand";
                    }
                }

                // Having a target turns walking into running, which 移动 moves three times as fast.
                if (Data.当前动画 == "walk")
                {
                    Data.当前动画 = "run";
                }
            }
            else
            {
                // Losing the target drops attack or run back to stand, from which 移动 starts
                // walking again.
                if (Data.当前动画 == "attack" || Data.当前动画 == "run")
                {
                    Data.当前动画 = "stand";
                }
            }
        }
    }

    private void 移动()
    {
        // An idle unit starts walking whenever 闲置移动 is set and it is free to move.
        if (播放动画 == "stand" && 闲置移动 && !Data.无法移动)
        {
            Data.当前动画 = "walk";
        }

        if (播放动画 == "walk" || 播放动画 == "run")
        {
            // Blocked movement drops the unit back to stand, where it stays while blocked.
            if (Data.无法移动)
            {
                Data.当前动画 = "stand";
            }
        }

        if (播放动画 == "walk")
        {
            // Speed is the product of both speed fields, the global and game speeds and a fresh
            // ±25% jitter; with 移动速度 0.4 and other factors 1 the unit walks about 0.4 units per
            // second in the sign of 方向.
            transform.Translate(new Vector2(1, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f));
        }
        if (播放动画 == "run")
        {
            transform.Translate(new Vector2(3, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f));
        }
    }

    private void 事件监听(string type, EventObject eventObject)
    {
        // DEATH removes the unit, DEATH_SOUND picks a random death clip, and ATTACK plays an
        // attack clip only while the unit still has its head.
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
                if (Data.生命值 > Data.生命值_临界点)
                {
                    if (攻击音效.Count > 0)
                    {
                        输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Rejects null objects, undetectable units, same faction, zero health, anything farther than
    /// 6×攻击范围 horizontally (3 units at 0.5), anything behind the facing direction, and units that
    /// are neither ground nor floating; an equal x passes for either facing.
    /// </summary>
    private bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 查询 = Obj.GetComponent<Data_单位属性>();

            if (查询.无法被检测) return false;
            if (查询.阵营 == Data.阵营) return false;
            if (!(查询.生命值 > 0)) return false;
            if (Mathf.Abs(查询.transform.position.x - transform.position.x) > 攻击范围 * 6) return false;
            if (Data.方向 > 0)
            {
                if (!(查询.transform.position.x >= Data.transform.position.x)) return false; 
            }
            else
            {
                if (!(查询.transform.position.x <= Data.transform.position.x))return false; 
            }
            if (查询.单位类型_碰撞类型 != 单位类型_碰撞.地面 && 查询.单位类型_碰撞类型 != 单位类型_碰撞.飘浮) return false;
                return true;
        }
        return false;
    }

    private bool 判断_目标距离(GameObject Obj)
    {
        // With no current target any candidate counts as closer.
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
