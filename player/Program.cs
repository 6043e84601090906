// Host program standing in for Unity's player: starts the game and reads commands from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Player.Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "persistent"));
        for (int i = 0; i < 600 && Application.loadedLevelName != "Main scene"; i++)
        {
            Player.Frame();
        }
        Player.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Player.Run(line);
        }
    }
}
