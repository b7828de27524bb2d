// Stand-in for the Google Play Games plugin's saved games (GooglePlayGames.BasicApi.SavedGame);
// see README. A saved game named N is the file google_N.dat under Application.persistentDataPath,
// so it outlives save.dat; answers come on a later frame, as over a network.
using System;
using StandIns;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success
    }

    public class SavedGameClient
    {
        /// <summary>
        /// Answers the saved game's bytes, or null when there is none.
        /// </summary>
        public void ReadBinaryData(string name, Action<SavedGameRequestStatus, byte[]> callback)
        {
            CloudFile.Read("google", name, data => callback(SavedGameRequestStatus.Success, data));
        }

        /// <summary>
        /// Written at once; the answer comes on a later frame.
        /// </summary>
        public void WriteBinaryData(string name, byte[] data, Action<SavedGameRequestStatus> callback)
        {
            CloudFile.Write("google", name, data, () =>
            {
                if (callback != null)
                {
                    callback(SavedGameRequestStatus.Success);
                }
            });
        }
    }
}
