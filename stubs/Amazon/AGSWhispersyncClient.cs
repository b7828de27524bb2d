// Stand-in for Amazon GameCircle's Whispersync (AGSWhispersyncClient, the cloud copy of game
// data); see README. The data under key K is the file amazon_K.dat under
// Application.persistentDataPath, so it outlives save.dat; answers come on a later frame.
using System;
using StandIns;

public static class AGSWhispersyncClient
{
    /// <summary>
    /// Answers the bytes kept under key, or null when there are none.
    /// </summary>
    public static void ReadData(string key, Action<byte[]> callback)
    {
        CloudFile.Read("amazon", key, callback);
    }

    /// <summary>
    /// Written at once; the synced message comes on a later frame.
    /// </summary>
    public static void WriteData(string key, byte[] data)
    {
        CloudFile.Write("amazon", key, data, null);
    }
}
