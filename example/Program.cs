using System;

场景.启动();
Console.WriteLine(场景.状态());
for (string 命令; (命令 = Console.ReadLine()) != null;)
{
    try
    {
        场景.执行(命令);
    }
    catch (Exception e)
    {
        // As Unity's console would, the error is shown and the game goes on.
        Console.WriteLine($"错误: {e.Message}");
    }
    Console.WriteLine(场景.状态());
}
