/*
 * Plays the game's levels through the host program. Each test starts the host as a separate
 * process with a new data folder and a typed script of waits, touches, drags, key presses, clicks
 * and show commands. Each show prints a line starting with "scene" and the scene name, then the
 * visible screen. The tests split the output on that marker: the piece before the first show holds
 * the log up to then, and piece n holds what the nth show printed plus the log after it. Sounds,
 * ads and service calls appear as bracketed log lines, which the assertions search for.
 */
using System.IO;
using Xunit;

/// <summary>The jobs played in the levels (../shared/jobs.md), each through the host from its start.</summary>
public class LevelJobTests
{
    [Fact]
    public void AimAndJump_JumpsCountsAndASecondFingerCancels()
    {
        // One ten-unit jump, then a second touch that goes down before the drag and lifts after
        // it. The jump counter stays at 4 of 5 and the player stays near x 10, so the two-finger
        // gesture makes no jump.
        string output = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Jump + "wait 2\nshow\n"
            + "down 960 540\ndown 1200 700\ndrag 900 480\nwait 0.2\nup 900 480\nup 1200 700\nwait 2\nshow\n");
        // The split gives three pieces here: the log before the first show, the screen after the
        // first jump, and the screen after the cancelled one.
        string[] screens = output.Split("scene Level_1");
        Assert.Contains("[sound] jump", screens[0]);
        Assert.Contains(": 4/5", screens[1]);
        Assert.Contains("player (10.", screens[1]);
        Assert.Contains(": 4/5", screens[2]);
        Assert.Contains("player (10.", screens[2]);

