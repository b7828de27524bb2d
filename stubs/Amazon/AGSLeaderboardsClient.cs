// Stand-in for Amazon GameCircle's AGSLeaderboardsClient; see README. Prints "[amazon] ...".
using System;

public static class AGSLeaderboardsClient
{
    public static void ShowLeaderboardsOverlay(string leaderboardId)
    {
        Console.WriteLine("[amazon] leaderboard screen opened: " + leaderboardId);
    }

    public static void SubmitScore(string leaderboardId, long score)
    {
        Console.WriteLine("[amazon] score reported: " + score + " to " + leaderboardId);
    }
}
