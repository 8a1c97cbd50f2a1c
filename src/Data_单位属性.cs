/*
 * Holds a unit's stats and per-frame state, and turns timed status values into speed, damage-taken
 * and tint modifiers. Each frame, Update first rebuilds the modifiers from their defaults, then
 * places the armature and fades its tint, so the derived speeds only hold for the current frame.
 * Damage arrives through 输入_伤害, which drains armor before health, or through 输入_伤害_忽视防具. Statuses
 * arrive through 输入_状态. The enums below type the armor, statuses, collision, tags and creature
 * kinds.
 */
using UnityEngine;
using System.Collections.Generic;
public class Data_单位属性 : MonoBehaviour
{
    //基础属性
    public DragonBones.UnityArmatureComponent Data_Arm;
        public float 全局速度=1;
        public float 生命值_临界点,生命值_上限,生命值;
        public float 防具生命值_上限,防具生命值;
         
        public int 临界点,防具临界点;
        public 单位类型_防具 防具类型;
        public float 移动速度=1,攻击速度=1;
        public string 当前动画;
        public float 方向=1,尺寸=1; 
     
        public List<AudioClip> 受伤音效_防具=new List<AudioClip>();
        public List<AudioClip> 受伤音效_本体=new List<AudioClip>();
     
        public int 层级序号;
        public int 编号;
        public int 体型=1;
        public int 阵营=1;
        public float 高度,X体积,Y体积;
        public GameObject 目标;
     
        public 单位类型_碰撞 单位类型_碰撞类型;
        public 单位类型_生物 单位类型_生物类型;
        public List<单位类型_标签> 单位类型_标签类型=new List<单位类型_标签>();
     
        public bool 无敌,无法移动,无法攻击,无法冰冻,无法被检测,无法阻挡子弹;
        public bool 是占据格子的建筑物,是南瓜罩类植物,是障碍物 ;
     
        public float 倍数_攻击力=1,倍数_移动速度=1,倍数_攻击速度=1;
        public float 修正状态_承受物理伤害=1;
     
     //状态属性
        public float 状态_受到伤害,状态_冰冻,状态_报纸僵尸愤怒,状态_搏击僵尸防御姿态 ;
        public Color[] 颜色 = new Color[]{Color.white,Color.white,Color.white,Color.white};
        public Color 当前颜色 = Color.white;
    void Start(){

    }


