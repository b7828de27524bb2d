/*
 * Sends the game-service calls to Amazon GameCircle. Sign-in waits for the service-ready event and
 * then reports success. Achievements and the high-score leaderboard open GameCircle's overlays,
 * and the save travels to and from Whispersync as bytes that SDK produces and reads.
 */
using System;

/// <summary>
/// Impl over Amazon GameCircle; the cloud copy is Whispersync's key "cloud".
/// </summary>
public class AmazonImpl : Impl
{
    private const string CloudKey = "cloud";
    private Action<bool> signInCallBack;

    public void InitSDK(Action<bool> callBack)
    {
        // Kept in a field because the ready event passes no arguments; OnServiceReady calls it
        // with true in every case.
        signInCallBack = callBack;
        AGSClient.ServiceReadyEvent += OnServiceReady;
        AGSClient.Init();
    }

    private void OnServiceReady()
    {
        // Unsubscribing first means each InitSDK fires the callback once.
        AGSClient.ServiceReadyEvent -= OnServiceReady;
        if (signInCallBack != null)
        {
            signInCallBack(true);
        }
    }

    public void ShowAchievements()
    {
        AGSAchievementsClient.ShowAchievementsOverlay();
    }

    public void ShowLeaderBoard()
    {
        AGSLeaderboardsClient.ShowLeaderboardsOverlay(GPGS.leaderboard_high_score);
    }

    public void UnlockAchievement(string achivKey)
    {
        // Progress 100 is full progress, which unlocks the achievement.
        AGSAchievementsClient.UpdateAchievementProgress(achivKey, 100f);
    }

    public void ReportScore(long score)
    {
        AGSLeaderboardsClient.SubmitScore(GPGS.leaderboard_high_score, score);
    }

    public void RemoveAds()
    {
        if (Singleton<PurchaseManager>.Instance != null)
        {
            Singleton<PurchaseManager>.Instance.BuyRemoveAds();
        }
    }

    public void SaveData()
    {
        AGSWhispersyncClient.WriteData(CloudKey, SDK.SaveToBytes());
    }

    /// <summary>
    /// The answer comes later; the CloudSave setter merges it into the local save.
    /// </summary>
    public void LoadData()
    {
        AGSWhispersyncClient.ReadData(CloudKey, (data) =>
        {
            // SaveFromBytes returns null for empty or unreadable data, so CloudSave may be set to
            // null here.
            PlayerProfiler.CloudSave = SDK.SaveFromBytes(data);
        });
    }
}
