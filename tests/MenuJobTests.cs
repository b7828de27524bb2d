/*
 * Drives the menus through the host process in the same way as the level tests: a new data folder
 * per run, a typed script, and the output split on the scene marker that each show prints. Several
 * tests run the host twice on one data folder to check what the first run kept, read back either
 * as player prefs JSON or as the binary save. The debug option starts in the Loading scene, and
 * the store option switches which service logs the sign-in, cloud and screen calls.
 */
using System.IO;
using Xunit;

/// <summary>The jobs around the menu (../shared/jobs.md), each through the host from its start.</summary>
public class MenuJobTests
{
    [Fact]
    public void Start_SignsInLoadsTheSaveAndOpensTheMenu()
    {
        string data = Play.NewData();
        string output = Play.Run(data, "wait 2\nshow\n");
        Assert.Contains("[ads] initialize", output);
        Assert.Contains("[google] signed in", output);
        Assert.Contains("[google] cloud read", output);
        // The menu's last line is the score, 0 on a new save.
        Assert.Contains("scene Main\n[Play]\n[Remove ads]\n[Settings]\n[Quit]\n0\n", Play.LastScreen(output));
        // A new save already has level 1 unlocked.
        Assert.True(Play.Save(data).levels.Find(l => l.index == 1).isUnlocked);

        // With the debug option the host starts in the Loading scene. Init SDK signs in, Init AD
        // starts the ads, and To main menu moves on.
        string debug = Play.Run(Play.NewData(), "wait 1\nshow\nclick Init SDK\nwait 1\nshow\nclick Init AD\nclick To main menu\nwait 2\nshow\n", "--debug", "--store", "amazon");
        Assert.Contains("scene Loading", debug);
        // Here the cloud read does not follow the sign-in line directly.
        Assert.DoesNotContain("[amazon] signed in\n[amazon] cloud read", debug);
        Assert.Contains("[amazon] signed in", debug);
        Assert.Contains("Authenticate is: True", debug);
        Assert.Contains("[ads] initialize", debug);
        Assert.Contains("[Play]", Play.LastScreen(debug));
    }

    [Fact]
    public void MainMenu_OpensItsWindowsGoesBackAndQuits()
    {
        string output = Play.Run(Play.NewData(),
            "wait 2\nclick play\nwait 1.5\nshow\nkey escape\nwait 1.5\nshow\nclick settings\nwait 1.5\nshow\nkey escape\nwait 1.5\nshow\nclick quit\nwait 1\nshow\n");
        string[] screens = output.Split("scene ");
        // Five pieces means only four screens were printed. The show after Quit prints nothing,
        // because the host has already stopped.
        Assert.Equal(5, screens.Length);
        Assert.Contains("Levels\n", screens[1]);
        Assert.DoesNotContain("Levels\n", screens[2]);
        Assert.Contains("[ ] Sound", screens[3]);
        Assert.DoesNotContain("[ ] Sound", screens[4]);
        Assert.Contains("[Play]", screens[4]);

        // Settings again while it is still sliding out: it stays shown.
        string again = Play.Run(Play.NewData(), "wait 2\nclick settings\nwait 1.5\nclick back\nwait 0.3\nclick settings\nwait 2\nshow\n");
        Assert.Contains("[ ] Sound", Play.LastScreen(again));
    }

    [Fact]
    public void LevelMap_ShowsLocksAndStarsAndLoadsOnlyUnlockedLevels()
    {
        string data = Play.NewData();
        // On a new save, level 2 is shown locked, and a tap at 660, 540 loads no level.
        string first = Play.Run(data, "wait 2\nclick play\nwait 1.5\nshow\ndown 660 540\nup 660 540\nwait 1\nshow\n");
        Assert.Contains("[1]\n[2]\nlocked\n", first);
        Assert.DoesNotContain("scene Level", first);

        // Same data folder: the tap at 360, 540 loads Level_1, which is played to the end. Back on
        // the map, level 1 has three stars and level 2 has lost its lock.
        string played = Play.Run(data, "wait 2\nclick play\nwait 1.5\ndown 360 540\nup 360 540\nwait 3\nshow\n" + Play.Level1 + "click main menu\nwait 2\nclick play\nwait 1.5\nshow\n");
        Assert.Contains("scene Level_1", played);
        Assert.Contains("[1]\n*\n*\n*\n[2]\n[Back]", Play.LastScreen(played));
    }

    [Fact]
    public void Settings_AreSavedReadByTheLevelAndKeptAfterARestart()
    {
        string data = Play.NewData();
        // Tilt off, then music and sound muted. The five-second wait gives the menu music time to
        // play if it were still on.
        string output = Play.Run(data, "wait 2\nclick settings\nwait 1.5\nclick tilt off\nclick music\nclick sound\nwait 5\nclick play\n");
        // Nothing after the last click sound may be a music line, so muting stops the music.
        string afterMute = output.Substring(output.LastIndexOf("[sound] click"));
        Assert.DoesNotContain("[sound] music", afterMute);
        string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
        // Tilt off is stored as 2 and a muted sound as 1.
        Assert.Contains("\"ControlSettings\":2", prefs);
        Assert.Contains("\"MuteSound\":1", prefs);

        // Second run on the same folder: Settings shows both mutes still checked, and unmuting
        // music brings it back. The level is then played with the accelerometer option while the
        // stored tilt setting stays off.
        string restarted = Play.Run(data, "wait 2\nclick settings\nwait 1.5\nshow\nclick music\nwait 3\n" + "click sound\nclick back\nwait 1.5\nclick play\nwait 1\nclick 1\nwait 3\ndown 960 1000\ndrag 960 900\nwait 0.2\nup 960 900\nwait 3\nshow\n", "--accelerometer");
        Assert.Contains("[x] Sound\n[x] Music", restarted);
        Assert.Contains("[sound] music", restarted);
        // Tilt off: the drag straight down aims straight up, so the player lands where it was.
        Assert.Contains("player (0.00, 0.70)", Play.LastScreen(restarted));
    }

