/*
 * Builds a fresh scene for each test and drives it with text commands for cards, cells, waits,
 * pausing, sun and restart. It then runs frames and checks units' health, positions, animations,
 * card state and the sun count. Card commands count from 1 while 场景.卡牌 counts from 0. A 格子 command
 * names the row, then the column. Units are found by their row and prefab name. Waits either run a
 * fixed time with 等 or run frames until a condition holds within a time limit.
 */
using System;
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

/// <summary> One test a job, through the scene's own commands and frames. </summary>
public class 任务Tests : 场景测试
{
    [Fact]
    public void 伤害_防具先受_余下入本体_生命值不低于0()
    {
        命令("卡牌 8", "格子 1 9");
        Data_单位属性 僵尸 = 单位(1, "路障僵尸");
        // The expected values imply 370 armour and 270 body: 400 empties the armour, and the 30
        // left over brings the body to 240.
        伤害(僵尸, 400);
        Assert.Equal((0f, 240f), (僵尸.防具生命值, 僵尸.生命值));
        // 1000 is far more than the 240 left, yet health stops at 0 instead of going negative.
        伤害(僵尸, 1000);
        Assert.Equal(0f, 僵尸.生命值);
    }

    [Fact]
    public void 路线_进入的单位列入该路_离开或死亡即移除()
    {
        命令("卡牌 2", "格子 3 1", "卡牌 7", "格子 4 1");
        Data_单位属性 射手 = 单位(3, "豌豆射手"), 僵尸 = 单位(4, "普通僵尸");
        Assert.Equal((3, 1, 4), (射手.编号, 射手.层级序号, 僵尸.编号));
        // Setting health to 0 directly, with no damage call, is enough for the shooter to leave
        // its row's list within the wait.
        射手.生命值 = 0;
        命令("等 5");
        Assert.Empty(Find.Data单位集(3));
        Assert.Empty(Find.Data单位集(4));
        // The zombie is still alive but gone from row 4's list, because it has walked past x −0.5.
        Assert.True(僵尸 != null && 僵尸.transform.position.x < -0.5f);
    }

    [Fact]
    public void 卡牌_一次只选一张_再点取消_显示价格与冷却()
    {
        // Pressing card 3 after card 2 moves the choice to 场景.卡牌[2] and clears card 2's clicked
        // flag.
        命令("卡牌 2", "卡牌 3");
        Assert.Same(场景.卡牌[2], UI.当前选择卡牌);
        Assert.False(场景.卡牌[1].被点击);
        Assert.Equal("175", 场景.卡牌[2].价格文字组件.text);
        命令("卡牌 3");
        Assert.Null(UI.当前选择卡牌);
        命令("卡牌 2", "格子 1 1");
        // The bar is full right after planting and half full 1.5 s later, which fits a 3 s
        // cooldown for card 2 that runs down linearly.
        Assert.Equal(1, 场景.卡牌[1].冷却进度条组件.fillAmount, 1);
        命令("等 1.5");
        Assert.Equal(0.5, 场景.卡牌[1].冷却进度条组件.fillAmount, 1);
    }

    [Fact]
    public void 种植_放下所选单位_扣阳光_重置冷却_冷却中阳光不足或格子占用都拒绝()
    {
        命令("卡牌 2", "格子 3 4");
        Data_单位属性 射手 = 单位(3, "豌豆射手");
        // Row 3, column 4 puts the unit at (4, −3.25), so x equals the column number.
        Assert.Equal(new Vector2(4, -3.25f), (Vector2)射手.transform.position);
        // 500 at the start, minus this card's 100, leaves 400.
        Assert.Equal("400", UI.阳光值);
        Assert.True(场景.卡牌[1].冷却时间 < 0.1f);
        // Column 5 is free, but the card is still cooling down, so the row keeps one unit.
        命令("格子 3 5");
        Assert.Single(Find.Data单位集(3));
        // After 3 s the cooldown is over, but cell 3 4 is taken, so nothing is placed and no sun
        // is spent.
        命令("等 3", "格子 3 4");
        Assert.Single(Find.Data单位集(3));
        Assert.Equal("400", UI.阳光值);
        UI.阳光值 = "99";
        命令("格子 3 5");
        Assert.Single(Find.Data单位集(3));
    }

