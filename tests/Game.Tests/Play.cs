using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's statics and the engine's world are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the start's own scenes with its own commands, as `dotnet run --project example` does, and
/// reads back what a player would see.
/// </summary>
public static class Play
{
    private static StringWriter output;

    // Begins as a fresh run of the start would, in the named scene.
    public static void Start(string scene, params string[] commands)
    {
        ThirdPersonController.Inventory = 0;
        TutorialScript.tutorialfullcomplete = false;
        output = new StringWriter();
        Console.SetOut(output);
        Game.Start(scene);
        Run(commands);
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            Game.Run(c);
        }
    }

    // Everything printed since the start, or since the last call to Printed.
    public static string Printed()
    {
        string s = output.ToString();
        output.GetStringBuilder().Clear();
        return s;
    }

    public static int Count(string text, string line) => text.Split('\n').Count(l => l.TrimEnd() == line);

    // The screen's line for an active object, or null when it is not shown.
    public static string Shown(string name) =>
        Engine.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(name + " ("));

    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public static Vector3 At(string name) => GameObject.Find(name).transform.position;

    public static string Text(string name) => Get<TMPro.TMP_Text>(name).text;

    public static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    // Holds D until the Player passes x.
    public static void WalkTo(float x)
    {
        Run("hold D");
        for (int i = 0; i < 600 && At("Player").x < x; i++)
        {
            Run("wait 0.0167");
        }
        Run("release D");
    }
}
