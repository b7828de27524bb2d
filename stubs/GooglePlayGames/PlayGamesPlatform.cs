// Stand-in for the Google Play Games plugin's GooglePlayGames.PlayGamesPlatform (sign-in,
// achievements, leaderboards, saved games); see README. Sign-in always succeeds; what it does
// is printed as "[google] ...".
using System;
using GooglePlayGames.BasicApi.SavedGame;
using StandIns;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly SavedGameClient savedGame = new SavedGameClient();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public SavedGameClient SavedGame
        {
            get { return savedGame; }
        }

        /// <summary>
        /// The answer comes on a later frame.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Later.Call(() =>
            {
                Console.WriteLine("[google] signed in");
                if (callback != null)
                {
                    callback(true);
                }
            });
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[google] achievements screen opened");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine("[google] leaderboard screen opened: " + leaderboardId);
        }

        /// <summary>
        /// Progress 100 unlocks the achievement.
        /// </summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (progress >= 100)
            {
                Console.WriteLine("[google] achievement unlocked: " + achievementId);
            }
            else
            {
                Console.WriteLine("[google] achievement progress: " + achievementId + " " + progress);
            }
            Answer(callback);
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            Console.WriteLine("[google] score reported: " + score + " to " + leaderboardId);
            Answer(callback);
        }

        private static void Answer(Action<bool> callback)
        {
            if (callback != null)
            {
                Later.Call(() => callback(true));
            }
        }
    }
}
