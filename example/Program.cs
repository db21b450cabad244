using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the game from the Menu (or the scene named as its argument), one typed command
/// a line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("-- scene " + scene.name);
        Game.Start(args.Length > 0 ? args[0] : "Menu");

        bool played = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            played |= Game.Run(line);
        }

        // With no input it plays one step and shows the screen.
        if (!played)
        {
            Engine.Step();
            Console.Write(Engine.Screen());
        }
    }
}
