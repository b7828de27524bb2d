// Stand-in for Amazon GameCircle's AGSAchievementsClient; see README. Prints "[amazon] ...".
using System;

public static class AGSAchievementsClient
{
    public static void ShowAchievementsOverlay()
    {
        Console.WriteLine("[amazon] achievements screen opened");
    }

    /// <summary>
    /// Progress 100 unlocks the achievement.
    /// </summary>
    public static void UpdateAchievementProgress(string achievementId, float progress)
    {
        if (progress >= 100)
        {
            Console.WriteLine("[amazon] achievement unlocked: " + achievementId);
        }
        else
        {
            Console.WriteLine("[amazon] achievement progress: " + achievementId + " " + progress);
        }
    }
}