        // With the accelerometer option, the tilt sets the aim. A drag of only ten pixels straight
        // down still makes a jump that lands near x 10.
        string tilt = Play.Run(Play.NewData(), Play.ToLevel1 + "tilt 0.4375\nwait 1\ndown 960 1000\ndrag 960 990\nwait 0.2\nup 960 990\nwait 2\nshow\n", "--accelerometer");
        Assert.Contains("player (10.", Play.LastScreen(tilt));
    }

    [Fact]
    public void PaintPlatforms_RestingHalfASecondPaintsAndCounts()
    {
        // 1.3 s after the release the platform is still unpainted (0 of 2); one second later it is
        // painted (1 of 2). Painting therefore waits for the player to rest on the platform after
        // landing.
        string output = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Jump + "wait 1.3\nshow\nwait 1\nshow\n");
        string[] screens = output.Split("scene Level_1");
        Assert.Contains(": 0/2", screens[1]);
        Assert.Contains(": 1/2", screens[2]);
    }

    [Fact]
    public void Finish_ShowsResultsSavesReportsAndNextLoadsTheNextLevel()
    {
        string data = Play.NewData();
        // Splitting on "scene " makes piece 1 Level_1's results and piece 2 Level_2's results.
        // Piece 3 is the screen after Next on Level_2, which is Main: Next after Level_2 returns
        // to the menu.
        string output = Play.Run(data, Play.ToLevel1 + Play.Level1 + "show\nclick next\nwait 4\n" + Play.Level2 + "show\nclick next\nwait 2\nshow\n");
        string[] screens = output.Split("scene ");
        Assert.Contains("[Next]\n[Restart]\n[Remove ads]\n[Settings]\n[Main menu]\n", screens[1]);
        // Level_1 takes three jumps, so the results read 3 of the 5 allowed. The best score shown
        // is the earlier one, 0, which is why New record appears beside it.
        Assert.Contains("Level\n1\nPlatforms\n2 / 2\nJumps\n3 / 5\nScore\n", screens[1]);
        Assert.Contains("Best score\n0\nNew record!", screens[1]);
        // Three star sounds play before the first show, one for each star earned in Level_1.
        Assert.Equal(3, Play.Count(screens[0], "[sound] star"));
        Assert.Contains("[google] score reported", output);
        Assert.Contains("[google] achievement unlocked: ACHIEVEMENT_ID_1_LEVEL_IS_COMPLETED", output);
        Assert.StartsWith("Level_2", screens[2]);
        Assert.StartsWith("Main", screens[3]);
        // The save is read after the host has exited, so this checks what reached the disk, not
        // only what was shown.
        PlayerProfiler.SaveClass save = Play.Save(data);
        Assert.Equal(3, save.levels[0].starCount);
        Assert.True(save.levels[0].score > 29000);
        Assert.True(save.levels[1].isUnlocked && save.levels[1].score > 0);
    }

    [Fact]
    public void RatingPrompt_ShowsAfterTheSetCountOnlineAndRateStopsIt()
    {
        // Restarts, waits through the load and plays Level_1 to its results again.
        string again = "click restart\nwait 4\n" + Play.Level1;
        // The prompt is absent on the first finish and present on the second. After Close it
        // returns two finishes later, where Rate is clicked. After Rate, two more finishes bring
        // no prompt.
        string output = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Level1 + "show\n" + again + "show\nclick close\nshow\n"
            + again + again + "click rate\nshow\n" + again + again + "show\n");
        string[] screens = output.Split("scene ");
        Assert.DoesNotContain("Rate us!", screens[1]);
        Assert.Contains("Rate us!\n[Rate]\n[Close]\n[Don't show again]", screens[2]);
        Assert.DoesNotContain("Rate us!", screens[3]);
        Assert.Contains("[url] market://details?id=com.example.game", output);
        Assert.DoesNotContain("Rate us!", screens[4]);
        Assert.DoesNotContain("Rate us!", screens[5]);

        // With the offline option, the second finish, which shows the prompt when online, brings
        // none.
        string offline = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Level1 + again + "show\n", "--offline");
        Assert.DoesNotContain("Rate us!", Play.LastScreen(offline));
    }

    [Fact]
    public void Death_ShattersAndShowsGameOverAfterTwoSecondsOrOnBack()
    {
        // The overshoot lands the player on the hazard. Three seconds after the release there is
        // no Game over yet; two seconds later there is.
        string output = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Overshoot + "wait 3\nshow\nwait 2\nshow\n");
        string[] screens = output.Split("scene Level_1");
        Assert.Contains("[sound] dead", screens[0]);
        Assert.DoesNotContain("Game over", screens[1]);
        Assert.Contains("[Restart]\n[Revive]\n[Remove ads]\n[Settings]\n[Main menu]", screens[2]);
        Assert.Contains("Game over", screens[2]);

        // The back key at three seconds brings Game over within 0.1 s, without waiting out the
        // delay.
        string back = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Overshoot + "wait 3\nkey escape\nwait 0.1\nshow\n");
        Assert.Contains("Game over", Play.LastScreen(back));
    }

    [Fact]
    public void Revive_PlaysAVideoAndPutsThePlayerBackOnThePaintedPlatform()
    {
        // The two-second rest after the first jump paints the platform at x 10. The overshoot then
        // kills the player, and the five-second wait reaches Game over.
        string painted = Play.ToLevel1 + Play.Jump + "wait 2\n" + Play.Overshoot + "wait 5\n";
        string output = Play.Run(Play.NewData(), painted + "click revive\nwait 2\nshow\n");
        Assert.Contains("[ads] rewarded video shown", output);
        Assert.Contains("[ads] rewarded video closed", output);
        Assert.DoesNotContain("Game over", Play.LastScreen(output));
        Assert.Contains("player (10.", Play.LastScreen(output));

        // With the no-fill option no video is available, so Revive shows a notice. A tap closes
        // it, and Game over stays.
        string noFill = Play.Run(Play.NewData(), painted + "click revive\nwait 0.5\nshow\ndown 960 540\nup 960 540\nwait 0.5\nshow\n", "--no-fill");
        string[] screens = noFill.Split("scene Level_1");
        Assert.Contains("No video available, try later", screens[1]);
        Assert.DoesNotContain("No video available", screens[2]);
        Assert.Contains("Game over", screens[2]);

        // With nothing painted, Revive plays no video and puts the player back at the start,
        // (0.00, 0.70), with all five jumps.
        string unpainted = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Overshoot + "wait 5\nclick revive\nwait 3\nshow\n");
        Assert.DoesNotContain("[ads] rewarded video shown", unpainted);
        Assert.Contains(": 5/5", Play.LastScreen(unpainted));
        Assert.Contains("player (0.00, 0.70)", Play.LastScreen(unpainted));
    }

    [Fact]
    public void Pause_BackPausesAndResumesAndSettingsReturnToIt()
    {
        // Back pauses and back again resumes. Settings opened from the pause menu returns to the
        // pause menu on back, not to play.
        string output = Play.Run(Play.NewData(), Play.ToLevel1 + "key escape\nwait 2\nshow\nkey escape\nwait 1\nshow\n"
            + "key escape\nwait 2\nclick settings\nwait 1\nshow\nkey escape\nwait 1.5\nshow\n");
        string[] screens = output.Split("scene Level_1");
        Assert.Contains("[Continue]\n[Restart]\n[Revive]\n[Remove ads]\n[Settings]\n[Main menu]", screens[1]);
        Assert.DoesNotContain("[Continue]", screens[2]);
        Assert.Contains("[ ] Sound", screens[3]);
        Assert.DoesNotContain("[ ] Sound", screens[4]);
        Assert.Contains("[Continue]", screens[4]);
    }

    [Fact]
    public void Level2Mechanics_HiddenPlatformPortalsSwitchMovingPlatformAndLaser()
    {
        // Two screens half a second apart, used below to see whether a standing player is moving.
        string shows = "wait 0.5\nshow\nwait 0.5\nshow\n";
        // Revive needs the ads that the loading scene starts, so Level_2 is reached from there.
        string output = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Level1 + "click next\nwait 4\n" + Play.Jump + "wait 3\n" + Play.Jump
            + "wait 8\nshow\nclick revive\nwait 2\n" + Play.Jump + "wait 2\nshow\n");
        // This run hits the switch and then dies, and the eight-second wait reaches Game over.
        // After Revive and one more jump, the player stands at x 20, height 0.70.
        string[] screens = output.Split("scene Level_2");
        Assert.Contains("[sound] switch", screens[0]);
        Assert.Contains("[sound] dead", screens[0]);
        Assert.Contains("Game over", screens[1]);
        Assert.Matches(@"player \(20\.\d+, 0\.70\)", screens[2]);

        // The scene option starts straight in Level_2. Four jumps reach the platform at x 40, and
        // the player's position differs between the two shows, so the platform carries the player.
        string moving = Play.Run(Play.NewData(), "wait 3\n" + Play.Jump + "wait 3\n" + Play.Jump + "wait 1.5\n" + Play.Jump + "wait 2\n" + Play.Jump + "wait 1.5\n" + shows, "--scene", "Level_2");
        string[] carried = moving.Split("scene Level_2");
        Assert.Contains("player (40.", carried[1]);
        Assert.NotEqual(carried[1].Substring(carried[1].IndexOf("player")), carried[2].Substring(carried[2].IndexOf("player")));

        // A nearly vertical drag, slightly to the right. 3.5 s later the second coordinate reads
        // -2.3…, and it is still changing half a second on.
        string turning = Play.Run(Play.NewData(), "wait 3\ndown 960 540\ndrag 975 432\nwait 0.2\nup 975 432\nwait 3\n" + shows, "--scene", "Level_2");
        string[] turned = turning.Split("scene Level_2");
        Assert.Contains(", -2.3", turned[1]);
        Assert.NotEqual(turned[1].Substring(turned[1].IndexOf("player")), turned[2].Substring(turned[2].IndexOf("player")));

        // The drag mirrors Jump's, sending the player the other way. The portal sound plays and
        // the player ends at x -0.75.
        string portal = Play.Run(Play.NewData(), "wait 3\ndown 960 540\ndrag 1100 400\nwait 0.2\nup 1100 400\nwait 2.5\nshow\n", "--scene", "Level_2");
        Assert.Contains("[sound] portal", portal);
        Assert.Contains("player (-0.75, 0.70)", Play.LastScreen(portal));

        // A long vertical drag from low on the screen ends in the dead sound and Game over.
        string laser = Play.Run(Play.NewData(), "wait 3\ndown 960 900\ndrag 960 300\nwait 0.2\nup 960 300\nwait 4\nshow\n", "--scene", "Level_2");
        Assert.Contains("[sound] dead", laser);
        Assert.Contains("Game over", Play.LastScreen(laser));
    }

    [Fact]
    public void Tutorial_PausesWithoutReviveAndEndsWithTheControlPanel()
    {
        string data = Play.NewData();
        // In the tutorial the back key alone opens no pause menu, so the pause button II is
        // clicked. Its menu runs straight from Continue to Restart to Main menu, with no Revive,
        // Remove ads or Settings.
        string output = Play.Run(data, "wait 3\nkey escape\nwait 1\nshow\nclick II\nwait 2\nshow\nclick continue\nwait 1\n"
            + Play.Level1 + "show\nclick half tilt\nclick next\nwait 2\nshow\n", "--scene", "Level_Tutorial");
        string[] screens = output.Split("scene ");
        Assert.DoesNotContain("[Continue]", screens[1]);
        Assert.Contains("[Continue]\n[Restart]\n[Main menu]\n", screens[2]);
        Assert.Contains("[Next]\n[Restart]\n[Main menu]\n", screens[3]);
        // The tutorial results offer three control choices. Half tilt is stored as ControlSettings
        // 1, and Next then loads Level_1.
        Assert.Contains("Choose how to control\n[Full tilt]\n[Half tilt]\n[Tilt off]", screens[3]);
        Assert.Contains("\"ControlSettings\":1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
        Assert.Contains("[google] achievement unlocked: ACHIEVEMENT_ID_TUTORIAL_COMPLETED", output);
        Assert.StartsWith("Level_1", screens[4]);
    }

    [Fact]
    public void Sound_PlaysUnlessMuted()
    {
        // Each listed sound must appear at least once during a played level; "music_" matches any
        // entry that starts with it.
        string output = Play.Run(Play.NewData(), Play.ToLevel1 + Play.Level1);
        foreach (string sound in new[] { "click", "jump", "collision", "star", "music_" })
        {
            Assert.Contains("[sound] " + sound, output);
        }

        string data = Play.NewData();
        // Both mutes are set in one run and kept in the data folder, so the next run on that
        // folder prints no sound line at all.
        Play.Run(data, "wait 2\nclick settings\nwait 1.5\nclick sound\nclick music\n");
        string muted = Play.Run(data, Play.ToLevel1 + Play.Level1);
        Assert.DoesNotContain("[sound]", muted);
    }
}
