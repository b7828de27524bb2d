/*
 * Builds each scene's objects in code on the 1920 by 1080 screen the host sets. Canvases, images,
 * texts and buttons are placed at screen coordinates, components are added, and their serialized
 * fields are filled through Set from name and value pairs. Set hands back the component, so it can
 * be wired further. Loading makes the log overlay and the purchase manager, both marked to persist
 * across loads, plus a spinner and a debug panel whose buttons call the LoadingScene. MainMenu
 * makes the menu window with its buttons, language flags and score, plus the settings window and a
 * level map cloned from a hidden template. Objects that others refer to are built first and passed
 * in afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list's scenes, built in code the way Unity would load them. Awake runs in hierarchy
/// order after a builder returns, so the controllers come first.
/// </summary>
public static partial class Scenes
{
    public static void Loading()
    {
        Common();

        // The Log overlay, kept across loads.
        Transform log = Canvas("LogCanvas");
        // Log sits on the overlay's canvas object, the root that its text and buttons are placed
        // under.
        Set(Add<Log>(log.gameObject), "DebugText", Txt("LogText", log, 960, 760, 1800, 560, "", 24),
            "ClearButton", Btn("Clear", log, 1300, 420, 260, 90, null, "Clear"),
            "DisableLogButton", Btn("Disable", log, 1580, 420, 260, 90, null, "Disable"),
            "ResetLevelsButton", Btn("ResetLevels", log, 1800, 420, 260, 90, null, "Reset levels"),
            "EnableLog", Program.DebugMode, "levelreset", 2, "dontDestroyOnLoad", true);

        // Built in the first scene, so its store initialization starts before the menu can ask
        // about remove-ads.
        Set(Add<PurchaseManager>(new GameObject("PurchaseManager")), "dontDestroyOnLoad", true);

        Transform canvas = Canvas("Canvas");
        Image spinner = Img("Spinner", canvas, 960, 540, 160, 160);
        Set(Add<Loading>(spinner.gameObject), "UpdateTime", 0.5f, "Angle", 36f);
        Lc("LoadingText", canvas, 960, 400, 600, 80, "loading");
        RectTransform panel = Ui("DebugPanel", canvas, 960, 200, 1500, 200);
        Text debugText = Txt("DebugText", canvas, 960, 320, 1200, 80, "");
        // SdkType carries the --store choice into the loading scene.
        var scene = Set(Add<LoadingScene>(new GameObject("LoadingScene")), "EnabledDebug", Program.DebugMode, "DebugPanel", panel.gameObject,
            "DebugText", debugText, "SdkType", Program.Store);
        // The listeners are added once the scene object exists, binding each button to a method of
        // that one LoadingScene.
        Btn("InitSDK", panel, 500, 200, 420, 110, null, "Init SDK").onClick.AddListener(scene.InitSDK);
        Btn("InitAD", panel, 960, 200, 420, 110, null, "Init AD").onClick.AddListener(scene.InitAD);
        Btn("ToMainMenu", panel, 1420, 200, 420, 110, null, "To main menu").onClick.AddListener(scene.ToMainMenu);
    }

    public static void MainMenu()
    {
        Common();
        Background(false);

        Transform canvas = Canvas("Canvas");
        Add<CanvasControllerMainMenu>(canvas.gameObject);
        var windows = Add<WindowsController>(canvas.gameObject);

        // The menu window.
        RectTransform menuRect = Ui("MainMenu", canvas, 960, 540, 1920, 1080);
        // The menu slides away without being turned off, so its button lock always ends.
        var menu = Set(Window(Add<ButtonsInMainMenu>(menuRect.gameObject), null, 0f), "SetActiveEnable", false);
        Set(windows, "MainWindow", menu);
        // There are four buttons from top to bottom at y 760, 620, 480 and 340 (760 − i·140); each
        // label starts empty, and its key comes later from lcKeys in the same order.
        var buttons = new Button[4];
        var labels = new LC_text[4];
        string[] names = { "Play", "RemoveAds", "Settings", "Quit" };
        for (int i = 0; i < 4; i++)
        {
            buttons[i] = Btn(names[i], menuRect, 960, 760 - i * 140, 700, 120);
            labels[i] = Lc("Label", buttons[i].transform, 960, 760 - i * 140, 700, 120, "", false).GetComponent<LC_text>();
        }
        Text total = Txt("TotalScore", menuRect, 1600, 880, 400, 80, "0");
        Button language = Btn("Language", menuRect, 160, 120, 160, 120);
        // One flag sprite per language, each loaded from the art by name.
        Set(Add<LocalizedButton>(language.gameObject), "EnglishImage", Art<Sprite>("flag_English"), "JapaneseImage", Art<Sprite>("flag_Japanese"),
            "KoreanImage", Art<Sprite>("flag_Korean"), "ChineseSimplifiedImage", Art<Sprite>("flag_ChineseSimplified"),
            "GermanImage", Art<Sprite>("flag_German"), "FrenchImage", Art<Sprite>("flag_French"),
            "RussianImage", Art<Sprite>("flag_Russian"), "SpanishImage", Art<Sprite>("flag_Spanish"));

        // Both windows are built before the final Set because the menu takes them as the windows
        // its Play and Settings buttons show.
        LevelsUI levels = LevelsWindow(canvas, menu);
        Settings settings = SettingsWindow(canvas, menu);
        Set(menu, "ShowWindowWhenStartGamePressed", levels, "ShowWindowWhenSettingsPressed", settings, "buttons", buttons, "buttonsTexts", labels,
            "lcKeys", new[] { "play", "remove_ads", "settings", "quit" },
            "Achievements", Btn("Achievements", menuRect, 1640, 120, 160, 120), "LeaderBoard", Btn("Leaderboard", menuRect, 1800, 120, 160, 120),
            "TotalScore", total);
    }

    /// <summary>The level map: a LevelUI per level from a template, dragged by its container.</summary>
    static LevelsUI LevelsWindow(Transform canvas, Window menu)
    {
        RectTransform rect = Ui("LevelsWindow", canvas, 960, 540, 1920, 1080);
        // Kept active while hidden, as ButtonsInMainMenu activates it for its Init: Show starts the camera
        // slide on the window itself.
        var levels = Set(Window(Add<LevelsUI>(rect.gameObject), menu, 1080f), "SetActiveEnable", false);
        Image area = Img("LevelsDragArea", rect, 960, 540, 1920, 1080);
        // The drag area spans the whole window and is the parent of the levels container.
        Set(Add<CanvasLevelsContainer>(area.gameObject), "LevelsUI", levels, "ScrollMultiplier", 0.01f, "ScrollDamp", 1f);
        RectTransform container = Ui("LevelsContainer", area.transform, 960, 540, 1920, 600);
        Back(levels);
        Lc("Title", rect, 960, 980, 800, 100, "levels");
        Scrollbar scroll = Add<Scrollbar>(Img("Scrollbar", rect, 960, 80, 1600, 40).gameObject);

        // The template, as a prefab would be: not itself on the map.
        Image template = Img("LevelTemplate", rect, 0, 0, 220, 220);
        // The button, number, lock text, three stars and position marker are children of the
        // template, so every clone carries its own copies.
        Button button = Add<Button>(template.gameObject);
        Text number = Txt("LevelNumber", template.transform, 0, 20, 200, 100, "0", 72);
        Text lockText = Txt("Lock", template.transform, 0, -20, 200, 60, "locked", 30);
        var stars = new GameObject[3];
        for (int s = 0; s < 3; s++)
        {
            stars[s] = Txt("Star", template.transform, -60 + s * 60, -80, 50, 50, "*").gameObject;
        }
        GameObject marker = Go("GlobalPosition", template.transform, 0, 0);
        LevelUI prefab = Set(Add<LevelUI>(template.gameObject), "LevelNumber", number, "LockImage", lockText.gameObject, "Stars", stars,
            "LevelButton", button, "globalPosition", marker);
        // It is switched off only after LevelUI is set up, so the template itself never shows;
        // clones of an inactive object start inactive, which is why each copy is switched on
        // below.
        template.gameObject.SetActive(false);

        // What the editor's UpdateLevels leaves: one entry per level scene (build indexes 1 and 2).
        var list = new List<LevelUI>();
        // i runs over build indexes 1 and 2, the Level_1 and Level_2 scenes as Program registers
        // them.
        for (int i = 1; i <= 2; i++)
        {
            // Instantiate copies the template and its children under the container, and the
            // clone's references point at its own children, so GlobalPosition below is the clone's
            // marker.
            LevelUI level = Object.Instantiate(prefab, container);
            // Level 1 sits at screen x 360 and level 2 at 660, both at y 540; their markers sit at
            // world x 0 and 4 with y 15, the same 15 given as LevelsContainerHeight.
            level.transform.position = new Vector3(360 + (i - 1) * 300, 540, 0);
            level.GlobalPosition.transform.position = new Vector3((i - 1) * 4f, 15f, 0f);
            level.gameObject.SetActive(true);
            list.Add(level);
        }
        // levelsList hands LevelsUI the two clones in level order.
        Set(levels, "LevelsContainer", container, "levelPrefab", prefab, "levelsList", list, "LevelsContainerHeight", 15f,
            "HorizontalScroll", scroll, "gameSettings", B.GameSettings);
        return levels;
    }
}
