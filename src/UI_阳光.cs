using UnityEngine;
/// <summary>
/// A sun that rises, falls and settles at Y底线. Clicking it adds 阳光值 to the sun and removes it.
/// </summary>
public class UI_阳光 : MonoBehaviour
{
    public int 阳光值;
    public float Y底线;
    public float Y速度,Y速度衰减;
    public float X速度,X速度衰减;
    void Update(){
        移动();
        落地();
    }
    /// <summary>
    /// X速度 runs down toward 0 and stops there; Y速度 keeps falling. Both are scaled by game speed.
    /// </summary>
    void 移动(){
        float 时间 = Time.deltaTime*Find.Data游戏管理器().GameSpeed;
        transform.Translate(new Vector2(X速度,Y速度)*时间,Space.World);
        if(Mathf.Abs(X速度)>Mathf.Abs(X速度衰减*时间)){
            X速度 -= X速度衰减*时间;
        }else{
            X速度 = 0;
        }
        Y速度 -= Y速度衰减*时间;
    }
    void 落地(){
        if(Y速度<0 && transform.position.y<=Y底线){
            transform.position = new Vector2(transform.position.x,Y底线);
            Y速度 = 0;
        }
    }
    public void 点击(){
        Find.Data游戏UI().阳光值 = (int.Parse(Find.Data游戏UI().阳光值)+阳光值).ToString();
        Destroy(gameObject);
    }
}
