// Starts the game as the player does, in a persistent folder of its own, and drives it with the player's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds one inside a using block. Construction and Dispose both reset the shared
/// EngineHost and the GlobalVariables statics, so only one can be live at a time, and the assembly
/// turns off test parallelization.
/// </summary>
public class Game : IDisposable
{
    public readonly string dir;

    // The game's statics as a new process has them, taken before any game code runs.
    static readonly Dictionary<FieldInfo, object> start = typeof(GlobalVariables).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => f.GetValue(null));

    public Game(string persistentDir = null)
    {
        EngineHost.Reset();
        // Puts every public static of GlobalVariables back to its captured value, so no state
        // carries over from an earlier test.
        foreach (FieldInfo f in start.Keys)
        {
            f.SetValue(null, start[f]);
        }
        FB.LogOut();
        Input.TurnOnUserInteraction();
        // Without a given folder, a new temp folder named with a GUID keeps each run's saved files
        // apart.
        dir = persistentDir ?? Path.Combine(Path.GetTempPath(), "dress-" + Guid.NewGuid().ToString("N"));
        Player.Start(dir);
        // Steps at most 600 frames waiting for the main scene and does not fail if it never loads.
        // One more frame then runs after the switch.
        for (int i = 0; i < 600 && Application.loadedLevelName != "Main scene"; i++)
        {
            Player.Frame();
        }
        Player.Frame();
    }

    public string Run(params string[] commands)
    {
        string output = "";
        foreach (string c in commands)
        {
            output += Player.Run(c);
        }
        return output;
    }

    public void Frames(int n = 1)
    {
        Run("frames " + n);
    }

    public static GameObject Find(string path)
    {
        return EngineHost.FindPath(path);
    }

    public static T Get<T>(string path) where T : Component
    {
        return EngineHost.FindPath(path).GetComponent<T>();
    }

    public static string MenuName
    {
        get { return Get<MenuMenager>("ScriptsHolder").CurrentMenu.name; }
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
    }
}
