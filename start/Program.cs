using System;
using UnityEngine;

/// <summary>
/// Does the host engine's part: starts the game from its first scene, runs it into the home
/// screen, then runs the commands typed on standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.StartGame();
        EngineHost.Run(3.5f);
        Console.WriteLine("ready: click NAME | tap X Y | key escape | wait SECONDS | show | quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line))
            {
                break;
            }
        }
    }
}
