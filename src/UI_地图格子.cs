/*
 * A map tile that, when clicked, spawns the selected unit card's unit just below its centre if the
 * placement checks pass. 条件判断 reads the lane list with this tile's 编号 and uses 目标判断_占格单位 to find
 * living grid-occupying buildings that overlap the tile. In sandbox mode the spawned unit takes
 * its facing, camp and optional health and multipliers from the UI fields; otherwise it copies the
 * card's 方向 and 阵营.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class UI_地图格子 : MonoBehaviour
{
    public Image 主体图像;
    public int 编号;
    public int 阵营;
    public 地图格子类型 类型;
    void Start(){
        // The tile image starts fully transparent.
        主体图像.color = new Color(1,1,1,0);
        
    }
    void Update(){
    }
    /// <summary>
    /// Placing spawns the unit, resets cooldown and charges sun, but leaves the card selected. The
    /// card places again only once its cooldown is full and the sun covers its price.
    /// </summary>
    public void 点击(){ 
        if(Find.Data游戏UI().当前选择卡牌 !=null){ 
            if(Find.Data游戏UI().当前选择卡牌.类型 == 卡牌类型.单位 && 条件判断() == true){
                // Repeats the card's own selection checks, so cooldown and sun are tested again at
                // the moment of placement.
                if(Find.Data游戏UI().当前选择卡牌.生成单位 && Find.Data游戏UI().当前选择卡牌.冷却时间>=Find.Data游戏UI().当前选择卡牌.冷却时间上限 && int.Parse(Find.Data游戏UI().阳光值)>=Find.Data游戏UI().当前选择卡牌.价格){
                    List<AudioClip> 音效 = Find.Data游戏UI().当前选择卡牌.放置音效;
                    if(音效.Count>0){
                        输出.音效(音效[UnityEngine.Random.Range(0,音效.Count)]);
                    }
                    UI_卡牌框 卡牌 =  Find.Data游戏UI().当前选择卡牌;
                    Data_单位属性 属性 =Instantiate(卡牌.生成单位,new Vector2 (transform.position.x,transform.position.y-0.25f),Quaternion.identity).GetComponent<Data_单位属性>();
                    if(属性 !=null){
                        if(Find.Data游戏UI().沙盒模式 == false){
                            属性.方向 = 卡牌.方向;
                            属性.阵营 = 卡牌.阵营;
                        }else{
                            int 方向 = 1;
                            // Dropdown index 0 means facing 1; any other index gives -1.
                            if(Find.Data游戏UI().参数_方向.value ==0){
                                方向 =1;
                            }else{
                                方向 = -1;
                            }
                            属性.方向 = 方向;
                            // Camp is the dropdown index itself, so index 0 gives 阵营 0.
                            属性.阵营 = Find.Data游戏UI().参数_阵营.value;


                            if(Find.Data游戏UI().参数_生命值.text != ""){
                                // The entered health is added on top of 生命值_临界点. Example: input
                                // 300 with 临界点 70 sets both max and current health to 370.
                                // float.Parse throws on text that is not a number.
                                属性.生命值_上限 = float.Parse(Find.Data游戏UI().参数_生命值.text)+属性.生命值_临界点;
                                属性.生命值 = float.Parse(Find.Data游戏UI().参数_生命值.text)+属性.生命值_临界点;
                            }
                            if(Find.Data游戏UI().参数_攻击倍数.text != ""){
                                属性.倍数_攻击力 = float.Parse(Find.Data游戏UI().参数_攻击倍数.text);
                            }
                            if(Find.Data游戏UI().参数_攻击速度倍数.text != ""){
                                属性.倍数_攻击速度 = float.Parse(Find.Data游戏UI().参数_攻击速度倍数.text);
                            }
                            if(Find.Data游戏UI().参数_移动速度倍数.text != ""){
                                属性.倍数_移动速度 = float.Parse(Find.Data游戏UI().参数_移动速度倍数.text);
                            }
                        }
                    }
                    // Cooldown reset and sun charge happen even when the spawned object has no
                    // Data_单位属性.
                    卡牌.冷却时间 = 0;
                    Find.Data游戏UI().阳光值 = (int.Parse(Find.Data游戏UI().阳光值)-卡牌.价格).ToString();
                } 
            }
        }
    }
     
    /// <summary>
    /// A lawn-only card needs a lawn tile. Then checks occupants of this tile's lane; with no
    /// occupying building, placement is allowed.
    /// </summary>
    bool 条件判断(){ 

        if(Find.Data游戏UI().当前选择卡牌 != null){
            UI_卡牌框 当前卡牌 = Find.Data游戏UI().当前选择卡牌;
            if(当前卡牌.种植在任意格子上 == false && 当前卡牌.种植在草地上 && 类型 != 地图格子类型.草坪){
                return false;
            }
            // Only units in this tile's lane list are checked, so a building registered in another
            // lane never blocks placement.
            List<GameObject> 单位集合 =  Find.Data单位集(编号);
            for(int i=0;i<单位集合.Count;i++){
                if(目标判断_占格单位(单位集合[i]) == true){
                    Data_单位属性 属性 = 单位集合[i].GetComponent<Data_单位属性>();

                    // A card with 种植在容器植物上 is blocked by an overlapping building that is not
                    // pumpkin-like. A 容器植物 card is blocked by an overlapping pumpkin-like one.
                    // When 种植在空格子上 is false, overlaps never block.
                    if(当前卡牌.种植在空格子上){
                        if(当前卡牌.种植在容器植物上 == true && 属性.是南瓜罩类植物 == false){
                            return false;
                        }
                        if(当前卡牌.容器植物 == true && 属性.是南瓜罩类植物 == true){
                            return false;
                        }
                    }
                }
            }

        }
        return true;
    }
    bool 目标判断_占格单位(GameObject Obj){
        if(Obj!=null ){
            Data_单位属性 单位 = Obj.GetComponent<Data_单位属性>();
            if(单位.生命值 >0){
                if(单位.是占据格子的建筑物){
                    // Overlap means the centres are closer than 0.5 plus the unit's 体积 on both
                    // axes. Example: with X体积 0.3, a building 0.7 away in x overlaps, since 0.7 <
                    // 0.8.
                    if(Mathf.Abs(单位.transform.position.x - transform.position.x) < (0.5f + 单位.X体积) ){
                        if(Mathf.Abs(单位.transform.position.y - transform.position.y) < (0.5f + 单位.Y体积) ){
                            return true;
                        }
                    }
                    
                }
            }
        }
        return false;
    }
}
public enum 地图格子类型 {草坪 ,地堡 ,泳池};
