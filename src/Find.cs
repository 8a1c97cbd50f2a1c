/*
 * Static lookups that find the game manager and the UI by tag on every call, plus a helper that
 * copies one lane list.
 */
using UnityEngine;
using System.Collections.Generic;
public class Find 
{
    public static Data_游戏管理器 Data游戏管理器(){ 
        return GameObject.FindGameObjectWithTag("游戏管理器").GetComponent<Data_游戏管理器>();
    }
    public static Data_游戏UI Data游戏UI(){
        return GameObject.FindGameObjectWithTag("游戏UI").GetComponent<Data_游戏UI>();
    }
    /// <summary>
    /// Returns a new list copied from the lane list with this 编号, so callers can loop over it while
    /// units enter or leave. An 编号 outside 1–6 gives an empty list.
    /// </summary>
    public static List<GameObject> Data单位集(int 编号){
        List<GameObject> Obj = new List<GameObject>();
        switch(编号){
            case 1:
            Obj.AddRange(Find.Data游戏管理器().Obj单位集1);
            break;
            case 2:
            Obj.AddRange(Find.Data游戏管理器().Obj单位集2);
            break;
            case 3:
            Obj.AddRange(Find.Data游戏管理器().Obj单位集3);
            break;
            case 4:
            Obj.AddRange(Find.Data游戏管理器().Obj单位集4);
            break;
            case 5:
            Obj.AddRange(Find.Data游戏管理器().Obj单位集5);
            break;
            case 6:
            Obj.AddRange(Find.Data游戏管理器().Obj单位集6);
            break;
        }
        return Obj;
    } 
}
