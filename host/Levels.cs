using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scenes: the canvas (input, counters, tooltips, the in-game menu and its windows),
/// then the world (platforms, hazard, player). Units are world units; a jump of the player is
/// velocity = power * 4 at the aimed angle, power between 2.5 and 5.
/// </summary>
public static partial class Scenes
{
    public static void Level1()
    {
        LevelCanvas(false);
        World();
        Player(0, 0.7f);
    }

    public static void Tutorial()
    {
        LevelCanvas(true);
        World();
        Player(0, 0.7f);
    }

    /// <summary>
    /// Level_1's course plus the mechanics: a switch on the first platform, a hidden platform on
    /// the way, a moving platform before the finish (rebuilt on revive), portals left of the start,
    /// a laser across the sky, and the other moving parts beside the course.
    /// </summary>
    public static void Level2()
    {
        CanvasController canvas = LevelCanvas(false);
        Transform world = World(10, 30, 50);

        // The hidden platform between the two to paint.
        GameObject hidden = Platform("HiddenPlatform", world, 20, 0, 3, 0.4f, "HiddenPlatform", ColorEnum.HiddenPlatform);
        Set(Add<HiddenPlatform>(hidden), "HideTime", 3f, "FlashHgz", 0.5f);

        // The platform moved up and down before the finish; CanvasController rebuilds it on revive.
        GameObject mover = Platform("MovingPlatform", world, 40, 0, 3, 0.4f, "Default", ColorEnum.GroundColor);
        Set(Add<SetPosition>(mover), "Points", new[] { new Vector2(40, 0), new Vector2(40, 1) }, "TimeLap", 2f, "Revers", true);
        Add<SetParentOnCollision>(mover);
        Set(canvas, "reanimateObjects", new[] { mover });

        // The switch on the first platform: it shows a platform below it, starts and reverses motors.
        GameObject shown = Platform("SwitchPlatform", world, 10, -3, 2, 0.4f, "Default", ColorEnum.GroundColor);
        Add<SwitchGameObject>(shown);
        GameObject motors = Go("Motors", world, 13, 6);
        Add<SwitchMotorEnable>(motors);
        Add<HingeJoint2D>(Go("Hinge", motors.transform, 13, 6));
        Add<SliderJoint2D>(Go("Slider", motors.transform, 14, 6));
        GameObject reverse = Go("ReverseMotor", world, 15, 6);
        Add<SwitchMotorRevers>(reverse);
        Add<HingeJoint2D>(reverse).motor = new JointMotor2D { motorSpeed = 30 };
        GameObject sw = Go("Switch", world, 10, 0.7f);
        var trigger = Add<BoxCollider2D>(sw);
        trigger.size = new Vector2(0.6f, 1f);
        trigger.isTrigger = true;
        SpriteRenderer on = Sprite(Go("On", sw.transform, 10, 1.2f), "SwitchOn", null);
        SpriteRenderer off = Sprite(Go("Off", sw.transform, 10, 1.2f), "SwitchOff", null);
        var line = Add<LineRenderer>(Go("SwitchLine", sw.transform, 10, 0.7f));
        Set(Add<Switch>(sw), "SpriteOn", on, "SpriteOff", off, "HideTextPos", new Vector3(0, 0, 0), "ShowTextPos", new Vector3(0, 0.5f, 0),
            "ColorOn", Color.green, "ColorOff", Color.red, "Image", Sprite(sw, "Switch", null), "LineOn", Color.green, "LineOff", Color.red,
            "Line", line, "ToggleSwitchs", new ISwith[] { shown.GetComponent<SwitchGameObject>(), motors.GetComponent<SwitchMotorEnable>(), reverse.GetComponent<SwitchMotorRevers>() },
            "OffEnabled", true, "OnEnabled", true, "IsOnStart", false, "SpeedMultiplier", 60f);

        // Portals left of the start: jumping left into A comes out of B further left, moving right.
        Portal a = PortalAt(world, "PortalA", -4, 1.2f);
        Portal b = PortalAt(world, "PortalB", -10, 4);
        Set(a, "TargetPortal", b);
        Set(b, "TargetPortal", a);

        // A laser across the sky, above the height of a usual jump.
        GameObject laser = Go("Laser", world, -12, 9, LayerMask.NameToLayer("Laser"));
        Sprite(laser, "Laser", ColorEnum.BadPlatformColor);
        Add<LineRenderer>(laser).positionCount = 2;
        GameObject laserTarget = Go("LaserDirection", laser.transform, -11, 9);
        Set(Add<Laser>(laser), "EnabledUpdateMaterial", true, "RaycastStartPoint", laser.transform, "RaycastDirectionPoint", laserTarget.transform,
            "RayCastMask", Mask("Default", "Player", "NeedTouched", "HiddenPlatform", "StartPlatform", "FinishPlatform"), "Distance", 60f);

        // The other moving parts, beside the course.
        GameObject turning = Platform("TurningPlatform", world, -4, -3, 3, 0.4f, "Default", ColorEnum.GroundColor);
        Set(Add<SetRotation>(turning), "TimeLap", 2f, "StartAngle", -20f, "EndAngle", 20f, "Revers", true);
        Add<SetParentOnCollision>(turning);
        GameObject pulse = Platform("PulsePlatform", world, 60, 2, 2, 0.4f, "Default", ColorEnum.GroundColor);
        Set(Add<UpdateTransform>(pulse), "targetVector3", new Vector3(60, 4, 0), "enableRevers", true, "updateSpeed", 1f);
        GameObject swing = Go("Swing", world, 64, 3);
        Set(Add<Swing>(swing), "Swings", new[] { Go("SwingArm", swing.transform, 64, 2).transform });
        GameObject follower = Go("Follower", world, 60, 3);
        Sprite(follower, "Follower", ColorEnum.GroundOutlineColor);
        Set(Add<SetTargetPosition>(follower), "TargetTransform", pulse.transform);
        Set(Add<SetParentOnStart>(Go("Decoration", null, 40, -0.5f)), "Parent", mover.transform);
        GameObject rail = Go("Rail", world, 40, -1);
        Add<LineRenderer>(rail).positionCount = 2;
        Set(Add<LinerendererMoveTexture>(rail), "UpdateMaterialSpeed", 2f);
        GameObject gravity = Go("GravityZone", world, 68, 3, LayerMask.NameToLayer("ModifyGravity"));
        var zone = Add<BoxCollider2D>(gravity);
        zone.size = new Vector2(4, 4);
        zone.isTrigger = true;
        Set(Add<ModifyGravity>(gravity), "HorizontalGravity", 0f, "VerticalGravity", 4f);

        Player(0, 0.7f);
    }

