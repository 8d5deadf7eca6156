using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh scene and a save in a temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string m_folder = Directory.CreateTempSubdirectory("game-test").FullName;

    protected GameTest()
    {
        Engine.Reset();
        Application.isPlaying = true;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        PlayerPrefs.FilePath = Path.Combine(m_folder, "prefs.json");
    }

    protected void StartGame()
    {
        new GameObject("Game").AddComponent<Game>();
    }

    /// <summary>Creates an inactive object, so the fields can be set before Awake, as a prefab would.</summary>
    protected static T Create<T>(string name, params (string field, object value)[] fields) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            Engine.SetSerialized(component, field, value);
        }
        return component;
    }

    protected static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(m_folder, true);
    }
}