    [Fact]
    public void 阳光_向日葵产出阳光_停在植株高度_暂停不动_点击收集()
    {
        命令("卡牌 1", "格子 2 3");
        直到(() => 数("阳光") > 0, 5);
        命令("暂停");
        Transform 阳光 = GameObject.FindGameObjectWithTag("阳光").transform;
        Vector3 位置 = 阳光.position;
        命令("等 1");
        Assert.Equal(位置, 阳光.position);
        // Unpause, let the sun fall for 3 s, then pause again. Row 3's plant stood at y −3.25, so
        // −2.25 is the height of a plant in row 2.
        命令("暂停", "等 3", "暂停");
        Assert.Equal(-2.25f, 阳光.position.y);
        int 个数 = 数("阳光");
        命令("阳光");
        // 500 minus the sunflower's 50 leaves 450, and each collected sun adds 25; with 2 suns on
        // screen, 500 is expected.
        Assert.Equal((450 + 25 * 个数).ToString(), UI.阳光值);
        Assert.Equal(0, 数("阳光"));
    }

    [Fact]
    public void 暂停_停止一切计时与移动_再点恢复()
    {
        命令("卡牌 7", "格子 1 9", "等 0.5", "暂停");
        Assert.Equal(("开 始", 0f), (场景.暂停按钮.text, Find.Data游戏管理器().GameSpeed));
        Data_单位属性 僵尸 = 单位(1, "普通僵尸");
        // Card 7's 冷却时间 counts up, so it must stay fixed while paused and grow after resuming.
        float x = 僵尸.transform.position.x, 冷却 = 场景.卡牌[6].冷却时间;
        命令("等 2");
        Assert.Equal((x, 冷却), (僵尸.transform.position.x, 场景.卡牌[6].冷却时间));
        命令("暂停", "等 1");
        Assert.Equal("暂 停", 场景.暂停按钮.text);
        Assert.True(僵尸.transform.position.x < x && 场景.卡牌[6].冷却时间 > 冷却);
    }

    [Fact]
    public void 重新开始_场景重建_阳光复原_单位消失()
    {
        命令("卡牌 2", "格子 1 1");
        Data_单位属性 射手 = 单位(1, "豌豆射手");
        命令("重新开始");
        Assert.Equal("500", UI.阳光值);
        Assert.True(射手 == null);
        // Rows run from 1 to 5, and every row's list must be empty after the rebuild.
        Assert.All(Enumerable.Range(1, 5), 路 => Assert.Empty(Find.Data单位集(路)));
    }

    [Fact]
    public void 豌豆射手_豌豆打中前方僵尸_打中一个即用尽()
    {
        命令("卡牌 2", "格子 3 1", "卡牌 7", "格子 3 9", "卡牌 9", "格子 3 9");
        Data_单位属性 甲 = 单位(3, "普通僵尸"), 乙 = 单位(3, "铁桶僵尸");
        Func<float> 总生命 = () => 甲.生命值 + 乙.生命值 + 乙.防具生命值;
        // The wait ends on the first frame the sum drops below 1640; an exact 1620 then shows that
        // frame's hits took exactly 20 in all.
        直到(() => 总生命() < 1640, 15);
        Assert.Equal(1620f, 总生命());
    }

    [Fact]
    public void 寒冰豌豆_伤害并冰冻三秒_半速蓝色()
    {
        命令("卡牌 3", "格子 3 1", "卡牌 7", "格子 3 6");
        Data_单位属性 僵尸 = 单位(3, "普通僵尸");
        直到(() => 僵尸.状态_冰冻 > 0, 10);
        Assert.Equal(250f, 僵尸.生命值);
        命令("等 0.5");
        Assert.Equal(0.5f, 僵尸.全局速度);
        Color 颜色 = 僵尸.Data_Arm.transform.GetChild(0).GetComponent<MeshRenderer>().material.color;
        Assert.True(颜色.b > 颜色.r);
        // Removing the shooter stops new hits from renewing the freeze; 4 s later, past the 3 s
        // freeze, the speed is back to 1.
        单位(3, "寒冰射手").生命值 = 0;
        命令("等 4");
        Assert.Equal(1f, 僵尸.全局速度);
    }

