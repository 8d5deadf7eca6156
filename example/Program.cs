using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part: starts the game on a new object and runs its frames.
/// </summary>
public static class Program
{
    const int FRAMES = 300;

    public static int Main(string[] args)
    {
        GameObject root = new GameObject("Game");
        root.AddComponent<Game>();

        for (int i = 0; i < FRAMES; i++)
        {
            Engine.Frame();
        }

        Console.WriteLine("Ran " + FRAMES + " frames.");
        Engine.Reset();
        return 0;
    }
}
