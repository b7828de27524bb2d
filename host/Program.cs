/*
 * Runs the game from the command line. Options set the screen size, data path, language, network
 * reachability, accelerometer, ad fill and random seed. Ten layer names and five scenes are then
 * registered, and the engine starts, optionally in a named scene. After that, each line of
 * standard input is one command: it waits frames, drives the pointer, presses a key, tilts the
 * device or shows the pointer. DebugMode and Store are static so the scene builders can read them
 * once parsing is done.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host: sets the engine stand-in's settings, registers the layers and the build list, then
/// reads commands from standard input, one a line, until the input ends, `quit`, or the game quits.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by --debug; Scenes.Loading hands it to the log overlay as EnableLog and to the loading
    /// scene as EnabledDebug.
    /// </summary>
    public static bool DebugMode;
    /// <summary>
    /// Google unless --store is followed by exactly "amazon"; any other value also gives Google.
    /// </summary>
    public static SdkTypes Store = SdkTypes.Google;

    public static int Main(string[] args)
    {
        string data = "data", lang = "English", scene = null;
        int seed = Environment.TickCount;
        bool accelerometer = false, offline = false, noFill = false;
        for (int i = 0; i < args.Length; i++)
        {
            // An option that takes a value reads it from here and skips past it with i++; after
            // the last argument this is null.
            string next = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--data": data = next; i++; break;
                case "--lang": lang = next; i++; break;
                case "--store": Store = next == "amazon" ? SdkTypes.Amazon : SdkTypes.Google; i++; break;
                case "--debug": DebugMode = true; break;
                case "--accelerometer": accelerometer = true; break;
                case "--offline": offline = true; break;
                case "--no-fill": noFill = true; break;
                case "--seed": seed = int.Parse(next, CultureInfo.InvariantCulture); i++; break;
                case "--scene": scene = next; i++; break;
                default:
                    Console.Error.WriteLine("unknown option: " + args[i]);
                    // Exit code 2 for an unrecognised option, returned before any setup has been
                    // done.
                    return 2;
            }
        }

        Directory.CreateDirectory(data);
        Screen.width = 1920;
        Screen.height = 1080;
        Application.persistentDataPath = Path.GetFullPath(data);
        // The match ignores case, so "japanese" works; a name that is not a SystemLanguage falls
        // back to English.
        Application.systemLanguage = Enum.TryParse(lang, true, out SystemLanguage l) ? l : SystemLanguage.English;
        Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        SystemInfo.supportsAccelerometer = accelerometer;
        AppodealAds.Unity.Api.Appodeal.StandInNoFill = noFill;
        Engine.Seed(seed);

        string[] layers = { "Player", "NeedTouched", "HiddenPlatform", "DontTouch", "SpriteMask", "Laser", "StartPlatform", "FinishPlatform", "Portal", "ModifyGravity" };
        for (int i = 0; i < layers.Length; i++)
        {
            // The names land on layers 8 to 17: Player is 8 and ModifyGravity is 17.
            Engine.SetLayer(8 + i, layers[i]);
        }

        // Registration order gives the build indexes: Loading 0, Level_1 1, Level_2 2, Main 3,
        // Level_Tutorial 4; the level map relies on levels sitting at 1 and 2.
        Engine.AddScene("Loading", Scenes.Loading);
        Engine.AddScene("Level_1", Scenes.Level1);
        Engine.AddScene("Level_2", Scenes.Level2);
        Engine.AddScene("Main", Scenes.MainMenu);
        Engine.AddScene("Level_Tutorial", Scenes.Tutorial);
        Engine.Start(typeof(B).Assembly, scene);

        string line;
        // QuitRequested is checked before each read, so a quit raised during a wait ends the loop
        // without consuming further input.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most two whitespace-separated parts: "click Play Button"
            // gives "click" and "Play Button", so a click target may contain spaces.
            string[] w = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#"))
            {
                continue;
            }
            string rest = w.Length > 1 ? w[1].Trim() : "";
            switch (w[0].ToLowerInvariant())
            {
                case "quit": return 0;
                case "wait":
                    // Seconds become frames at 60 per second: "wait 0.5" runs 30 frames, while a
                    // missing, unreadable or negative value runs none.
                    for (int f = (int)Math.Round(Num(rest) * 60); f > 0 && !Engine.QuitRequested; f--)
                    {
                        Engine.Frame();
                    }
                    break;
                case "click": Pointer.Click(rest); break;
                case "down": Pointer.Down(Point(rest)); break;
                case "drag": Pointer.Drag(Point(rest)); break;
                case "up": Pointer.Up(Point(rest)); break;
                case "key":
                    if (rest.ToLowerInvariant() == "escape") Input.PressKey(KeyCode.Escape);
                    else Console.WriteLine("unknown key: " + rest);
                    break;
                // Only x comes from the command; z is fixed at -1.
                case "tilt": Input.acceleration = new Vector3(Num(rest), 0f, -1f); break;
                case "show": Pointer.Show(); break;
                default: Console.WriteLine("unknown command: " + line.Trim()); break;
            }
        }
        return 0;
    }

    static float Num(string s)
    {
        // Empty or unreadable text gives 0 instead of an error.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;
    }

    static Vector2 Point(string s)
    {
        string[] p = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Missing coordinates become 0: "down 300" gives (300, 0).
        return new Vector2(Num(p.Length > 0 ? p[0] : ""), Num(p.Length > 1 ? p[1] : ""));
    }
}