    static Portal PortalAt(Transform world, string name, float x, float y)
    {
        GameObject go = Go(name, world, x, y, LayerMask.NameToLayer("Portal"));
        var trigger = Add<BoxCollider2D>(go);
        trigger.size = new Vector2(0.6f, 2f);
        trigger.isTrigger = true;
        Sprite(go, "Portal", null);
        return Set(Add<Portal>(go), "Line", Add<LineRenderer>(Go("Line", go.transform, x, y)));
    }

    /// <summary>
    /// The course: a start platform, two to paint and the finish at the given x, the hazard below,
    /// the sprite mask of the ending and the background.
    /// </summary>
    static Transform World(float paint1 = 10, float paint2 = 22, float finish = 32)
    {
        Transform world = Go("World", null, 0, 0).transform;
        Background(true);
        Platform("StartPlatform", world, 0, 0, 3, 0.4f, "StartPlatform", ColorEnum.StartPlatformColor);
        foreach (float x in new[] { paint1, paint2 })
        {
            GameObject p = Platform("PlatformNeedTouch", world, x, 0, 3, 0.4f, "NeedTouched", ColorEnum.NeedTouchPlatformColor, "PlatformNeedTouch");
            Add<SetParentOnCollision>(p);
        }
        GameObject end = Go("FinishPlatform", world, finish, 0);
        Sprite(end, "Finish", ColorEnum.FinishPlatformColor);
        GameObject particles = Go("Particles", end.transform, finish, 0.5f);
        Add<ParticleSystem>(particles);
        Colored(particles, ColorType.Particle, ColorEnum.ParticlesBackGroundColor);
        Go("FinishCollider", end.transform, finish, 0, LayerMask.NameToLayer("FinishPlatform")).AddComponent<BoxCollider2D>().size = new Vector2(3, 0.4f);
        Add<SpriteMask>(Go("SpriteMask", world, finish, -1.5f, 12));
        Platform("Hazard", world, finish / 2, -6, 200, 1, "DontTouch", ColorEnum.BadPlatformColor);
        return world;
    }

