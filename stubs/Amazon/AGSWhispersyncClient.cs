// Stand-in for Amazon GameCircle's Whispersync (AGSWhispersyncClient, the cloud copy of game
// data); see README. The data under key K is the file amazon_K.dat under
// Application.persistentDataPath, so it outlives save.dat; answers come on a later frame.
using System;
using System.IO;
using StandIns;
using UnityEngine;

public static class AGSWhispersyncClient
{
    /// <summary>
    /// Answers the bytes kept under key, or null when there are none.
    /// </summary>
    public static void ReadData(string key, Action<byte[]> callback)
    {
        string path = PathOf(key);
        byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : null;
        Later.Call(() =>
        {
            Console.WriteLine("[amazon] cloud read: " + key + (data == null ? " (none)" : " (" + data.Length + " bytes)"));
            callback(data);
        });
    }

    /// <summary>
    /// Written at once; the synced message comes on a later frame.
    /// </summary>
    public static void WriteData(string key, byte[] data)
    {
        File.WriteAllBytes(PathOf(key), data);
        Later.Call(() => Console.WriteLine("[amazon] cloud written: " + key + " (" + data.Length + " bytes)"));
    }

    private static string PathOf(string key)
    {
        return Path.Combine(Application.persistentDataPath, "amazon_" + key + ".dat");
    }
}
