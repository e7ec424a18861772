/*
 * Starts on the lobby, then runs each line of standard input as one command until input ends.
 */
using System;

/// <summary>
/// 启动游戏：加载大厅，每行读入一条命令
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Game.Load("Start");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Game.Run(line);
        }
    }
}
