/*
 * Trigger zone that registers each unit entering it into one of six lane lists on the game
 * manager, picked by 编号, and removes the unit when it leaves. On entry, the unit's own 编号 is
 * overwritten with this zone's 编号. Its 层级序号 becomes the list's new length, which is its one-based
 * position at the time it entered. A 编号 outside 1–6 adds the unit to no list, but the unit's 编号 is
 * still set.
 */
using UnityEngine;
using System.Collections.Generic;
public class Collider地图路线碰撞 : MonoBehaviour
{
    public int 编号 = 1; 
    private void Start(){
    }
    private void Update(){
    }
    /// <summary>
    /// Example: with two units already in Obj单位集3, a third unit entering a zone with 编号 3 is
    /// appended and gets 层级序号 3.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision){ 
        collision.GetComponent<Data_单位属性>().编号 = 编号;
        switch(编号){
            case 1:
            Find.Data游戏管理器().Obj单位集1.Add(collision.gameObject);
            collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集1.Count;
            break;
            case 2:
            Find.Data游戏管理器().Obj单位集2.Add(collision.gameObject);
            collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集2.Count;
            break;
            case 3:
            Find.Data游戏管理器().Obj单位集3.Add(collision.gameObject);
            collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集3.Count;
            break;
            case 4:
            Find.Data游戏管理器().Obj单位集4.Add(collision.gameObject);
            collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集4.Count;
            break;
            case 5:
            Find.Data游戏管理器().Obj单位集5.Add(collision.gameObject);
            collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集5.Count;
            break;
            case 6:
            Find.Data游戏管理器().Obj单位集6.Add(collision.gameObject);
            collision.GetComponent<Data_单位属性>().层级序号 = Find.Data游戏管理器().Obj单位集6.Count;
            break;
        }
    }
    /// <summary>
    /// Removal picks the list by this zone's 编号, not the unit's, so it clears the same list that
    /// entry added to as long as the zone's 编号 has not changed.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision){ 
        switch(编号){
            case 1:
            Find.Data游戏管理器().Obj单位集1.Remove(collision.gameObject);
            break;
            case 2:
            Find.Data游戏管理器().Obj单位集2.Remove(collision.gameObject);
            break;
            case 3:
            Find.Data游戏管理器().Obj单位集3.Remove(collision.gameObject);
            break;
            case 4:
            Find.Data游戏管理器().Obj单位集4.Remove(collision.gameObject);
            break;
            case 5:
            Find.Data游戏管理器().Obj单位集5.Remove(collision.gameObject);
            break;
            case 6:
            Find.Data游戏管理器().Obj单位集6.Remove(collision.gameObject);
            break;
        }
    }
}
