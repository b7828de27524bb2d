using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Static front for the store's game services: InitSDK picks the Impl for the store and signs in;
/// every other call goes to that Impl (Google's, the default store, when a scene is played without
/// the loading scene).
/// </summary>
public static class SDK
{
    private static Impl impl;

    private static Impl Current
    {
        get { return impl ?? (impl = new GoogleImpl()); }
    }

    public static void InitSDK(SdkTypes type, Action<bool> callBack)
    {
        if (type == SdkTypes.Amazon)
        {
            impl = new AmazonImpl();
        }
        else
        {
            impl = new GoogleImpl();
        }
        impl.InitSDK(callBack);
    }

    public static void ShowAchievements()
    {
        Current.ShowAchievements();
    }

    public static void ShowLeaderBoard()
    {
        Current.ShowLeaderBoard();
    }

    public static void UnlockAchievement(string achivKey)
    {
        Current.UnlockAchievement(achivKey);
    }

    public static void ReportScore(long score)
    {
        Current.ReportScore(score);
    }

    public static void RemoveAds()
    {
        Current.RemoveAds();
    }

    public static void SaveData()
    {
        Current.SaveData();
    }

    public static void LoadData()
    {
        Current.LoadData();
    }

    /// <summary>
    /// PlayerProfiler.Save serialized as save.dat is, for the cloud copy.
    /// </summary>
    public static byte[] SaveToBytes()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (MemoryStream stream = new MemoryStream())
        {
            bf.Serialize(stream, PlayerProfiler.Save);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// The save held in a cloud copy, or null when there is none or it can't be read.
    /// </summary>
    public static PlayerProfiler.SaveClass SaveFromBytes(byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return null;
        }
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream(data))
            {
                return (PlayerProfiler.SaveClass)bf.Deserialize(stream);
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
}
