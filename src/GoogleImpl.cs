/*
 * Sends the game-service calls to Google Play Games services. Activate followed by Authenticate
 * signs the player in and passes the result on. Achievements and the high-score leaderboard use
 * the platform's own screens. The save is written and read as the binary saved game "cloud", with
 * the bytes made and read by SDK.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Impl over Google Play Games services; the cloud copy is the saved game "cloud".
/// </summary>
public class GoogleImpl : Impl
{
    private const string SavedGameName = "cloud";

    public void InitSDK(Action<bool> callBack)
    {
        PlayGamesPlatform.Activate();
        // The callback receives the real sign-in result, so false reaches the caller when
        // authentication fails.
        PlayGamesPlatform.Instance.Authenticate((success) =>
        {
            if (callBack != null)
            {
                callBack(success);
            }
        });
    }

    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public void ShowLeaderBoard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGS.leaderboard_high_score);
    }

    public void UnlockAchievement(string achivKey)
    {
        // 100.0 is full progress, which unlocks the achievement; no result callback is given.
        PlayGamesPlatform.Instance.ReportProgress(achivKey, 100.0, null);
    }

    public void ReportScore(long score)
    {
        PlayGamesPlatform.Instance.ReportScore(score, GPGS.leaderboard_high_score, null);
    }

    public void RemoveAds()
    {
        // Goes through the same Unity IAP route as the Amazon side; nothing happens when no
        // PurchaseManager exists.
        if (Singleton<PurchaseManager>.Instance != null)
        {
            Singleton<PurchaseManager>.Instance.BuyRemoveAds();
        }
    }

    public void SaveData()
    {
        // With a null callback, the outcome of the write is never observed.
        PlayGamesPlatform.Instance.SavedGame.WriteBinaryData(SavedGameName, SDK.SaveToBytes(), null);
    }

    /// <summary>
    /// The answer comes later; the CloudSave setter merges it into the local save.
    /// </summary>
    public void LoadData()
    {
        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(SavedGameName, (status, data) =>
        {
            // A failed read sets CloudSave to null, the same value SaveFromBytes gives for empty
            // or unreadable data, so the setter sees one "no cloud copy" case.
            if (status == SavedGameRequestStatus.Success)
            {
                PlayerProfiler.CloudSave = SDK.SaveFromBytes(data);
            }
            else
            {
                PlayerProfiler.CloudSave = null;
            }
        });
    }
}
