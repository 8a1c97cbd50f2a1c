/*
 * Holds the UI state shared by cards and tiles: the sun amount as text, the selected card, the
 * sandbox flag and the sandbox spawn inputs. It also copies the sun text to its label each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Data_游戏UI : MonoBehaviour
{   

    public string 阳光值;
    public UI_卡牌框 当前选择卡牌;
    public bool 沙盒模式;
    public InputField 参数_生命值;
    public InputField 参数_攻击倍数;
    public InputField 参数_攻击速度倍数;
    public InputField 参数_移动速度倍数;
    public Dropdown 参数_阵营;
    public Dropdown 参数_方向;
    public Text 阳光显示框;
    void Start() {
       
    }
    void Update() { 
        显示状态();
    }
    void 显示状态(){

        if(阳光显示框){
            阳光显示框.text = 阳光值;
        }
    }


    /// <summary>
    /// Toggles GameSpeed between 1 and 0 based on the button's current label, then swaps the label.
    /// </summary>
    public void 暂停(Text A){
        if(A.text == "开 始"){
            Find.Data游戏管理器().GameSpeed = 1;
            A.text = "暂 停";
        }else{
            Find.Data游戏管理器().GameSpeed = 0;
            A.text = "开 始";
        }
    }

    /// <summary>
    /// Restarts the match by reloading the active scene.
    /// </summary>
    public void 初始化(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
