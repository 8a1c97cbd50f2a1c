/*
 * Drives a melee zombie unit each frame on a DragonBones armature: it shows damage stages, picks
 * and times animations, sets sorting depth, and while health is above zero drains health, picks a
 * target, runs the attack state machine and moves. The behavior methods only write the requested
 * animation name into Data.当前动画, and 动画配置 fades it in and copies it to 播放动画 on the next Update.
 * Damage is dealt only from armature frame events handled in 事件监听, so hits follow the animation's
 * timing. ATTACK_END returns the unit to stand, and DEATH destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_搏击僵尸 : MonoBehaviour
{
    private void Start()
    {
        Data.当前动画 = "stand";
        // Without this listener attacks never deal damage, attacks never return to stand and the
        // corpse is never destroyed.
        Data.Data_Arm.AddDBEventListener(DragonBones.EventObject.FRAME_EVENT, 事件监听);
    }
    private void Update()
    {
        // 临界点 runs before 动画配置, so a death request is faded in the same frame. Requests made by
        // the later behavior methods take effect on the next frame.
        临界点();
        动画配置();
        动画速度();
        动画深度();
        // At zero health only the visual steps keep running, until the death animation's DEATH
        // event removes the object.
        if (Data.生命值 > 0)
        {
            尸体损耗();
            检索目标();
            攻击();
            移动();
        }
    }

    // 属性
    public Data_单位属性 Data;
    public 攻击类型_伤害 攻击类型_伤害类型;
    public 攻击类型_武器 攻击类型_武器类型;
    public float 攻击力 = 250;
    public float 攻击范围 = 0.5f;
    /// <summary>
    /// 攻击冷却 counts up past 攻击冷却_上限 to as much as four times it, and the jump lunge in 攻击 uses that
    /// larger value.
    /// </summary>
    public float 攻击冷却_上限 = 1.5f, 攻击冷却 = 1.5f;
    public float 移动速度 = 0.4f;
    public bool 闲置移动 = true;
    public bool 移动中;
    // 绑点
    public string 播放动画;
    public List<AudioClip> 攻击音效 = new List<AudioClip>(), 断肢音效 = new List<AudioClip>(), 死亡音效 = new List<AudioClip>();
    public List<Sprite> 飞物_头部 = new List<Sprite>();

    // 函数
    void 临界点()
    {
        // Stage thresholds lie between the critical value and the maximum. With 上限 1000 and 临界点
        // 200, stage 1 starts at 728 and stage 2 at 464. Data.临界点 records the stage reached, so
        // each block runs once. One large hit can pass several stages in the same frame.
        if (Data.生命值 <= (Data.生命值_上限 - Data.生命值_临界点) * 0.66f + Data.生命值_临界点 && Data.临界点 < 1)
        {
            Data.临界点 = 1;
            DragonBones.Slot 绷带 = Data.Data_Arm.armature.GetSlot("绷带");
            绷带.displayIndex = 0;
            绷带.displayController = "none";
        }
        if (Data.生命值 <= (Data.生命值_上限 - Data.生命值_临界点) * 0.33f + Data.生命值_临界点 && Data.临界点 < 2)
        {
            Data.临界点 = 2;
            DragonBones.Slot 绷带2 = Data.Data_Arm.armature.GetSlot("绷带2");
            绷带2.displayIndex = 0;
            绷带2.displayController = "none";
        }
        if (Data.生命值 <= Data.生命值_临界点 && Data.临界点 < 3)
        {
            Data.临界点 = 3;
            // The last stage removes the head: armor health is zeroed and head, mouth, eyes and
            // both bandages are hidden with displayIndex -1.
            Data.防具生命值 = 0;
            DragonBones.Slot 头部 = Data.Data_Arm.armature.GetSlot("头部");
            头部.displayIndex = -1;
            头部.displayController = "none";
            DragonBones.Slot 嘴 = Data.Data_Arm.armature.GetSlot("嘴");
            嘴.displayIndex = -1;
            嘴.displayController = "none";
            DragonBones.Slot 左眼 = Data.Data_Arm.armature.GetSlot("左眼");
            左眼.displayIndex = -1;
            左眼.displayController = "none";
            DragonBones.Slot 右眼 = Data.Data_Arm.armature.GetSlot("右眼");
            右眼.displayIndex = -1;
            右眼.displayController = "none";
            DragonBones.Slot 绷带 = Data.Data_Arm.armature.GetSlot("绷带");
            绷带.displayIndex = -1;
            绷带.displayController = "none";
            DragonBones.Slot 绷带2 = Data.Data_Arm.armature.GetSlot("绷带2");
            绷带2.displayIndex = -1;
            绷带2.displayController = "none";
            if (断肢音效.Count > 0)
            {
                输出.音效(断肢音效[Random.Range(0, 断肢音效.Count)]);
            }
            if (飞物_头部.Count > 0)
            {
                // Spawns the falling head 1.25×尺寸 above the unit with a random sideways speed of
                // -2..2 and an upward speed of 1..2. It lands at the unit's own y, and its sprite
                // is mirrored by 方向.
                GameObject OBJ = Instantiate(Resources.Load<GameObject>("Obj_掉落物"), this.transform.position, Quaternion.identity);
                Data_掉落物 获取 = OBJ.GetComponent<Data_掉落物>();
                获取.掉落物.GetComponent<SpriteRenderer>().sprite = 飞物_头部[Random.Range(0, 飞物_头部.Count)];
                OBJ.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + (1.25f * Data.尺寸));
                获取.落点Y = this.transform.position.y;
                获取.X速度 = Random.Range(-2f, 2f);
                获取.Y速度 = Random.Range(1f, 2f);
                获取.掉落物.localScale = new Vector2(Data.尺寸 * Data.方向 * 0.25f, Data.尺寸 * 0.25f);
                获取.影子.localScale = new Vector2(Data.尺寸 * 3, Data.尺寸 * 1.5f);
            }
        }
        if (Data.生命值 <= 0 && Data.当前动画 != "death")
        {
            // Clearing 播放动画 makes 动画配置 fade in death in this same frame.
            播放动画 = "";
            Data.当前动画 = "death";
        }
    }
    void 尸体损耗()
    {
        // At or below the critical value the body loses 20 health per second at game speed 1. With
        // 临界点 200 it reaches zero and dies after 10 seconds.
        if (Data.生命值 <= Data.生命值_临界点)
        {
            Data.生命值 -= 20 * Time.deltaTime * Find.Data游戏管理器().GameSpeed;
        }
    }
    void 检索目标()
    {
        // The target is rebuilt from scratch each frame. A qualifying unit replaces the current
        // pick only if it is strictly closer, so the nearest one wins, and on a tie the earlier
        // one is kept.
        Data.目标 = null;
        List<GameObject> OBJ = Find.Data单位集(Data.编号);
        for (int count = 0; count < OBJ.Count; count++)
        {
            if (判断_目标条件(OBJ[count]) && 判断_目标距离(OBJ[count]))
            {
                Data.目标 = OBJ[count];
            }
        }
    }
    void 动画配置()
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;
            // Clip names carry a variant number. "attack" becomes attack0 or attack1 at random,
            // and every other name gets 0, as in stand0.
            int 变种 = 0;
            switch (播放动画)
            {
                case "attack": 变种 = Random.Range(0, 2); break;
            }
            Data.Data_Arm.animation.FadeIn(播放动画 + 变种);
        }
    }
    void 动画速度()
    {
        switch (播放动画)
        {
            // The random factor of 0.75 to 1.25 is drawn again every frame. Attack clips scale by
            // 攻击速度 and the rest by 移动速度. Names not listed keep their last timeScale.
            case "stand": Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f); break;
            case "walk": Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f); break;
            case "run": Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f); break;
            case "jump": Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f); break;
            case "attack": Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f); break;
            case "attack_run": Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f); break;
            case "death": Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f); break;
        }
        // The defensive-stance flag is 1 only while walk is requested.
        if (Data.当前动画 == "walk")
        {
            Data.状态_搏击僵尸防御姿态 = 1;
        }
        else
        {
            Data.状态_搏击僵尸防御姿态 = 0;
        }
    }
    void 动画深度()
    {
        // Units lower on screen draw in front. At y 1.234 the order is -1234 + 层级序号.
        Data.Data_Arm.sortingOrder = -(int)(this.transform.position.y * 1000) + Data.层级序号;
    }
    void 攻击()
    {
        if (Data.生命值 > 0)
        {
            if (!Data.无法攻击)
            {
                if (Data.目标 != null)
                {
                    // Only horizontal distance counts here. After an attack the cooldown restarts
                    // at a random value of -0.1 to 0.1, so units drift apart in timing.
                    if (Mathf.Abs(Data.目标.transform.position.x - this.transform.position.x) <= 攻击范围 && 攻击冷却 >= 攻击冷却_上限 && Data.生命值 > Data.生命值_临界点 && Data.当前动画 != "attack")
                    {
                        攻击冷却 = Random.Range(-0.1f, 0.1f);
                        if (Data.当前动画 != "attack")
                        {
                            // An attack started mid-jump becomes attack_run, which the ATTACK
                            // event turns into triple damage.
                            if (Data.当前动画 == "jump")
                            {
                                Data.当前动画 = "attack_run";
                            }
                            else
                            {
                                Data.当前动画 = "attack";
                            }
                        }
                    }
                    if (Data.生命值 > Data.生命值_临界点)
                    {
                        if (Data.当前动画 == "walk" || Data.当前动画 == "run")
                        {
                            // With default values and speed factors of 1, the lunge needs 6
                            // seconds of built-up cooldown and a target within 1.25 units.
                            if (攻击冷却 >= 攻击冷却_上限 * 4 && Mathf.Abs(Data.目标.transform.position.x - this.transform.position.x) <= 攻击范围 * 2.5f)
                            {
                                Data.当前动画 = "jump";
                            }
                        }
                        // Having a target turns walk into run.
                        if (Data.当前动画 == "walk")
                        {
                            Data.当前动画 = "run";
                        }
                    }
                    else if (Data.当前动画 == "jump")
                    {
                        Data.当前动画 = "stand";
                    }
                }
                else if (Data.当前动画 == "run" || Data.当前动画 == "jump")
                {
                    Data.当前动画 = "stand";
                }
            }
            // The cooldown keeps building even while 无法攻击 is set. It stops once it reaches four
            // times the cap and can overshoot by one frame's increment.
            if (攻击冷却 < 攻击冷却_上限 * 4)
            {
                攻击冷却 += Time.deltaTime * Find.Data游戏管理器().GameSpeed * Data.全局速度 * Data.攻击速度;
            }
        }
    }
    void 移动()
    {
        // These checks use 播放动画, the clip actually playing, not the pending request.
        if (播放动画 == "stand" && 闲置移动 && !Data.无法移动 && 攻击冷却 >= 攻击冷却_上限)
        {
            Data.当前动画 = "walk";
        }
        if (播放动画 == "walk" || 播放动画 == "run" || 播放动画 == "jump")
        {
            if (Data.无法移动)
            {
                Data.当前动画 = "stand";
            }
        }
        if (播放动画 == "walk")
        {
            // The base step is 1 for walk, 4 for run and 30 for jump. With defaults and factors of
            // 1, walk covers 0.4 units per second and jump 12. The sign of 方向 sets the direction.
            this.transform.Translate(new Vector2(1, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f));
        }
        if (播放动画 == "run")
        {
            this.transform.Translate(new Vector2(4, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f));
        }
        if (播放动画 == "jump")
        {
            this.transform.Translate(new Vector2(30, 0) * Data.方向 * 移动速度 * Data.移动速度 * Data.全局速度 * Time.deltaTime * Find.Data游戏管理器().GameSpeed * UnityEngine.Random.Range(0.75f, 1.25f));
        }
    }
    void 事件监听(string type, DragonBones.EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "DEATH": Destroy(this.gameObject); break;
            case "DEATH_SOUND":
                if (死亡音效.Count > 0)
                {
                    输出.音效(死亡音效[Random.Range(0, 死亡音效.Count)]);
                }
                break;
            case "ATTACK":
                // A hit lands only if the unit is still above the critical value and has a target
                // at the frame the event fires. The target is also marked with 受到伤害 for 0.25.
                if (Data.生命值 > Data.生命值_临界点)
                {
                    if (Data.目标 != null)
                    {
                        if (Data.当前动画 == "attack_run")
                        {
                            输出.伤害(this.gameObject, Data.目标, 攻击力 * 3 * Data.倍数_攻击力, 攻击类型_伤害类型, 攻击类型_武器类型);
                        }
                        else
                        {
                            输出.伤害(this.gameObject, Data.目标, 攻击力 * Data.倍数_攻击力, 攻击类型_伤害类型, 攻击类型_武器类型);
                        }
                        输出.状态(Data.目标, 单位类型_状态.受到伤害, 0.25f);
                        if (攻击音效.Count > 0)
                        {
                            输出.音效(攻击音效[Random.Range(0, 攻击音效.Count)]);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                // This ends an attack or attack_run so that 移动 can resume walking.
                Data.当前动画 = "stand";
                break;
        }
    }
    bool 判断_目标条件(GameObject Obj)
    {
        if (Obj != null)
        {
            Data_单位属性 获取 = Obj.GetComponent<Data_单位属性>();
            // A candidate is rejected if it is undetectable, on the same side, at or below its
            // critical value, or more than three attack ranges away horizontally (1.5 by default).
            if (获取.无法被检测)
            {
                return false;
            }
            if (获取.阵营 == Data.阵营)
            {
                return false;
            }
            if (获取.生命值 <= 获取.生命值_临界点)
            {
                return false;
            }
            if (Mathf.Abs(获取.transform.position.x - this.transform.position.x) > 攻击范围 * 3)
            {
                return false;
            }
            // Only units level with or ahead of the unit's facing qualify. A unit at exactly the
            // same x passes either way.
            if (Data.方向 > 0)
            {
                if (获取.transform.position.x < Data.transform.position.x)
                {
                    return false;
                }
            }
            else
            {
                if (获取.transform.position.x > Data.transform.position.x)
                {
                    return false;
                }
            }
            // Only 地面 and 飘浮 collision types can be attacked.
            if (获取.单位类型_碰撞类型 != 单位类型_碰撞.地面 && 获取.单位类型_碰撞类型 != 单位类型_碰撞.飘浮)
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
            // This returns true when there is no current pick yet. Otherwise the candidate must be
            // strictly closer by 2D distance.
            if (Vector2.Distance(Obj.GetComponent<Data_单位属性>().transform.position, Data.transform.position) >= Vector2.Distance(Data.目标.transform.position, Data.transform.position))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return true;
        }
    }
}
