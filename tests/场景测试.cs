using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Each test starts from a freshly built scene and drives it with the example's own commands. </summary>
public abstract class 场景测试
{
    protected 场景测试() => 场景.启动();

    protected static void 命令(params string[] 行)
    {
        foreach (string 一行 in 行) 场景.执行(一行);
    }

    protected static Data_单位属性 单位(int 路, string 名) =>
        Find.Data单位集(路).Select(o => o.GetComponent<Data_单位属性>()).FirstOrDefault(d => d.gameObject.name == 名);

    protected static Data_游戏UI UI => Find.Data游戏UI();

    /// <summary> Runs frames until the condition holds; fails after the given seconds. </summary>
    protected static void 直到(Func<bool> 条件, float 秒)
    {
        for (int i = 0; !条件(); i++)
        {
            Assert.True(i < 秒 * 60, "条件未在时限内达成");
            Host.Frame();
        }
    }

    protected static void 伤害(Data_单位属性 单位, float 值, 攻击类型_武器 武器 = 攻击类型_武器.近战) =>
        输出.伤害(null, 单位.gameObject, 值, 攻击类型_伤害.物理伤害, 武器);

    protected static int 数(string 标签) => GameObject.FindGameObjectsWithTag(标签).Length;
}
