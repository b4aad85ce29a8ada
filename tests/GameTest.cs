using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game from its first scene as the start does, on fresh PlayerPrefs, and runs it into
/// the home screen; prints of the stand-ins are kept in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(Log);
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "jewel-tests-prefs.json");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Backend.Reset();
        Scenes.StartGame();
        EngineHost.Run(3.5f);
    }

    /// <summary>Starts again from the first scene on the same PlayerPrefs, as a new run of the game.</summary>
    protected void Restart()
    {
        Scenes.StartGame();
        EngineHost.Run(3.5f);
    }

    protected static void Click(string name)
    {
        Assert.True(Commands.Click(name), "nothing to click named " + name);
    }

    protected static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    protected static T Find<T>() where T : Component
    {
        foreach (GameObject root in EngineHost.Roots)
        {
            T found = root.GetComponentInChildren<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Console.SetOut(console);
    }
}