    [Fact]
    public void 卷心菜投手_卷心菜落在目标上()
    {
        命令("卡牌 4", "格子 2 2", "卡牌 7", "格子 2 7");
        Data_单位属性 僵尸 = 单位(2, "普通僵尸");
        直到(() => 僵尸.生命值 < 270, 6);
        Assert.Equal(220f, 僵尸.生命值);
    }

    [Fact]
    public void 坚果墙_外壳嘴与盔甲随生命段变化_盔甲归零消失()
    {
        命令("卡牌 5", "格子 1 1");
        Data_单位属性 墙 = 单位(1, "坚果墙");
        Armature 骨架 = 墙.Data_Arm.armature;
        // Each 等 0.1 gives the armature frames to update. 500 moves the armour slot to its second
        // display, and 3000 in all breaks the armour, so the slot hides (−1) and 防具类型 becomes 无.
        伤害(墙, 500);
        命令("等 0.1");
        Assert.Equal(1, 骨架.GetSlot("装甲1").displayIndex);
        伤害(墙, 2500);
        命令("等 0.1");
        Assert.Equal((-1, 单位类型_防具.无), (骨架.GetSlot("装甲1").displayIndex, 墙.防具类型));
        Assert.Equal((1, 1), (骨架.GetSlot("外壳1").displayIndex, 骨架.GetSlot("嘴").displayIndex));
        伤害(墙, 1500);
        命令("等 0.1");
        Assert.Equal((3, 2), (骨架.GetSlot("外壳1").displayIndex, 骨架.GetSlot("嘴").displayIndex));
    }

    [Fact]
    public void 窝瓜_跳到范围内的敌人上_压扁一格内的_然后消失()
    {
        命令("卡牌 6", "格子 2 3", "卡牌 7", "格子 2 4", "卡牌 8", "格子 2 9");
        Data_单位属性 窝瓜 = 单位(2, "窝瓜"), 近 = 单位(2, "普通僵尸"), 远 = 单位(2, "路障僵尸");
        命令("等 5");
        Assert.True(窝瓜 == null && 近 == null);
        // The zombie at column 9 keeps its full 270 body and 370 armour, so only the one within
        // reach was crushed.
        Assert.Equal((270f, 370f), (远.生命值, 远.防具生命值));
    }

    [Fact]
    public void 僵尸_走近吃植物_防具碎落_断臂断头_无头衰减至死()
    {
        命令("卡牌 1", "格子 3 1", "卡牌 8", "格子 3 3");
        Data_单位属性 花 = 单位(3, "向日葵"), 僵尸 = 单位(3, "路障僵尸");
        僵尸.无法移动 = true;
        // One frame runs before x is read, so the position compared after 1 s is the one held
        // while 无法移动 is set.
        Host.Frame();
        float x = 僵尸.transform.position.x;
        命令("等 1");
        Assert.Equal(x, 僵尸.transform.position.x);
        僵尸.无法移动 = false;
        直到(() => 花.生命值 < 300, 8);
        Assert.True(僵尸.transform.position.x < 2);
        // 400 takes the 370 armour and 30 of body, leaving 240 and one drop. 60 more (180 left)
        // gives a second drop, and 100 more (80 left) gives a third.
        伤害(僵尸, 400);
        Host.Frame();
        Assert.Equal((单位类型_防具.无, 240f, 1), (僵尸.防具类型, 僵尸.生命值, 数("掉落物")));
        伤害(僵尸, 60);
        Host.Frame();
        Assert.Equal(2, 数("掉落物"));
        伤害(僵尸, 100);
        Host.Frame();
        Assert.Equal(3, 数("掉落物"));
        命令("等 1");
        // With no further damage, health keeps falling below 80.
        Assert.True(僵尸.生命值 < 80);
        直到(() => 僵尸 == null, 8);
    }

