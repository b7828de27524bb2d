/// <summary>
/// Declares the SdkTypes and RewardType enumerations, the Impl interface, and GPGS, a static class
/// of string constants named for achievements and the high-score leaderboard. Impl covers
/// initialisation, showing achievements and the leaderboard, unlocking an achievement by string
/// key, reporting a score, removing ads, and saving and loading data.
/// </summary>
public enum SdkTypes
{
    Google,
    Amazon
}
public enum RewardType
{
    None,
    Reanimate
}

/// <summary>
/// InitSDK reports its outcome only through the callback's bool, so callers continue from there;
/// none of the other members take a callback or return a value.
/// </summary>
public interface Impl
{
    void InitSDK(System.Action<bool> callBack);

    void ShowAchievements();
    void ShowLeaderBoard();

    void UnlockAchievement(string achivKey);
    /// <summary>
    /// Scores are long, so values beyond the int range fit.
    /// </summary>
    void ReportScore(long score);

    void RemoveAds();

    void SaveData();
    void LoadData();
}

public static class GPGS
{
    public const string achievement_restart_level_master = "ACHIEVEMENT_ID_RESTART_LEVEL_MASTER";
    public const string achievement_100_level_is_completed = "ACHIEVEMENT_ID_100_LEVEL_IS_COMPLETED";
    public const string achievement_125_levels_on_3_stars = "ACHIEVEMENT_ID_125_LEVELS_ON_3_STARS";
    public const string achievement_50_levels_on_3_stars = "ACHIEVEMENT_ID_50_LEVELS_ON_3_STARS";
    public const string achievement_150_levels_on_3_stars = "ACHIEVEMENT_ID_150_LEVELS_ON_3_STARS";
    public const string achievement_tutorial_completed = "ACHIEVEMENT_ID_TUTORIAL_COMPLETED";
    public const string achievement_20_levels_on_3_stars = "ACHIEVEMENT_ID_20_LEVELS_ON_3_STARS";
    public const string leaderboard_high_score = "LEADERBOARD_ID_HIGH_SCORE";
    public const string achievement_50_level_is_completed = "ACHIEVEMENT_ID_50_LEVEL_IS_COMPLETED";
    public const string achievement_1_level_is_completed = "ACHIEVEMENT_ID_1_LEVEL_IS_COMPLETED";
    public const string achievement_100_levels_on_3_stars = "ACHIEVEMENT_ID_100_LEVELS_ON_3_STARS";
    public const string achievement_20_level_is_completed = "ACHIEVEMENT_ID_20_LEVEL_IS_COMPLETED";
    public const string achievement_150_level_is_completed = "ACHIEVEMENT_ID_150_LEVEL_IS_COMPLETED";
    public const string achievement_1_level_on_3_star_for_1_jump = "ACHIEVEMENT_ID_1_LEVEL_ON_3_STAR_FOR_1_JUMP";
    public const string achievement_75_levels_on_3_stars = "ACHIEVEMENT_ID_75_LEVELS_ON_3_STARS";
    public const string achievement_75_level_is_completed = "ACHIEVEMENT_ID_75_LEVEL_IS_COMPLETED";
    public const string achievement_125_level_is_completed = "ACHIEVEMENT_ID_125_LEVEL_IS_COMPLETED";
    public const string achievement_maximum_score_for_one_level = "ACHIEVEMENT_ID_MAXIMUM_SCORE_FOR_ONE_LEVEL";
}
