/*
 * Checks the rules the jobs rest on. These cover where cards may plant, when a card can be chosen,
 * and how sandbox input overrides a prefab's fields. They also cover which target a thrower picks,
 * and how damage, healing, statuses and hurt sounds resolve.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary> The rules the jobs rest on: placement, card refusals, sandbox fields, target choice, damage. </summary>
public class 规则Tests : 场景测试
{
    [Fact]
    public void 种植条件_南瓜罩类植物里可种_容器植物不能叠在容器上_草地卡只种草坪()
    {
        命令("卡牌 5", "格子 1 1");
        // The wall is marked as a pumpkin-type plant, and card 5 (场景.卡牌[4]) as a container. A
        // second wall therefore cannot go into the same cell, while the shooter can.
        单位(1, "坚果墙").是南瓜罩类植物 = true;
        场景.卡牌[4].容器植物 = true;
        命令("等 3", "格子 1 1");
        Assert.Single(Find.Data单位集(1));
        命令("卡牌 2", "格子 1 1");
        Assert.Equal(2, Find.Data单位集(1).Count);
        // 格子[1, 0] is row 2, column 1, counted from 0; once it is a pool, the lawn-only card is
        // refused there.
        场景.格子[1, 0].类型 = 地图格子类型.泳池;
        命令("等 3", "格子 2 1");
        Assert.Empty(Find.Data单位集(2));
    }

    [Fact]
    public void 选卡_冷却未完_阳光不足_没有单位_都不能选()
    {
        命令("卡牌 2", "格子 1 1", "卡牌 2", "卡牌 2");
        Assert.Null(UI.当前选择卡牌);
        UI.阳光值 = "99";
        命令("卡牌 4");
        Assert.Null(UI.当前选择卡牌);
        UI.阳光值 = "500";
        场景.卡牌[0].生成单位 = null;
        命令("卡牌 1");
        Assert.Null(UI.当前选择卡牌);
    }

    [Fact]
    public void 沙盒_阵营方向生命与倍数取自输入_空字段保留预制值()
    {
        命令("沙盒 开", "输入 生命值 100", "输入 攻击倍数 2", "选择 阵营 2", "选择 方向 1", "卡牌 7", "格子 1 5");
        Data_单位属性 僵尸 = 单位(1, "普通僵尸");
        Assert.Equal((2, -1f, 190f, 190f, 2f), (僵尸.阵营, 僵尸.方向, 僵尸.生命值, 僵尸.生命值_上限, 僵尸.倍数_攻击力));
        Assert.Equal((1f, 1f), (僵尸.倍数_攻击速度, 僵尸.倍数_移动速度));
        // An empty 生命值 field drops the override, so the 路障僵尸 keeps its prefab 270.
        命令("输入 生命值", "输入 移动速度倍数 0.5", "卡牌 8", "格子 2 5");
        Assert.Equal((270f, 0.5f), (单位(2, "路障僵尸").生命值, 单位(2, "路障僵尸").倍数_移动速度));
    }

    [Fact]
    public void 选目标_障碍物让给非障碍物_近者优先()
    {
        命令("卡牌 7", "格子 1 5", "卡牌 8", "格子 1 8");
        Data_单位属性 近 = 单位(1, "普通僵尸"), 远 = 单位(1, "路障僵尸");
        命令("卡牌 4", "格子 1 1");
        Data_单位属性 投手 = 单位(1, "卷心菜投手");
        Assert.Same(近.gameObject, 投手.目标);
        近.是障碍物 = true;
        直到(() => 投手.目标 == 远.gameObject, 4);
    }

    [Fact]
    public void 伤害规则_修正只对物理_忽视防具_生命不超上限_状态取长_音效看防具()
    {
        命令("卡牌 8", "格子 1 9");
        Data_单位属性 僵尸 = 单位(1, "路障僵尸");
        僵尸.修正状态_承受物理伤害 = 0.5f;
        伤害(僵尸, 100);
        输出.伤害(null, 僵尸.gameObject, 100, 攻击类型_伤害.法术伤害, 攻击类型_武器.近战);
        输出.伤害_忽视防具(null, 僵尸.gameObject, 70, 攻击类型_伤害.法术伤害, 攻击类型_武器.近战);
        // Armour 370: the physical 100 is halved to 50, leaving 320, and the spell 100 leaves 220.
        // The 70 that ignores armour takes the body from 270 to 200.
        Assert.Equal((220f, 200f), (僵尸.防具生命值, 僵尸.生命值));
        输出.伤害_忽视防具(null, 僵尸.gameObject, -1000, 攻击类型_伤害.法术伤害, 攻击类型_武器.近战);
        Assert.Equal(270f, 僵尸.生命值);
        输出.状态(僵尸.gameObject, 单位类型_状态.冰冻, 3);
        输出.状态(僵尸.gameObject, 单位类型_状态.冰冻, 1);
        Assert.Equal(3f, 僵尸.状态_冰冻);
        TextWriter 原 = Console.Out;
        var 扬声器 = new StringWriter();
        Console.SetOut(扬声器);
        try
        {
            伤害(僵尸, 10, 攻击类型_武器.直线投射物);
            伤害(僵尸, 1000, 攻击类型_武器.直线投射物);
        }
        finally
        {
            Console.SetOut(原);
        }
        // Each played sound prints one line, and the last newline leaves an empty final piece.
        Assert.Equal(new[] { "♪ 防具受伤", "♪ 受伤", "" }, 扬声器.ToString().Split(Environment.NewLine));
    }
}
