// Host program standing in for Unity's player: starts the game and reads commands from standard input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Player.Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "persistent"));
        // What the loading scene shows, each frame until the main scene is up.
        Text text = EngineHost.FindPath("Canvas/Loading/Text").GetComponent<Text>();
        Image bar = EngineHost.FindPath("Canvas/ProgressBar").GetComponent<Image>();
        for (int i = 0; i < 600 && Application.loadedLevelName != "Main scene"; i++)
        {
            Player.Frame();
            Console.WriteLine("Loading: \"" + text.text + "\" font=" + (text.font == null ? "null" : text.font.name) + " ProgressBar fillAmount=" + bar.fillAmount);
        }
        Player.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Player.Run(line);
        }
    }
}
