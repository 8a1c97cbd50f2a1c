/*
 * Holds a projectile's combat data, and every frame sets its armature's draw order from its screen
 * height along with its facing scale and vertical offset.
 */
using UnityEngine;
public class Data_投射物属性 : MonoBehaviour
{
    public float 攻击力=100;
    public float 生命值上限,生命值; 
    
    public 攻击类型_伤害 攻击类型_伤害类型;
    public 攻击类型_武器 攻击类型_武器类型;
     
    public GameObject 目标;
    public Vector2 目标点;
    public DragonBones.UnityArmatureComponent Data_Arm;
     
    public int 阵营;
    public float 高度;
    public float 方向=1,尺寸=1;

    public bool 可以被反弹;
    public float 移动速度,Y速度;
    public Vector2 移动方向;
    public float Y底线; 
    void Start(){
        动画深度();
        方向切换();  
    }  
    void Update(){
        动画深度();
        方向切换(); 
         
    }
    void 动画深度(){ 
        // Lower y draws on top: y 0.5 gives order 500, and y -0.5 gives 1500.
        Data_Arm.sortingOrder =-(int)(transform.position.y*1000)+1000;
    }
    void 方向切换(){ 
        transform.localScale = new Vector3(方向*尺寸,尺寸,1);
        Data_Arm.transform.position = new Vector2(transform.position.x,transform.position.y+高度);
    }
}
