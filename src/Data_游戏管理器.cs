/*
 * Holds the global GameSpeed that scales timers and movement elsewhere, plus the six lane lists
 * that route trigger zones fill and clear.
 */
using UnityEngine;
using System.Collections.Generic;
public class Data_游戏管理器 : MonoBehaviour 
{
    public float GameSpeed=1;
    /// <summary>
    /// These lists are reached by zone 编号 1–6 through switch statements in the zone and in
    /// Find.Data单位集.
    /// </summary>
    public List<GameObject> Obj单位集1=new List<GameObject>();
    public List<GameObject> Obj单位集2=new List<GameObject>();
    public List<GameObject> Obj单位集3=new List<GameObject>();
    public List<GameObject> Obj单位集4=new List<GameObject>();
    public List<GameObject> Obj单位集5=new List<GameObject>();
    public List<GameObject> Obj单位集6=new List<GameObject>(); 
    void Start() {
       
    }
    void Update() {
        
    }
}
