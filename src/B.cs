/*
 * Before the first scene loads, loads the GameSettings asset from Resources and exposes it, with
 * its texts, sounds and colors, as static shortcuts.
 */
using UnityEngine;

public class B
{
    public static GameSettings GameSettings { get; private set; }

    public static AllGameTexts Texts { get { return GameSettings.Texts; } }
    public static SoundSettings Sounds { get { return GameSettings.Sounds; } }
    public static ColorSettings Colors { get { return GameSettings.Colors; } }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Init()
    {
        // Returns early so a repeated call keeps the asset that is already loaded.
        if (GameSettings != null)
        {
            return;
        }

        GameSettings = Resources.Load("GameSettings") as GameSettings;
        GameSettings.Init();
    }
}
