/*
 * Static entry points that deliver damage, statuses and one-shot sounds to units. For physical
 * hits, damage is scaled by the target's 修正状态_承受物理伤害 and then sent by SendMessage to the target's
 * handlers. For straight or lobbed projectiles, an armor or body hurt sound follows, chosen by the
 * armor left after the hit.
 */
using UnityEngine;

public class 输出 
{
    public static void 伤害(GameObject 攻击者, GameObject 被攻击者, float 伤害值, 攻击类型_伤害 攻击类型伤害, 攻击类型_武器 攻击类型武器){ 
        Data_单位属性 属性 = 被攻击者.GetComponent<Data_单位属性>();
        switch(攻击类型伤害){
            case 攻击类型_伤害.物理伤害:
            伤害值 *= 属性.修正状态_承受物理伤害;
            break;
        }
        被攻击者.SendMessage("输入_伤害",伤害值,SendMessageOptions.DontRequireReceiver);
        // Armor is read after damage is applied, so a hit that breaks the last armor plays the
        // body sound.
        switch(攻击类型武器){
            case 攻击类型_武器.直线投射物:
            case 攻击类型_武器.抛物线投射物:
            if(被攻击者.GetComponent<Data_单位属性>().防具生命值>0){
                被攻击者.SendMessage("输入_受伤音效_防具",SendMessageOptions.DontRequireReceiver);
            }else{
                被攻击者.SendMessage("输入_受伤音效_本体",SendMessageOptions.DontRequireReceiver);
            }
            break;
        }
    } 
    public static void 伤害_忽视防具(GameObject 攻击者, GameObject 被攻击者, float 伤害值, 攻击类型_伤害 攻击类型伤害, 攻击类型_武器 攻击类型武器){ 
        被攻击者.SendMessage("输入_伤害_忽视防具",伤害值,SendMessageOptions.DontRequireReceiver);
        switch(攻击类型武器){
            case 攻击类型_武器.直线投射物:
            case 攻击类型_武器.抛物线投射物:
            被攻击者.SendMessage("输入_受伤音效_本体",SendMessageOptions.DontRequireReceiver);
            break;
        }
    } 
    /// <summary>
    /// The first parameter is the unit that receives the status.
    /// </summary>
    public static void 状态(GameObject 状态施加者, 单位类型_状态 状态类型, float 状态时间){  
        状态施加者.GetComponent<Data_单位属性>().输入_状态((int)状态类型,状态时间);
    } 
    /// <summary>
    /// Each call creates a temporary object holding an AudioSource, which is destroyed once the
    /// clip's length has elapsed.
    /// </summary>
    public static void 音效(AudioClip 音效){
        GameObject 音源 = new GameObject();
        AudioSource 音源组件 = 音源.AddComponent<AudioSource>();
        音源组件.clip = 音效;
        音源组件.Play();
        GameObject.Destroy(音源,音效.length);
    }
}
public enum 攻击类型_伤害 {物理伤害, 法术伤害, 绝对伤害};
public enum 攻击类型_武器 {近战, 直线投射物, 抛物线投射物, 瞬间投射物, 特殊投射物, 碾压};

public enum 出生状态_状态 {无要求, 冰冻, 单位类型_标签};


public enum 行动前状态_状态 {无限制, 受到伤害清除, 单位类型_标签};
public enum 行动前状态_动作 {无动作, 攻击切换, 死亡};

public enum 行动中状态_状态 {无状态, 冰冻, 着火, 报纸僵尸愤怒};
public enum 行动中状态_动作 {无动作, 直接移动, 原地踏步, 死亡};

public enum 状态施加者_目标 {单位, 目标, 目标点};
public enum 状态施加者_中心点 {自身, 目标, 目标点};
