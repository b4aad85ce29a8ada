using System;
using UnityEngine;

/// <summary>
/// Builds the named scene's objects when SceneManager asks for it.
/// </summary>
public static class Scenes
{
    public static void Build(string scene)
    {
        switch (scene)
        {
            case ObjectTag.LOADING:
                LoadingScene.Build();
                break;
            case ObjectTag.HOME:
                HomeScene.Build();
                break;
            case ObjectTag.WORLD:
                WorldScene.Build();
                break;
            case ObjectTag.LEVEL:
                LevelScene.Build();
                break;
            case ObjectTag.PLAY:
                PlayScene.Build();
                break;
            default:
                throw new ArgumentException("no scene " + scene);
        }
    }

    /// <summary>Drops every object, then loads the first scene and runs its first frame.</summary>
    public static void StartGame()
    {
        EngineHost.Reset();
        EngineHost.SceneBuilder = Build;
        EngineHost.LoadScene(ObjectTag.LOADING);
        EngineHost.Frame();
    }
}
