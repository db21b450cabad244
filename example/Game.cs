/*
 * Turns typed command lines into engine calls. Start registers the scene builders from the other
 * part of this class, then lets Engine.Begin reset the world and load the named scene. Run splits
 * a line into words and acts on the first one. slide and move name an object by the words before
 * their trailing numbers, found through Find, and read those numbers with Number.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the scenes from typed commands: keys, waiting, button calls, sliders, moves and the screen.
/// </summary>
public static partial class Game
{
    private static bool registered;

    public static void Start(string scene)
    {
        // Engine.Begin empties the world but not the scene list, so this guard keeps a second
        // Start from adding every scene again.
        if (!registered)
        {
            registered = true;
            Engine.AddScene("Menu", Menu);
            Engine.AddScene("LoadingScreen", LoadingScreen);
            Engine.AddScene("Tutorial", () => Stage(false));
            Engine.AddScene("Level", () => Stage(true));
            Engine.AddScene("Savepoint", () => Stage(true, true));
        }
        Engine.Begin(scene);
    }

    // Runs one command; false for a blank line or a comment.
    public static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return false;
        }
        switch (w[0])
        {
            case "hold":
            case "release":
            case "press":
                if (w.Length < 2 || !Enum.TryParse(w[1], out KeyCode key))
                {
                    Console.WriteLine("unknown key: " + line);
                }
                else if (w[0] == "release")
                {
                    Engine.Release(key);
                }
                else
                {
                    Engine.Hold(key);
                    // press holds the key for exactly one Step, so that frame sees it both held
                    // and newly down, and then releases it.
                    if (w[0] == "press")
                    {
                        Engine.Step();
                        Engine.Release(key);
                    }
                }
                break;
            case "wait":
                // Seconds become frames at 60 a second, rounded: "wait 0.5" gives 30 Steps, and a
                // missing, unreadable or negative number gives none.
                for (int i = (int)Math.Round(Number(w, 1) * 60); i > 0; i--)
                {
                    Engine.Step();
                }
                break;
            case "call":
                // The object's name may hold spaces: the shortest run of words that names one.
                for (int i = 2; i < w.Length; i++)
                {
                    // Names are tried from shortest to longest: for "call Main Camera X", "Main"
                    // is tried first, then "Main Camera". The word after the match is the method,
                    // and any later words are joined into one string argument, or null if there
                    // are none.
                    GameObject target = GameObject.Find(string.Join(" ", w[1..i]));
                    if (target != null)
                    {
                        target.SendMessage(w[i], i + 1 < w.Length ? string.Join(" ", w[(i + 1)..]) : null);
                        return true;
                    }
                }
                Console.WriteLine("no such object: " + line);
                break;
            case "slide":
                Find(w, 1)?.GetComponent<Slider>().value = Number(w, w.Length - 1);
                break;
            case "move":
                Find(w, 3)?.transform.position = new Vector3(Number(w, w.Length - 3), Number(w, w.Length - 2), Number(w, w.Length - 1));
                break;
            case "show":
                Console.Write(Engine.Screen());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    // The object named by the words between the command and its last numbers.
    private static GameObject Find(string[] w, int numbers)
    {
        // At least one name word must stand between the command and its numbers: "move Player 1 0"
        // has four words, not more than 3 + 1, so nothing is found.
        GameObject found = w.Length > numbers + 1 ? GameObject.Find(string.Join(" ", w[1..^numbers])) : null;
        if (found == null)
        {
            Console.WriteLine("no such object: " + string.Join(" ", w));
        }
        return found;
    }

    /// <summary>
    /// Reads with the invariant culture, so the decimal mark is a dot; an index past the end or an
    /// unreadable word gives 0.
    /// </summary>
    private static float Number(string[] w, int i) =>
        i < w.Length && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
}