    [Fact]
    public void 报纸僵尸_报纸破碎_翻脸_然后愤怒更快更狠()
    {
        命令("卡牌 10", "格子 1 9");
        Data_单位属性 僵尸 = 单位(1, "报纸僵尸");
        伤害(僵尸, 150);
        Host.Frame();
        Assert.Equal("fn", 僵尸.当前动画);
        直到(() => 僵尸.状态_报纸僵尸愤怒 > 0, 3);
        Host.Frame();
        Assert.Equal((0.6f, 4f, 4f), (僵尸.GetComponent<AI_报纸僵尸>().移动速度, 僵尸.移动速度, 僵尸.攻击速度));
    }

    [Fact]
    public void 麦霸僵尸_每次挥击打中本路与相邻两路的敌人()
    {
        命令("卡牌 4", "格子 2 2", "卡牌 5", "格子 3 2", "卡牌 1", "格子 4 2", "卡牌 3", "格子 1 2", "卡牌 11", "格子 3 4");
        直到(() => 单位(4, "向日葵").生命值 < 300, 10);
        // The zombie stands in row 3, so the sunflower (300), the wall's armour (1000) and the
        // thrower each lose 50. Row 1's 寒冰射手 is out of reach and keeps its 300.
        Assert.Equal((250f, 250f, 950f, 300f),
            (单位(4, "向日葵").生命值, 单位(2, "卷心菜投手").生命值, 单位(3, "坚果墙").防具生命值, 单位(1, "寒冰射手").生命值));
    }

    [Fact]
    public void 搏击僵尸_行走时防御减半_久未出拳后跳起三倍重拳()
    {
        命令("卡牌 5", "格子 2 2", "卡牌 12", "格子 2 6", "等 0.5");
        Data_单位属性 墙 = 单位(2, "坚果墙"), 拳手 = 单位(2, "搏击僵尸");
        Assert.Equal("walk", 拳手.当前动画);
        伤害(拳手, 100);
        // Damage is halved while walking: 100 leaves 950, which implies a body of 1000.
        Assert.Equal(950f, 拳手.生命值);
        bool 跳过 = false;
        // |= keeps 跳过 true once a jump is seen, so the wait needs a jump at some frame and also
        // the hit on the wall.
        直到(() => (跳过 |= 拳手.当前动画 == "jump") && 墙.防具生命值 < 1000, 20);
        Assert.Equal(250f, 墙.防具生命值);
    }

    [Fact]
    public void 狂热巨尸_踏步事件之间才移动_砸中够得着的敌人()
    {
        命令("卡牌 5", "格子 2 2", "卡牌 13", "格子 2 3");
        Data_单位属性 巨尸 = 单位(2, "狂热巨尸"), 墙 = 单位(2, "坚果墙");
        float x = 巨尸.transform.position.x;
        命令("等 0.1");
        Assert.Equal(x, 巨尸.transform.position.x);
        直到(() => 墙.防具生命值 < 1000, 10);
        Assert.True(巨尸.transform.position.x < x);
        Assert.Equal(200f, 墙.防具生命值);
    }

    [Fact]
    public void 掉落物_落下弹三次_停在地面_淡出消失()
    {
        命令("卡牌 7", "格子 1 9");
        伤害(单位(1, "普通僵尸"), 90);
        Host.Frame();
        Data_掉落物 落 = GameObject.FindGameObjectWithTag("掉落物").GetComponent<Data_掉落物>();
        直到(() => 落.落地次数 == 3, 4);
        命令("等 0.5");
        // After three landings and 0.5 s more, the drop rests at its landing Y; it then fades
        // below alpha 1 before it is removed.
        Assert.Equal(落.落点Y, 落.掉落物.position.y);
        直到(() => 落.掉落物.GetComponent<SpriteRenderer>().color.a < 1, 4);
        直到(() => 落 == null, 2);
    }
}
