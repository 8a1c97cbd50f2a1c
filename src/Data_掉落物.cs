/*
 * Animates a dropped item. It gets a random spin, falls under gravity scaled by GameSpeed while
 * its horizontal speed and spin damp toward zero, bounces on the landing line three times, and
 * keeps a shadow under itself. After four seconds it fades out and destroys itself.
 */
using UnityEngine;
public class Data_掉落物 : MonoBehaviour
{
    public Transform 影子;
    public Transform 掉落物;
    public float 落点Y;
    public float X速度,Y速度;
    public float 透明度=1;
    public float 旋转速度;
    private float 时间=4;
    public int 落地次数;
    void Start(){
            // Picks the spin direction at random; the magnitude is between 200 and 300 degrees per
            // second.
            switch(UnityEngine.Random.Range(0,2)){
                case 0:
                旋转速度 = UnityEngine.Random.Range(200f,300f);
                break;
                case 1:
                旋转速度 = UnityEngine.Random.Range(-200f,-300f);
                break;
            }
    }
    void Update(){
        生命周期();
        动画深度();
        移动();
        落地();
        影子位置();
    }
    /// <summary>
    /// Each landing snaps the item to 落点Y and gives it a smaller upward speed: 2, then 0.5, then
    /// 0.2. After the third landing it no longer bounces and is simply held at the line every
    /// frame.
    /// </summary>
    void 落地(){
        if(掉落物.position.y<落点Y){
            掉落物.position = new Vector2(掉落物.position.x,落点Y);
            switch(落地次数){ 
                case 0:
                Y速度 = 2;
                落地次数++;
                break;
                case 1:
                Y速度 = 0.5f;
                落地次数++;
                break;
                case 2:
                Y速度 = 0.2f;
                落地次数++;
                break;
            }
        }
    }
    void 影子位置(){
        影子.transform.position = new Vector2(掉落物.transform.position.x,落点Y-0.1f); 
    }
    void 移动(){
        Y速度 -= Time.deltaTime*8*Find.Data游戏管理器().GameSpeed;
        X速度  = Mathf.Lerp(X速度,0,Time.deltaTime*2*Find.Data游戏管理器().GameSpeed);
        旋转速度  = Mathf.Lerp(旋转速度,0,Time.deltaTime*3*Find.Data游戏管理器().GameSpeed);

        掉落物.Translate(new Vector2(X速度,Y速度)*Time.deltaTime*Find.Data游戏管理器().GameSpeed,Space.World);
        掉落物.Rotate(new Vector3(0,0,1)*旋转速度 * Time.deltaTime*Find.Data游戏管理器().GameSpeed,Space.World); 
    }
    void 生命周期(){
        // Lifetime uses unscaled deltaTime, so the fade also runs while GameSpeed is 0. After the
        // 4-second wait, alpha drops by one per second, and the object is destroyed once alpha
        // goes below zero.
        if(时间<0){
            if(透明度<0){
                Destroy(gameObject);
            }else{
                透明度-=Time.deltaTime;
                掉落物.GetComponent<SpriteRenderer>().color = new Color(1,1,1,透明度);
            }
        }else{
            时间-=Time.deltaTime; 
        } 
    }
    void 动画深度(){
        掉落物.GetComponent<SpriteRenderer>().sortingOrder = -(int)(落点Y*1000)+100;
    }
}
