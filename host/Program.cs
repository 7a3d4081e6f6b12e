using System;
using System.IO;
using UnityEngine;

namespace Host;

public static class Program
{
    public static int Main(string[] args)
    {
        int width = 1080, height = 1920;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] != "--screen") continue;
            var size = args[i + 1].Split('x', 'X');
            if (size.Length != 2 || !int.TryParse(size[0], out width) || !int.TryParse(size[1], out height))
            {
                Console.Error.WriteLine("usage: Host [--screen WxH]");
                return 2;
            }
        }
        var data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "OffshoreSafety");
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        StubRuntime.Out = Console.Out;
        var game = new Game(width, height, Environment.TickCount);
        string line;
        while (!StubRuntime.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            game.Run(line);
        }
        return 0;
    }
}
