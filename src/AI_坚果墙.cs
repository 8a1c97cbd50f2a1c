/*
 * Runs a stationary defensive unit from its shared Data_单位属性 record. Each frame it first maps
 * current health to one of four damage bands and armor health to one of three bands, and swaps
 * DragonBones slot images to match. It destroys the object once health reaches zero. It then fades
 * in whatever animation Data.当前动画 requests, scales that animation's playback speed, and sets the
 * draw order from the y position. The 临界点 and 防具临界点 fields remember the current band, so slot
 * images are only reassigned when a band is first entered.
 */
using UnityEngine;
using DragonBones;

public class AI_坚果墙 : MonoBehaviour
{
    public Data_单位属性 Data;// 数据集
    public string 播放动画;

    void Start()
    {
        Data.当前动画 = "stand";
    }
    void Update()
    {
        临界点();
        动画配置();
        动画速度();
        动画深度();
    }

    /// <summary>
    /// Health bands are at 75%, 50% and 25% of the maximum. For example, with 生命值_上限 = 4000 and 生命值
    /// = 2500, the value is at least 2000 and below 3000, so band 2 applies: shell image 1 and
    /// mouth image 1.
    /// </summary>
    void 临界点()
    {
        // 单位临界点
        if (Data.生命值 >= Data.生命值_上限 * 0.75f && Data.临界点 != 1)
        {
            Data.临界点 = 1;
            Data.Data_Arm.armature.GetSlot("外壳1").displayIndex = 0;
            Data.Data_Arm.armature.GetSlot("嘴").displayIndex = 0;
        }
        if (Data.生命值 >= Data.生命值_上限 * 0.50f && Data.生命值 < Data.生命值_上限 * 0.75f && Data.临界点 != 2)
        {
            Data.临界点 = 2;
            Data.Data_Arm.armature.GetSlot("外壳1").displayIndex = 1;
            Data.Data_Arm.armature.GetSlot("嘴").displayIndex = 1;
        }
        if (Data.生命值 >= Data.生命值_上限 * 0.25f && Data.生命值 < Data.生命值_上限 * 0.5f && Data.临界点 != 3)
        {
            Data.临界点 = 3;
            Data.Data_Arm.armature.GetSlot("外壳1").displayIndex = 2;
            Data.Data_Arm.armature.GetSlot("嘴").displayIndex = 1;
        }
        if (Data.生命值 < Data.生命值_上限 * 0.25f && Data.临界点 != 4)
        {
            Data.临界点 = 4;
            Data.Data_Arm.armature.GetSlot("外壳1").displayIndex = 3;
            Data.Data_Arm.armature.GetSlot("嘴").displayIndex = 2;
        }

        // 防具临界点
        if (Data.防具类型 == 单位类型_防具.盔甲)
        {
            // Armor bands are at 66% and 33%. If armor health drops to 0, the below-33% block runs
            // first and the removal block then sets -1 in the same frame. Clearing 防具类型 means this
            // whole section is skipped on later frames.
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 1)
            {
                Data.防具临界点 = 1;
                Data.Data_Arm.armature.GetSlot("装甲1").displayIndex = 0;
            }
            if (Data.防具生命值 >= Data.防具生命值_上限 * 0.33f && Data.防具生命值 < Data.防具生命值_上限 * 0.66f && Data.防具临界点 != 2)
            {
                Data.防具临界点 = 2;
                Data.Data_Arm.armature.GetSlot("装甲1").displayIndex = 1;
            }
            if (Data.防具生命值 < Data.防具生命值_上限 * 0.33f && Data.防具临界点 != 3)
            {
                Data.防具临界点 = 3;
                Data.Data_Arm.armature.GetSlot("装甲1").displayIndex = 2;
            }
            if (Data.防具生命值 <= 0 && Data.防具临界点 != -1)
            {
                Data.防具临界点 = -1;
                Data.Data_Arm.armature.GetSlot("装甲1").displayIndex = -1;
                Data.防具类型 = 单位类型_防具.无;
            }
        }

        // 单位死亡
        if (Data.生命值 <= 0)
        {
            // There is no death animation here; the object is removed in the same frame its health
            // reaches zero.
            Destroy(gameObject);
        }
    }
    void 动画配置() // 播放单位动画
    {
        if (播放动画 != Data.当前动画)
        {
            播放动画 = Data.当前动画;
            Data.Data_Arm.animation.FadeIn(播放动画);
        }
    }
    void 动画速度() // 单位速度由 动画速度 决定
    {
        // Only stand and attack rescale playback. Any other animation keeps the last timeScale
        // that was set.
        switch (播放动画)
        {
            case "stand":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Find.Data游戏管理器().GameSpeed;
                break;
            case "attack":
                Data.Data_Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Find.Data游戏管理器().GameSpeed;
                break;
        }
    }
    void 动画深度() // 单位深度由 Y轴坐标 决定
    {
        // Higher units draw behind lower ones. For example, y = 1.234 gives -1234 + 层级序号; the int
        // cast truncates toward zero.
        Data.Data_Arm.sortingOrder = -(int)(transform.position.y * 1000) + Data.层级序号;
    }
    private void 事件监听(string type, EventObject eventObject)
    {

    }
}