    [Fact]
    public void Language_StepsThroughTheLanguagesAndIsKept()
    {
        string data = Play.NewData();
        // One press of the language button moves from the default English to Japanese.
        string output = Play.Run(data, "wait 2\nclick language\nwait 1.5\nshow\n");
        Assert.Contains("[プレイ]\n[広告を削除]\n[設定]\n[終了]", output);
        // The restart opens in Japanese. Three presses 1.1 s apart pass Korean and Chinese and
        // reach German.
        string restarted = Play.Run(data, "wait 2\nshow\nclick language\nwait 1.1\nclick language\nwait 1.1\nclick language\nwait 1.1\nshow\n");
        Assert.Contains("[プレイ]", restarted);
        Assert.Contains("[Spielen]\n[Werbung entfernen]", Play.LastScreen(restarted));
        // On a new folder, the language option picks the starting language.
        Assert.Contains("[Jouer]", Play.Run(Play.NewData(), "wait 2\nshow\n", "--lang", "French"));
    }

    [Fact]
    public void RemoveAds_IsAnsweredUnpaidAndAdsStay()
    {
        // The store answers the purchase as not paid, so the Remove ads button stays on the menu.
        string output = Play.Run(Play.NewData(), "wait 2\nclick remove ads\nwait 1\nshow\n");
        Assert.Contains("[store] purchase remove_ads: not paid", output);
        Assert.Contains("[Remove ads]", Play.LastScreen(output));
    }

    [Fact]
    public void AchievementsAndLeaderboard_OpenTheirScreens()
    {
        // With the other store selected, the achievements and leaderboard buttons each log their
        // screen opening.
        string output = Play.Run(Play.NewData(), "wait 2\nclick achievements\nwait 1.1\nclick leaderboard\nwait 1\n", "--store", "amazon");
        Assert.Contains("[amazon] achievements screen opened", output);
        Assert.Contains("[amazon] leaderboard screen opened", output);
    }

    [Fact]
    public void CloudSave_BringsTheProgressBackWhenSaveDatIsGone()
    {
        string data = Play.NewData();
        // Playing Level_1 writes the progress to the cloud as well as to save.dat.
        string played = Play.Run(data, Play.ToLevel1 + Play.Level1);
        Assert.Contains("[google] cloud written", played);
        int score = Play.Save(data).levels[0].score;
        // With save.dat deleted, the cloud copy is the only record of the progress.
        File.Delete(Path.Combine(data, "save.dat"));

        // The new run finds the cloud copy, which has more unlocked levels than the fresh local
        // save. It is taken in, and the menu shows level 1's score.
        string restored = Play.Run(data, "wait 3\nshow\n");
        Assert.Contains("[Quit]\n" + score + "\n", Play.LastScreen(restored));
        PlayerProfiler.SaveClass save = Play.Save(data);
        Assert.True(save.levels[1].isUnlocked);
        Assert.Equal(3, save.levels[0].starCount);
    }

    [Fact]
    public void DebugLog_ShowsErrorsClearsDisablesAndResetsLevels()
    {
        string broken = Play.NewData();
        // A directory named save.dat makes reading the save fail with an access error, which the
        // debug log shows in red.
        Directory.CreateDirectory(Path.Combine(broken, "save.dat"));
        // Output is used rather than Run because this run is meant to log an exception.
        string output = Play.Output(broken, "wait 1\nclick reset levels\nwait 0.1\nshow\nclick clear\nshow\nclick disable\nshow\n", "--debug");
        // Piece 1 holds the error. Piece 2, after Clear, has no error but keeps the Clear button.
        // Piece 3, after Disable, has no log controls at all.
        string[] screens = output.Split("scene Loading");
        Assert.Contains("<color=FF0000>UnauthorizedAccessException", screens[1]);
        Assert.DoesNotContain("Exception", screens[2]);
        Assert.Contains("[Clear]", screens[2]);
        Assert.DoesNotContain("[Clear]", screens[3]);

        string data = Play.NewData();
        Play.Run(data, Play.ToLevel1 + Play.Level1 + "click next\nwait 4\n" + Play.Level2);
        Assert.True(Play.Save(data).levels[1].score > 0);
        // Reset levels from the debug menu keeps level 1 unlocked with its score, and returns
        // level 2 to locked with no score or stars.
        Play.Run(data, "wait 1\nclick to main menu\nwait 2\nclick reset levels\nwait 1\n", "--debug");
        PlayerProfiler.SaveClass save = Play.Save(data);
        Assert.True(save.levels[0].score > 0 && save.levels[0].isUnlocked);
        Assert.Equal(0, save.levels[1].score + save.levels[1].starCount);
        Assert.False(save.levels[1].isUnlocked);
    }
}
