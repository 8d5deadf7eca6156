using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part: starts the game on a new object, runs its frames and leaves the app. A
/// JSON file given on the command line is handed to the live events as the game's server would.
/// </summary>
public static class Program
{
    const int FRAMES = 300;

    public static int Main(string[] args)
    {
        GameObject root = new GameObject("Game");
        root.AddComponent<Game>();

        if (args.Length > 0)
        {
            Game.LiveEvents.ServerUpdate(File.ReadAllText(args[0]));
        }
        Console.WriteLine("Session " + Game.Stats.GetStatPersistent(STAT.SESSIONS) + ", event active: " + Game.LiveEvents.IsCurrentEventActive());

        for (int i = 0; i < FRAMES; i++)
        {
            Engine.Frame();
        }

        Engine.Quit();
        Console.WriteLine("Ran " + FRAMES + " frames.");
        Engine.Reset();
        return 0;
    }
}
