/*
 * Runs a producer unit on the same Data_单位属性 pattern, with no target search. Its cooldown refills
 * in scaled time and, when full, switches the clip to "sun". The armature's SUN frame event spawns
 * a pickup from the 子弹 prefab with a random launch velocity. SUN_END returns to "stand", which
 * 动画配置 fades in on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_向日葵 : MonoBehaviour
{
    public Data_单位属性 Data;


    public int 阳光值 = 25;
    public float 攻击冷却_上限 = 1.1f;
    public float 攻击冷却 = 1.1f;


    public string 播放动画;
    public GameObject 子弹;


    public List<AudioClip> 攻击音效 = new List<AudioClip>();


    private void Start()
    {
        Data.当前动画 = "stand";

        Data.Data_Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件监听);
    }
    private void Update()
    {
        临界点();
        动画配置();
        动画速度();
        动画深度();
        if (Data.生命值 > 0)
        {
            攻击();
        }
    }
    private void 临界点()
    {
        if (Data.生命值 <= 0)
        {
            Destroy(gameObject);
        }
    }
    private void 动画配置()
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;

            // The clips are "stand0" and "sun0".
            Data.Data_Arm.animation.FadeIn
                (
                    播放动画 + "0",
                    -1,
                    -1, 
                    0, 
                    null, 
                    AnimationFadeOutMode.SameLayerAndGroup
                );
        }
    }
    private void 动画速度()
    {
        switch (播放动画)
        {
            case "stand":
                {
                    Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                    break;
                }
            case "sun":
                {
                    Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed * Random.Range(0.75f, 1.25f);
                    break;
                }
        }
    }
    private void 动画深度()
    {
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 1000) + Data.层级序号;
    }

    private void 攻击()
    {
        // The cooldown refills before the check, so a cooldown that becomes full this frame
        // triggers production in the same frame.
        if(攻击冷却 < 攻击冷却_上限)
        {
            攻击冷却 += Time.deltaTime * Find.Data游戏管理器().GameSpeed * Data.全局速度 * Data.攻击速度;
        }
        if (!Data.无法攻击 && 攻击冷却 >= 攻击冷却_上限 && Data.生命值 > Data.生命值_临界点)
        {
            // The random reset, from -0.1 to 0.1, staggers units that share the same cooldown.
            攻击冷却 = Random.Range(-0.1f, 0.1f);
            if (Data.当前动画 != "sun")
            {
                Data.当前动画 = "sun";
            }
        }
    }

    private void 事件监听(string type, EventObject eventObject)
    {
        switch(eventObject.name)
        {
            case "SUN":
                {
                    // Without a prefab, the SUN event does nothing and the clip still runs to
                    // SUN_END.
                    if(子弹)
                    {
                        // The pickup spawns 0.6 × 尺寸 above the unit, for example 0.6 above it at
                        // size 1.
                        GameObject obj = Instantiate(子弹, new Vector2(transform.position.x, transform.position.y + 0.6f * Data.尺寸), Quaternion.identity);
                        UI_阳光 sun = obj.GetComponent<UI_阳光>();

                        sun.阳光值 = 阳光值;
                        sun.Y底线 = transform.position.y;
                        sun.Y速度 = Random.Range(2f, 4f);
                        sun.Y速度衰减 = 8;
                        sun.X速度 = Random.Range(-1.5f, 1.5f);
                        // The horizontal decay is twice the drift and carries the same sign. A
                        // drift of -1 gives a decay of -2.
                        sun.X速度衰减 = sun.X速度 * 2;
                    }
                    break;
                }
            case "SUN_END": { Data.当前动画 = "stand";break; }
        }
    }
}
