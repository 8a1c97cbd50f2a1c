/*
 * Drives one card slot. Each frame it syncs its image, price labels and overlays, advances the
 * cooldown by GameSpeed-scaled time, and turns the price red when the sun, parsed from the UI
 * text, is short. A click selects the card only if it has a unit, its cooldown is full and there
 * is enough sun. A second click deselects it unless it is a selection-phase card. The selected
 * card is stored in Data_游戏UI.当前选择卡牌, where map tiles read it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class UI_卡牌框 : MonoBehaviour
{
    public Sprite 显示图片; 
    public GameObject 生成单位;
    public int 价格;
    public int 方向=1,阵营=1; 
    public float 冷却时间,冷却时间上限;
    public bool 立即使用;
    public bool 选卡阶段卡牌;
    public bool 被点击;
    public bool 种植在草地上=true,种植在空格子上=true,种植在容器植物上=true,种植在任意格子上;
    public bool 容器植物=false;
    public 卡牌类型 类型;
    public List<AudioClip> 放置音效=new List<AudioClip>();
    public Image 显示图片组件;
    public Image 冷却覆盖组件;
    public Image 冷却进度条组件;
    public Image 点击覆盖组件;
    public Image 价格覆盖组件;
    public Text 价格文字组件;
    public Text 价格文字组件_阴影;

    
    void Start() { 
    }
    void Update() {
        状态刷新();
    }
    private void 状态刷新(){
        if(显示图片组件){
            if(显示图片){
                显示图片组件.sprite = 显示图片;
                显示图片组件.color = new Color(1,1,1,1);
            }else{
                显示图片组件.color = new Color(1,1,1,0);
            }
        }
        if(价格文字组件){
            价格文字组件.text = 价格.ToString();
        }
        if(价格文字组件_阴影){
            价格文字组件_阴影.text = 价格.ToString();
        }
        if(冷却进度条组件){
            // The fill shows the elapsed share of the cooldown: 冷却时间 3 of 冷却时间上限 10 gives 0.7.
            冷却进度条组件.fillAmount = 1-冷却时间/冷却时间上限;
        }
        // The timer keeps counting until it passes the cap, so it ends slightly above 冷却时间上限.
        // Clicks test >=, so the card is usable as soon as it reaches the cap.
        if(冷却时间<=冷却时间上限){
            if(冷却覆盖组件){
                冷却覆盖组件.color = new Color(0,0,0,0.25f);
            }
            冷却时间 += Time.deltaTime*Find.Data游戏管理器().GameSpeed;
        }else{
            if(冷却覆盖组件){
                冷却覆盖组件.color = new Color(0,0,0,0);
            }
        }
        
        if(被点击){
            if(点击覆盖组件){
                点击覆盖组件.color = new Color(0,0,0,0.5f);
            }
        }else{
            if(点击覆盖组件){
                点击覆盖组件.color = new Color(0,0,0,0);
            }
        }
        // int.Parse throws if 阳光值 is not a whole number.
        if(int.Parse(Find.Data游戏UI().阳光值)>=价格){    
            if(价格文字组件){
                价格文字组件.color = new Color(1,1,1);
            }
            if(价格覆盖组件){
                价格覆盖组件.color = new Color(0,0,0,0);
            }
        }else{
            if(价格文字组件){
                价格文字组件.color = new Color(1,0,0);
            }
            if(价格覆盖组件){
                价格覆盖组件.color = new Color(0,0,0,0.5f);
            }
        }
       
    }
    public void 点击(){
        if(被点击 == true){
            if(选卡阶段卡牌 == false){
                被点击 = false;
                Find.Data游戏UI().当前选择卡牌 = null;
            }
        }else{
            if(生成单位 && 冷却时间>=冷却时间上限 && (int.Parse(Find.Data游戏UI().阳光值)>=价格)){ 
                // Clears 被点击 on every tagged card first, so after this click only this card
                // carries the flag.
                GameObject[] 卡牌框 = GameObject.FindGameObjectsWithTag("卡牌框"); 
                if(卡牌框.Length !=0){
                    for(int i=0;i<卡牌框.Length;i++){
                        UI_卡牌框 框 = 卡牌框[i].GetComponent<UI_卡牌框>();
                        if(框!=null){
                            框.被点击 = false;
                        }
                    }
                }
                被点击 = true; 
                Find.Data游戏UI().当前选择卡牌 = this;
            }
        }
    }
}
public enum 卡牌类型 {单位 ,道具};