    void Update(){
        
        设定_状态();
        设定_图像();
    }
    /// <summary>
    /// Resets every derived value to its base, then applies each active timer. Timers count down by
    /// deltaTime times GameSpeed, so a GameSpeed of 0 freezes them. Example: a frozen unit with
    /// 倍数_移动速度 2 ends the frame with 全局速度 0.5 and 移动速度 2, because freezing halves 全局速度 rather than
    /// 移动速度.
    /// </summary>
    private void 设定_状态(){
        //全局速度
        全局速度=1;
        移动速度=1;
        攻击速度=1;
        修正状态_承受物理伤害=1;
        颜色[0] = new Color(1,1,1);
        颜色[1] = new Color(1,1,1);
        颜色[2] = new Color(1,1,1);
        颜色[3] = new Color(1,1,1);
        if(状态_受到伤害>0){
            颜色[0] = new Color(3,3,3);
            状态_受到伤害 -= Time.deltaTime*Find.Data游戏管理器().GameSpeed;
        }
        if(状态_冰冻>0){
            全局速度*=0.5f;
            颜色[1] = new Color(0,0,1);
            状态_冰冻 -= Time.deltaTime*Find.Data游戏管理器().GameSpeed;
        }
        if(状态_报纸僵尸愤怒>0){
            攻击速度 *= 4; 
            移动速度 *= 4; 
        } 
        if(状态_搏击僵尸防御姿态>0){
            修正状态_承受物理伤害*=0.5f;
        }
        移动速度 *= 倍数_移动速度;
        攻击速度 *= 倍数_攻击速度;
    }
    private void 设定_图像(){
        transform.localScale = new Vector3(方向*尺寸,尺寸,1);
        Data_Arm.transform.position= new Vector2(transform.position.x,transform.position.y+高度);
        // Averages the four tint slots equally. Example: hurt (3,3,3) with the other three white
        // gives (1.5,1.5,1.5).
        Color 计算颜色 = Color.Lerp(Color.Lerp(颜色[0],颜色[1],0.5f),Color.Lerp(颜色[2],颜色[3],0.5f),0.5f);
        // Moves 10% of the way toward the target tint each frame, so colour changes fade in over
        // several frames at a pace that depends on frame rate.
        当前颜色 = Color.Lerp(当前颜色,计算颜色,0.1f);
        for(int i=0;i<Data_Arm.transform.childCount;i++){
            Data_Arm.transform.GetChild(i).GetComponent<MeshRenderer>().material.color = 当前颜色;
        }
    }
    /// <summary>
    /// Armor absorbs first and the overflow passes to health. Example: armor 50 and damage 80 leave
    /// armor at 0 and take 30 from health. Health is clamped to [0, 生命值_上限], so a negative damage
    /// value heals up to the cap.
    /// </summary>
    public void 输入_伤害(float 伤害值){
        if(防具生命值 >0){
            if(防具生命值 >伤害值){
                防具生命值 -= 伤害值;
                伤害值 = 0;
            }else{
                伤害值 -= 防具生命值;
                防具生命值 =0;
            }
        }
        生命值 -= 伤害值; 
        if(生命值<0){
            生命值=0;
        }
        if(生命值>生命值_上限){
            生命值=生命值_上限;
        }

    }
    public void 输入_伤害_忽视防具(float 伤害值){
        生命值 -= 伤害值; 
        if(生命值<0){
            生命值=0;
        }
        if(生命值>生命值_上限){
            生命值=生命值_上限;
        }

    }
    /// <summary>
    /// The int is cast to 单位类型_状态, and only 受到伤害 and 冰冻 are stored. A new duration only replaces a
    /// shorter remaining one, so repeated calls never shorten a running timer.
    /// </summary>
    public void 输入_状态(int 状态类型,float 状态时间){  
        switch((单位类型_状态)状态类型){
            case 单位类型_状态.受到伤害:
            if(状态_受到伤害<状态时间){
                状态_受到伤害 = 状态时间;
            }
            break;
            case 单位类型_状态.冰冻:  
            if(状态_冰冻<状态时间){
                状态_冰冻 = 状态时间;
            }
            break;
        }  
    }  
    /// <summary>
    /// Plays a random clip from the list; an empty list plays nothing.
    /// </summary>
    public void 输入_受伤音效_防具(){
        if(受伤音效_防具.Count>0){ 
            输出.音效(受伤音效_防具[UnityEngine.Random.Range(0,受伤音效_防具.Count)]);
        }
    }
    public void 输入_受伤音效_本体(){
        if(受伤音效_本体.Count>0){
            输出.音效(受伤音效_本体[UnityEngine.Random.Range(0,受伤音效_本体.Count)]);
        }
    }
}
public enum 单位类型_防具 {无, 铁桶, 机枪桶, 阳光桶, 盔甲, 路障, 报纸};
public enum 单位类型_状态 {无状态, 受到伤害, 冰冻, 魅惑, 着火,穿透,脖子,护盾,燃烧,电击,报纸状态};
public enum 单位类型_状态组 {无状态组,霜火,泥潭,中毒,晕眩};
public enum 单位类型_碰撞 {非碰撞物, 碰撞物, 可跳上碰撞物, 地面, 飘浮, 低矮, 埋地, 飞行};
public enum 单位类型_标签 {无,僵尸脚底板,僵尸头顶,巨人僵尸,杂技演员,伽刚特尔僵尸,潜水僵尸, 壁垒僵尸, 雪橇僵尸, 魔王僵尸, 潜伏僵尸, 硬化僵尸, 飞机兵僵尸, 火热的僵尸, 二连罐僵尸, 钉尸,飘雪楼层,愤怒的报纸状态,飘雪坡道,橄榄球玩家,爆尸蘑菇,OUT_OF_MAP};
public enum 单位类型_生物 {植物, 僵尸, 机械, 外星人, 其它}; 
