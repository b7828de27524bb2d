/*
 * Checks single game rules by building components directly in the test process, without the host.
 * Each test gets its own data folder as the persistent data path, a time scale of 1, and a call to
 * B's Init. Components are made on tracked game objects with their private fields set by
 * reflection, and Frames advances the engine a given number of frames. Dispose destroys the
 * tracked objects; resets the language, save, accelerometer, tilt and network settings; and
 * deletes the folder. Only then does it fail the test if the game logged any exception during it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// DisableParallelization keeps this collection's tests from running at the same time as other
/// collections, because they change process-wide state such as Console.Out, the data path and the
/// game's statics.
/// </summary>
[CollectionDefinition("in-process", DisableParallelization = true)]
public class InProcessCollection
{
}

// The rules the jobs rest on. Each test has its own data folder, undoes what it changed and fails
// on an exception logged by the game.
[Collection("in-process")]
public class RuleTests : IDisposable
{
    /// <summary>
    /// Finds fields and methods whatever their access, on instances or types.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Every object a test creates, so Dispose can destroy them all.
    /// </summary>
    readonly List<GameObject> made = new List<GameObject>();
    /// <summary>
    /// Messages of exceptions the game logged during the test; Dispose requires this list to be
    /// empty.
    /// </summary>
    readonly List<string> exceptions = new List<string>();
    /// <summary>
    /// Captured before the constructor changes the path, so Dispose can restore it.
    /// </summary>
    readonly string oldDataPath = Application.persistentDataPath;
    string dir;

    public RuleTests()
    {
        FreshData();
        // Each test starts at normal speed whatever the previous one left.
        Time.timeScale = 1f;
        typeof(B).GetMethod("Init", All).Invoke(null, null);
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        foreach (GameObject go in made)
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
        ToEnglish();
        // Not loaded: the next start reads its saved or system language, as a new process does.
        Cached.SetValue(null, SystemLanguage.Afrikaans);
        PlayerProfiler.Save = null;
        SystemInfo.supportsAccelerometer = false;
        Input.acceleration = Vector3.zero;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.persistentDataPath = oldDataPath;
        // The exception check comes after all the cleanup, so a failure still leaves the next test
        // a clean start.
        Directory.Delete(dir, true);
        Assert.Empty(exceptions);
    }

    /// <summary>
    /// The static currentLanguage field. Dispose and the language test set it to Afrikaans so that
    /// the next read takes the saved or system language.
    /// </summary>
    static FieldInfo Cached => typeof(LocalizationController).GetField("currentLanguage", All);

    static void ToEnglish()
    {
        // Eight presses go once round the eight languages, so the loop ends even if English is
        // never reached.
        for (int i = 0; i < 8 && LocalizationController.CurrentLanguage != SystemLanguage.English; i++)
        {
            LocalizationController.SetNextLanguage();
        }
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            exceptions.Add(condition);
        }
    }

    /// <summary>
    /// Deletes the previous folder, if any, and points the data path at a new empty one. Tests call
    /// it midway to start over with no save.dat and no stored keys.
    /// </summary>
    void FreshData()
    {
        if (dir != null)
        {
            Directory.Delete(dir, true);
        }
        dir = Directory.CreateTempSubdirectory("rules").FullName;
        Application.persistentDataPath = dir;
    }

    static void Set(object target, string name, object value)
    {
        // Tries a field with that name, then the backing field an auto-property of that name would
        // have. If neither exists, the ?? yields null and SetValue throws NullReferenceException.
        Type type = target.GetType();
        (type.GetField(name, All) ?? type.GetField("<" + name + ">k__BackingField", All)).SetValue(target, value);
    }

    GameObject Track(GameObject go)
    {
        made.Add(go);
        return go;
    }

    T Part<T>(bool rect = false) where T : Component
    {
        // With rect set, the object gets a RectTransform, for UI parts that need one.
        var go = Track(rect ? new GameObject(typeof(T).Name, typeof(RectTransform)) : new GameObject(typeof(T).Name));
        return go.AddComponent<T>();
    }

    // A component with its serialized fields (name, value pairs) set before its Awake.
    T Make<T>(params object[] fields) where T : Component
    {
        var go = Track(new GameObject(typeof(T).Name));
        go.SetActive(false);
        T c = go.AddComponent<T>();
        // Arguments come in pairs, a name at even positions and its value after it. An odd count
        // throws IndexOutOfRangeException on the last name.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(c, (string)fields[i], fields[i + 1]);
        }
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Steps the engine one frame at a time. In the score test, 60 frames are one second of game
    /// time.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Destroys the live instance of the singleton type, if there is one, so the component made
    /// next is not a second copy.
    /// </summary>
    static void Unclaim<T>() where T : Singleton<T>
    {
        if (Singleton<T>.Instance != null)
        {
            UnityEngine.Object.DestroyImmediate(Singleton<T>.Instance.gameObject);
        }
    }

    CanvasController Canvas(int maxScore, int scoreMultiplier, float minTime)
    {
        // LevelScore here is maxScore minus (timer minus minTime) times scoreMultiplier. The jump
        // and platform texts are empty parts, and there are no revive objects.
        Unclaim<CanvasController>();
        return Make<CanvasController>("maxScore", maxScore, "scoreMultiplier", scoreMultiplier, "minTime", minTime,
            "jumpsCountText", Part<Text>(), "platformsCountText", Part<Text>(), "reanimateObjects", new GameObject[0]);
    }

    /// <summary>
    /// Level indexes start at 1. For example, SaveOf((true, 900, 1)) is level 1, unlocked, with
    /// score 900 and one star.
    /// </summary>
    static PlayerProfiler.SaveClass SaveOf(params (bool unlocked, int score, int stars)[] levels)
    {
        var save = new PlayerProfiler.SaveClass();
        for (int i = 0; i < levels.Length; i++)
        {
            save.levels.Add(new PlayerProfiler.SaveClass.SaveLevel
            {
                index = i + 1, isUnlocked = levels[i].unlocked, score = levels[i].score, starCount = levels[i].stars
            });
        }
        return save;
    }

    /// <summary>
    /// An unlocked level with 900 points and 1 star, followed by an empty locked one, reads "900/1u
    /// 0/0".
    /// </summary>
    static string Describe(PlayerProfiler.SaveClass save)
    {
        return string.Join(" ", save.levels.Select(l => l.score + "/" + l.starCount + (l.isUnlocked ? "u" : "")));
    }

    /// <summary>
    /// Null when save.dat is absent, which shows the game wrote nothing.
    /// </summary>
    PlayerProfiler.SaveClass SaveDat()
    {
        string path = Path.Combine(dir, "save.dat");
        if (!File.Exists(path))
        {
            return null;
        }
        using (var file = File.OpenRead(path))
        {
            return (PlayerProfiler.SaveClass)new BinaryFormatter().Deserialize(file);
        }
    }

    [Fact]
    public void CloudCopyWinsOnlyWithMoreUnlockedOrMoreScoreAndMergesTheLargerOfEach()
    {
        // More unlocked levels, lower total: merged level by level, and save.dat rewritten.
        PlayerProfiler.Save = SaveOf((true, 900, 1), (true, 0, 0), (false, 0, 0));
        var cloud = SaveOf((true, 200, 3), (true, 100, 1), (true, 0, 0));
        cloud.adDisabled = true;
        PlayerProfiler.CloudSave = cloud;
        // The cloud has 3 unlocked levels to the local 2, so it wins despite totals of 300 against
        // 900. Each field takes the larger value: level 1 keeps 900 and gains 3 stars, level 3
        // becomes unlocked, and adDisabled comes across.
        Assert.Equal("900/3u 100/1u 0/0u", Describe(PlayerProfiler.Save));
        Assert.True(PlayerProfiler.Save.adDisabled);
        // Taking the cloud copy also rewrites save.dat with the merged result.
        Assert.Equal("900/3u 100/1u 0/0u", Describe(SaveDat()));

        // Same unlocked count, higher total; the cloud's extra level is kept.
        FreshData();
        PlayerProfiler.Save = SaveOf((true, 500, 2), (true, 0, 0), (false, 0, 0));
        PlayerProfiler.CloudSave = SaveOf((true, 100, 3), (true, 700, 1), (false, 0, 0), (false, 0, 0));
        // Both have 2 unlocked levels, but the cloud totals 800 against 500. The levels merge to
        // 500/3 and 700/1, and the cloud's fourth level is added.
        Assert.Equal("500/3u 700/1u 0/0 0/0", Describe(PlayerProfiler.Save));

        // Not more unlocked and not a higher total (equal), or only one unlocked level: ignored.
        var poorer = new[]
        {
            (SaveOf((true, 500, 2), (true, 300, 1), (false, 0, 0)), SaveOf((true, 400, 3), (true, 400, 3), (false, 0, 0))),
            (SaveOf((true, 100, 1), (true, 0, 0), (false, 0, 0)), SaveOf((true, 9000, 3), (false, 0, 0), (false, 0, 0))),
        };
        // The first pair ties at 2 unlocked levels and 800 points each. The second pair's cloud
        // has 9000 points against 100 but only one unlocked level.
        foreach (var (local, poor) in poorer)
        {
            FreshData();
            string before = Describe(local);
            PlayerProfiler.Save = local;
            PlayerProfiler.CloudSave = poor;
            // The same local object stays in place, and a null SaveDat shows nothing was written.
            Assert.Same(local, PlayerProfiler.Save);
            Assert.Equal(before, Describe(PlayerProfiler.Save));
            Assert.Null(SaveDat());
        }
    }

    [Fact]
    public void EndOfLevelAwardsAStarPerGoalAndAClampedScore()
    {
        int min = B.GameSettings.MinScore;
        int max = B.GameSettings.MaxScore;
        // Level 3 is stored locked with a score one above MaxScore and 2 stars; finishing it later
        // trips the cheater check.
        PlayerProfiler.Save = SaveOf((true, 0, 0), (false, 0, 0), (false, max + 1, 2));
        // LevelScore = max - LevelTimer.
        CanvasController canvas = Canvas(max, 1, 0);

        (Animator platforms, Animator jumps, Text score, Text oldScore, GameObject record) Finish(
            int level, float timer, int platformsDone, int jumpsUsed)
        {
            // All three stars start lit, so each star not earned can be seen turning off.
            var stars = new Animator[3];
            for (int i = 0; i < 3; i++)
            {
                stars[i] = Part<Image>().gameObject.AddComponent<Animator>();
                stars[i].SetBool("IsEnabled", true);
            }
            Text score = Part<Text>(), oldScore = Part<Text>();
            var record = Track(new GameObject("record"));
            record.SetActive(false);
            Set(canvas, "LevelTimer", timer);
            // Init's 2 and 5 are the level's platform count and jump limit, against which
            // platformsDone and jumpsUsed are judged.
            Make<EndLevelUI>("levelValue", Part<Text>(), "platformsCountValue", Part<Text>(), "jumpsAttemptsValue", Part<Text>(),
                "StarLevelCompleted", stars[0].GetComponent<Image>(), "StarPlatforms", stars[1].GetComponent<Image>(),
                "StarJumpsAttempts", stars[2].GetComponent<Image>(), "ScoreValue", score, "OldScoreValue", oldScore,
                "NewRecordImage", record).Init(level, platformsDone, 2, jumpsUsed, 5, null);
            // 100 frames run the results screen before its texts and stars are read.
            Frames(100);
            return (stars[1], stars[2], score, oldScore, record);
        }

        // Three stars: max/2 * 3 is clamped to max; a new record; the next level unlocks and is saved.
        // The top score and three stars on level 1 in one jump unlock their achievements.
        TextWriter console = Console.Out;
        // Console output is captured only around the first finish, where the achievements are
        // reported.
        var printed = new StringWriter();
        Console.SetOut(printed);
        // LevelScore is max - max/2 = max/2. Three stars give 1.5 × max, clamped to max, and the
        // old score of 0 makes it a record.
        var a = Finish(1, max / 2f, 2, 1);
        Console.SetOut(console);
        Assert.Contains("achievement unlocked: " + GPGS.achievement_maximum_score_for_one_level + "\n", printed.ToString());
        Assert.Contains("achievement unlocked: " + GPGS.achievement_1_level_on_3_star_for_1_jump + "\n", printed.ToString());
        Assert.True(a.platforms.GetBool("IsEnabled") && a.jumps.GetBool("IsEnabled"));
        Assert.Equal(max.ToString(), a.score.text);
        Assert.True(a.record.activeSelf);
        // Level 2 unlocks with no score; level 3 is untouched and still locked.
        Assert.Equal(max + "/3u 0/0u " + (max + 1) + "/2", Describe(PlayerProfiler.Save));
        Assert.Equal(Describe(PlayerProfiler.Save), Describe(SaveDat()));

        // Platforms missed, jumps exactly at the limit: two stars, max/4 * 2.
        var b = Finish(2, max - max / 4f, 1, 5);
        Assert.False(b.platforms.GetBool("IsEnabled"));
        Assert.True(b.jumps.GetBool("IsEnabled"));
        Assert.Equal((max / 2).ToString(), b.score.text);
        // Level 3 becomes unlocked and keeps its stored max + 1 and 2 stars.
        string saved = max + "/3u " + max / 2 + "/2u " + (max + 1) + "/2u";
        Assert.Equal(saved, Describe(PlayerProfiler.Save));
        Assert.False(PlayerProfiler.IsCheater);

        // Jumps over the limit and the time run out: two stars on MinScore; the saved score above
        // MaxScore marks a cheater and is kept with its stars.
        var c = Finish(3, max + 50, 2, 6);
        Assert.True(c.platforms.GetBool("IsEnabled"));
        Assert.False(c.jumps.GetBool("IsEnabled"));
        Assert.Equal((2 * min).ToString(), c.score.text);
        Assert.Equal((max + 1).ToString(), c.oldScore.text);
        Assert.False(c.record.activeSelf);
        // The stored max + 1 is shown as the old score and is not beaten. Because it exceeds
        // MaxScore the player is flagged, and the save stays as it was.
        Assert.True(PlayerProfiler.IsCheater);
        Assert.Equal(saved, Describe(PlayerProfiler.Save));
    }

    [Fact]
    public void LevelScoreFallsWithTimePastTheMinimumAndStopsAtZero()
    {
        // From 1000, the score falls 4 per second after 10 s: 1000 - (timer - 10) × 4.
        CanvasController canvas = Canvas(1000, 4, 10);
        Frames(60);
        // 60 frames give a timer of 1 s, so 1000 - (1 - 10) × 4 = 1036. Before minTime the score
        // is above maxScore.
        Assert.Equal(1036.0, canvas.LevelScore, 1);
        // 35 s gives 1000 - 25 × 4 = 900. 300 s would give 1000 - 290 × 4 = -160, which stops at
        // 0.
        foreach (var (timer, score) in new[] { (10f, 1000f), (35f, 900f), (300f, 0f) })
        {
            Set(canvas, "LevelTimer", timer);
            Assert.Equal(score, canvas.LevelScore);
        }
    }

    [Fact]
    public void LanguageButtonCyclesTheEightLanguagesSavesAndRetranslates()
    {
        var steps = new[]
        {
            (SystemLanguage.Japanese, "プレイ"), (SystemLanguage.Korean, "플레이"), (SystemLanguage.ChineseSimplified, "开始游戏"),
            (SystemLanguage.German, "Spielen"), (SystemLanguage.French, "Jouer"), (SystemLanguage.Russian, "Играть"),
            (SystemLanguage.Spanish, "Jugar"), (SystemLanguage.English, "Play"),
        };
        // Starting from English, the eight presses below go exactly once round.
        ToEnglish();
        Text text = Part<Text>();
        var label = text.gameObject.AddComponent<LC_text>();
        // The label is bound to the key "play" and is retranslated on every language change.
        label.Init("play");
        Assert.Equal("Play", text.text);
        foreach (var (language, play) in steps)
        {
            LocalizationController.SetNextLanguage();
            Assert.Equal(language, LocalizationController.CurrentLanguage);
            Assert.Equal(play, text.text);
            // Each language brings its own font, named Font_ plus the language.
            Assert.Equal("Font_" + language, text.font.name);
            Assert.Equal(language.ToString(), PlayerPrefs.GetString("Language"));
            // A restart reads the saved choice back.
            Cached.SetValue(null, SystemLanguage.Afrikaans);
            Assert.Equal(language, LocalizationController.CurrentLanguage);
        }
    }

    [Fact]
    public void ControlSettingIsSavedAndDecidesTheAccelerometer()
    {
        // A new data folder starts on full tilt.
        Assert.Equal(AcelSupport.FullAcel, PlayerProfiler.ControlSetting);
        Unclaim<InputController>();
        // The controller gets a Player-tagged object whose body is kinematic, so it stays still
        // while frames run.
        var player = Track(new GameObject("Player"));
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>().isKinematic = true;
        Slider angleSlider = Part<Slider>();
        SystemInfo.supportsAccelerometer = true;
        var input = Make<InputController>("sliderAngle", angleSlider, "trajectoryArrow", Part<Image>(true),
            "trajectoryPower", Part<Image>(true), "offsetAngle", 0.25f, "angleMultiplier", 100f);
        Assert.True(input.AccelerometrEnabled);
        // With the accelerometer in use, the angle slider is hidden.
        Assert.False(angleSlider.gameObject.activeSelf);

        // Tilt sets the angle: (offsetAngle - tilt) * angleMultiplier.
        Input.acceleration = new Vector3(-0.5f, 0f, 0f);
        Frames(120);
        // (0.25 - (-0.5)) × 100 = 75 degrees, read after 120 frames.
        Assert.Equal(75.0, input.AngleValue, 2);

        // Full tilt is stored as 0, half as 1 and off as 2; only off turns the accelerometer off.
        foreach (var (setting, id, enabled) in new[] { (AcelSupport.HalfAcel, 1, true), (AcelSupport.OffAcel, 2, false), (AcelSupport.FullAcel, 0, true) })
        {
            PlayerProfiler.ControlSetting = setting;
            Assert.Equal(id, PlayerPrefs.GetInt("ControlSettings"));
            Assert.Equal(setting, PlayerProfiler.ControlSetting);
            Assert.Equal(enabled, input.AccelerometrEnabled);
        }

        // Without device support, even full tilt leaves the accelerometer off.
        SystemInfo.supportsAccelerometer = false;
        PlayerProfiler.ControlSetting = AcelSupport.FullAcel;
        Assert.False(input.AccelerometrEnabled);
    }

    [Fact]
    public void RatingPromptCountsToItsIntervalOnlineAndStopsForGood()
    {
        const int interval = 3;
        // The prompt root starts hidden; the calls below see it shown through its activeSelf.
        var prompt = Track(new GameObject("All"));
        prompt.SetActive(false);
        Button rate = Part<Button>(), close = Part<Button>(), dontShow = Part<Button>();
        var ocenka = Make<Ocenka>("All", prompt, "GoToPlayButton", rate, "Close", close, "DontShow", dontShow, "Interval", interval);
        Frames(1);

        // Returns the number of the call on which the prompt became active, or -1 if it stayed
        // hidden through all of them.
        int CallsUntilShown(int most)
        {
            for (int i = 1; i <= most; i++)
            {
                ocenka.ShowEvaluation();
                if (prompt.activeSelf)
                {
                    return i;
                }
            }
            return -1;
        }

        // The first call only creates the keys; then Interval more calls.
        Assert.Equal(interval + 1, CallsUntilShown(10));
        // Close hides the prompt and restarts the count, so the next showing again takes interval
        // + 1 calls.
        close.onClick.Invoke();
        Assert.Equal(interval + 1, CallsUntilShown(10));
        close.onClick.Invoke();

        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, ten calls bring no prompt, yet they are not lost: the first call back online
        // shows it at once.
        Assert.Equal(-1, CallsUntilShown(10));
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.Equal(1, CallsUntilShown(1));

        dontShow.onClick.Invoke();
        // Don't show again stops the prompt even through three intervals' worth of calls.
        Assert.Equal(-1, CallsUntilShown(3 * interval));

        // Rate opens the store page for the game's identifier, then never asks again.
        FreshData();
        // A new data folder drops the stored keys, so the count starts over at interval + 1.
        Assert.Equal(interval + 1, CallsUntilShown(10));
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        rate.onClick.Invoke();
        Console.SetOut(console);
        // The store page link is built from Application.identifier.
        Assert.Contains("[url] market://details?id=" + Application.identifier, output.ToString());
        Assert.Equal(-1, CallsUntilShown(3 * interval));
    }
}