    /// <summary>The player: body, box, sprite, shards, flash and the trajectory line.</summary>
    static void Player(float x, float y)
    {
        GameObject player = Go("Player", null, x, y, LayerMask.NameToLayer("Player"));
        player.tag = "Player";
        Add<Rigidbody2D>(player);
        Add<BoxCollider2D>(player).size = new Vector2(1, 1);
        Sprite(player, "Player", ColorEnum.PlayerColor);
        var shards = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject shard = Go("Shard", player.transform, x + (i % 2 == 0 ? -0.25f : 0.25f), y + (i < 2 ? 0.25f : -0.25f));
            Add<Rigidbody2D>(shard);
            Add<BoxCollider2D>(shard).size = new Vector2(0.4f, 0.4f);
            Sprite(shard, "Shard", ColorEnum.PlayerColor);
            shards[i] = shard.transform;
        }
        GameObject flash = Go("Flash", player.transform, x, y);
        flash.SetActive(false);
        Set(Add<PlayerController>(player), "NeedTouchedLayer", Mask("NeedTouched"), "HiddenPlatformLayer", Mask("HiddenPlatform"),
            "DontTouchLayer", Mask("DontTouch"), "LaserLauer", Mask("Laser"), "StartPlatformLayer", Mask("StartPlatform"),
            "FinishPlatformLayer", Mask("FinishPlatform"), "Shards", shards, "FlashSprite", Sprite(flash, "Flash", null));
        GameObject trajectory = Go("Trajectory", player.transform, x, y);
        var line = Add<LineRenderer>(trajectory);
        line.positionCount = 20;
        // The line's speed is the jump's: AddForce(aim * 200) over one 0.02 s step on mass 1 is 4 x power.
        Set(Add<LineTrajectory>(trajectory), "speedMultiplier", 4f, "ModifyGravityLayer", Mask("ModifyGravity"), "PortalLayer", Mask("Portal"), "IgnoreLayer", Mask("Player"));
        trajectory.SetActive(false);
    }

    /// <summary>
    /// The level's controllers and canvas, built before the world: ColorController, SoundController,
    /// the camera, then InputController and the rest, all awake before the player.
    /// </summary>
    static CanvasController LevelCanvas(bool tutorial)
    {
        Camera camera = Common();
        var cameraController = Add<CameraController>(camera.gameObject);

        Transform canvas = Canvas("Canvas");
        var controller = Add<CanvasController>(canvas.gameObject);
        var windows = Add<WindowsController>(canvas.gameObject);

        // The drag area under everything else.
        Image area = Img("InputArea", canvas, 960, 540, 1920, 1080);
        Slider power = Add<Slider>(Img("PowerSlider", area.transform, 60, 540, 40, 600).gameObject);
        Slider angle = Add<Slider>(Img("AngleSlider", area.transform, 960, 40, 600, 40).gameObject);
        Image pressed = Img("PressedImage", area.transform, 960, 540, 160, 160);
        Image ring = Img("Ring", pressed.transform, 960, 540, 200, 200);
        Set(Add<PressedImage>(pressed.gameObject), "CircleProcent", ring);
        pressed.gameObject.SetActive(false);
        Image trajectoryPower = Img("TrajectoryPower", area.transform, 960, 540, 40, 200);
        Image arrow = Img("TrajectoryArrow", area.transform, 960, 540, 60, 120);
        trajectoryPower.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
        Set(Add<InputController>(area.gameObject), "sliderPower", power, "sliderAngle", angle, "offsetAngle", 1f, "angleMultiplier", 80f,
            "multiplierPower", 0.01f, "maxPower", 5f, "minPower", 2.5f, "pressedImage", pressed.GetComponent<PressedImage>(),
            "trajectoryPower", trajectoryPower, "trajectoryArrow", arrow);

        // The counters and the pause button, which turns with the camera in the full tilt mode.
        RectTransform hud = Ui("Counters", canvas, 960, 1000, 1920, 100);
        Lc("JumpsLabel", hud, 200, 1000, 250, 80, "jumps");
        Text jumps = Txt("JumpsCount", hud, 400, 1000, 200, 80, "");
        Lc("PlatformsLabel", hud, 1500, 1000, 300, 80, "platforms");
        Text platforms = Txt("PlatformsCount", hud, 1720, 1000, 200, 80, "");
        Button pause = Btn("Pause", hud, 1860, 880, 100, 80, null, "II");
        if (tutorial)
        {
            Lc("Hint", hud, 960, 900, 1000, 80, "jump_hint");
        }
        Set(cameraController, "UIRotationsWithCamera", new[] { pause.gameObject });

        RectTransform tips = Ui("ToolTips", canvas, 960, 540, 1000, 300);
        var texts = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            texts[i] = Txt("ToolTip", tips, 960, 540, 1000, 300, "", 180);
            texts[i].gameObject.SetActive(false);
        }
        Set(Add<CanvasToolTips>(tips.gameObject), "texts", texts, "fadeTime", 0.3f);

        InGameMenu menu = Menu(canvas, out WindowObj menuWindow, out Ocenka ocenka);
        Set(windows, "MainWindow", menuWindow);
        pause.onClick.AddListener(menu.PauseInit);
        Settings settings = SettingsWindow(canvas, menuWindow);

        RectTransform noAd = Ui("AdUnavailable", canvas, 960, 540, 1920, 1080);
        Img("Panel", noAd, 960, 540, 1000, 300);
        Lc("Text", noAd, 960, 540, 900, 200, "ad_unavailable");
        Add<HideOnClick>(noAd.gameObject);
        noAd.gameObject.SetActive(false);

        GameObject typePanel = null;
        if (tutorial)
        {
            // Settings' control buttons, left of the menu's buttons; its toggles stay hidden.
            typePanel = Ui("TypeControllForTutorial", canvas, 960, 540, 10, 10).gameObject;
            Img("Panel", typePanel.transform, 470, 620, 940, 360);
            Lc("Text", typePanel.transform, 470, 720, 900, 100, "control_type");
            Controls(Add<Settings>(typePanel), 470, 580, false);
            typePanel.SetActive(false);
        }
        Set(menu, "SettingsWindow", settings, "MainWindow", menuWindow, "Ocenka", ocenka, "AdDisabledMessage", noAd.gameObject,
            "TypeControllForTutorial", typePanel);
        Set(controller, "inGameMenu", menu, "isTutorial", tutorial, "jumpsMax", 5, "jumpsCountText", jumps, "platformsCountText", platforms,
            "reanimateObjects", new GameObject[0]);
        return controller;
    }

    /// <summary>
    /// The in-game menu (pause, game over, results): seven buttons in InGameMenu's order, the
    /// results, the game-over panel, the video indicators and the rating prompt.
    /// </summary>
    static InGameMenu Menu(Transform canvas, out WindowObj window, out Ocenka ocenka)
    {
        RectTransform rect = Ui("InGameMenu", canvas, 960, 540, 1920, 1080);
        Img("Panel", rect, 960, 540, 1920, 1080);
        string[] keys = { "next", "continue", "restart", "revive", "remove_ads", "settings", "main_menu" };
        string[] names = { "Next", "Continue", "Restart", "Revive", "RemoveAds", "Settings", "MainMenu" };
        var buttons = new Button[7];
        for (int i = 0; i < 7; i++)
        {
            buttons[i] = Btn(names[i], rect, 1400, 920 - i * 120, 700, 100, keys[i]);
        }
        GameObject video = Ui("VideoIndicator", rect, 1820, 560, 120, 80).gameObject;
        GameObject loaded = Txt("VideoLoaded", video.transform, 1820, 560, 120, 80, "(video)", 24).gameObject;
        GameObject unloaded = Txt("VideoUnloaded", video.transform, 1820, 560, 120, 80, "(no video)", 24).gameObject;

        // The results of a finished level.
        RectTransform end = Ui("EndLevel", rect, 500, 540, 800, 900);
        Lc("LevelLabel", end, 400, 900, 300, 80, "level");
        Text level = Txt("Level", end, 700, 900, 200, 80, "");
        Lc("PlatformsLabel", end, 400, 800, 300, 80, "platforms");
        Text platforms = Txt("Platforms", end, 700, 800, 200, 80, "");
        Lc("JumpsLabel", end, 400, 700, 300, 80, "jumps");
        Text jumps = Txt("Jumps", end, 700, 700, 200, 80, "");
        var stars = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Img("Star", end, 350 + i * 150, 580, 120, 120);
            // The star's clip calls PlayStarSound when it plays; an unearned star's (IsEnabled off) doesn't play.
            var animator = Set(Add<Animator>(stars[i].gameObject), "clip", new AnimationClip { name = "Star", events = new[] { "PlayStarSound" } }, "playWhen", "IsEnabled");
            animator.SetBool("IsEnabled", true);
            animator.enabled = false;
            Add<PlaySound>(stars[i].gameObject);
        }
        Lc("ScoreLabel", end, 400, 460, 300, 80, "score");
        Text score = Txt("Score", end, 700, 460, 200, 80, "0");
        Lc("OldScoreLabel", end, 400, 360, 300, 80, "old_score");
        Text oldScore = Txt("OldScore", end, 700, 360, 200, 80, "0");
        GameObject record = Lc("NewRecord", end, 550, 260, 500, 80, "new_record").gameObject;
        record.SetActive(false);
        Set(Add<EndLevelUI>(end.gameObject), "levelValue", level, "platformsCountValue", platforms, "jumpsAttemptsValue", jumps,
            "StarLevelCompleted", stars[0], "StarPlatforms", stars[1], "StarJumpsAttempts", stars[2], "ScoreValue", score,
            "OldScoreValue", oldScore, "NewRecordImage", record);
        end.gameObject.SetActive(false);

        GameObject gameOver = Lc("GameOver", rect, 500, 540, 800, 150, "game_over").gameObject;
        Add<GameOverUI>(gameOver);
        gameOver.SetActive(false);

        // The rating prompt, shown after every finished level once the interval is reached.
        RectTransform rate = Ui("Ocenka", rect, 960, 540, 10, 10);
        Image all = Img("RatePanel", rate, 960, 540, 1200, 500);
        Lc("Text", all.transform, 960, 680, 1100, 100, "rate_us");
        ocenka = Set(Add<Ocenka>(rate.gameObject), "All", all.gameObject, "GoToPlayButton", Btn("Rate", all.transform, 600, 450, 320, 100, "rate"),
            "Close", Btn("Close", all.transform, 960, 450, 320, 100, "close"),
            "DontShow", Btn("DontShow", all.transform, 1320, 450, 320, 100, "dont_show"), "Interval", 1);
        all.gameObject.SetActive(false);

        window = Window(Add<WindowObj>(rect.gameObject), null, 0f);
        var menu = Set(Add<InGameMenu>(rect.gameObject), "EndGame", end.GetComponent<EndLevelUI>(), "GameOver", gameOver, "buttons", buttons,
            "VideoIndicator", video, "VideoIsLoadedIndicator", loaded, "VideoIsUnloadIndicator", unloaded,
            "DebugText", Txt("DebugText", rect, 960, 40, 1000, 60, "", 24));
        rect.gameObject.SetActive(false);
        return menu;
    }
}
