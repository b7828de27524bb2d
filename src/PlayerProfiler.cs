/*
 * Keeps the player's progress in a static SaveClass that is binary-serialized to save.dat under
 * persistentDataPath and can be merged with a cloud copy. Init loads the file once, tops up the
 * level list to match the build's scenes and caches the total score. The getters and setters then
 * work on the in-memory save and only raise needSave, so nothing reaches disk until SaveToFile
 * runs and hands the upload to SDK.SaveData. Sound, music, control and first-start settings live
 * in PlayerPrefs, not in the save file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

// класс для работы с локальными сохранениями SaveClass
// Init функция для первой инициализации сохранения.

public class PlayerProfiler
{
    #region SaveClass

    /// <summary>
    /// BinaryFormatter requires [Serializable] on this root class and on the nested level class.
    /// </summary>
    [Serializable]
    public class SaveClass
    {
        [Serializable]
        public class SaveLevel
        {
            /// <summary>
            /// Every lookup matches on this level number; CreateNewSave numbers entries from 1 up
            /// to the build's scene count minus 2.
            /// </summary>
            public int index;
            public bool isUnlocked;
            public int starCount;
            public int score;
        }
        public bool adDisabled;
        public List<SaveLevel> levels = new List<SaveLevel>();
        public double timeInGame;
        public bool isCheater;

        public long TotalScore()
        {
            // A long accumulator keeps the sum of many int scores from overflowing.
            long totalScore = 0;
            foreach (var level in levels)
            {
                totalScore += level.score;
            }

            return totalScore;
        }

    }

    #endregion

    private static bool adDisabled = false;
    public static bool ADDisabled {
        get
        {
            // The stored value is used until PurchaseManager is initialized. The first read after
            // that asks the store once, caches the answer and copies it into Save, and later reads
            // return the cache.
            if (!adDisabledLoadFromManager)
            {
                if ( Singleton<PurchaseManager>.Instance != null && Singleton<PurchaseManager>.Instance.IsInitialized() )
                {
                    adDisabled = PurchaseManager.CheckBuyRemoveAds();
                    adDisabledLoadFromManager = true;
                    Save.adDisabled = adDisabled;
                }
                else
                {
                    adDisabled = Save.adDisabled;
                }
            }
            return adDisabled;
        }
        set {
            adDisabled = value;
            Save.adDisabled = value;
        }
    }
    private static bool adDisabledLoadFromManager = false;

    public static bool IsCheater {
        get { return Save.isCheater; } 
        set { Save.isCheater = value; }
    }
    /// <summary>
    /// This is the cached sum of level scores, refreshed by UpdateTotalScore after loads, merges
    /// and score changes.
    /// </summary>
    public static long TotalScore { get; private set; }

    private static string SavePath { get { return Application.persistentDataPath + "/save.dat"; } }
    private static SaveClass save;
    private static double timer = 0;
    public static SaveClass Save {
        get
        {
            if (save == null)
            {
                save = new SaveClass();
            }
            return save;
        }
        set { save = value; }
    }
    private static SaveClass cloudSave;
    public static SaveClass CloudSave {
        get { return cloudSave; }
        // A null cloud copy becomes an empty save and is not merged; any other value is merged
        // into the local save right away.
        set
        {
            if (value == null)
            {
                cloudSave = new SaveClass();
            }
            else
            {
                cloudSave = value;
                CheckSaves(Save, CloudSave);
            }          
        }
    }

    private static void CheckSaves(SaveClass localSave, SaveClass cloudSave)
    {
        int cloudLevelCount = cloudSave.levels.Count(l => l.isUnlocked);
        int localLevelCount = localSave.levels.Count(l => l.isUnlocked);
        // A merge happens only if the cloud has more than one unlocked level and beats the local
        // save on unlocked count or on total score. Cloud with 7 unlocked and 800 points against
        // local with 5 and 1000 merges, while cloud with 3 and 500 against local with 5 and 1000
        // does not.
        if (cloudSave != null && cloudLevelCount > 1 && !(cloudLevelCount <= localLevelCount && cloudSave.TotalScore() <= localSave.TotalScore()))
        {
            SaveClass newSave = new SaveClass();
            // Levels are paired by list position, not by their index field. The longer list sets
            // the length, and past the end of the shorter list the other side's entry is taken as
            // it is.
            int maxLength = UnityEngine.Mathf.Max(localSave.levels.Count, cloudSave.levels.Count);
            for (int i = 0; i < maxLength; i++)
            {
                SaveClass.SaveLevel level = new SaveClass.SaveLevel();
                if (localSave.levels.Count < i + 1)
                {
                    level = cloudSave.levels[i];
                }
                else if (cloudSave.levels.Count < i + 1)
                {
                    level = localSave.levels[i];
                }
                else
                {
                    // Where both sides have an entry, unlock is ORed and score and stars take the
                    // larger value, so neither side's progress is lost.
                    level.index = localSave.levels[i].index;
                    level.isUnlocked = localSave.levels[i].isUnlocked || cloudSave.levels[i].isUnlocked;
                    level.score = Mathf.Max(localSave.levels[i].score, cloudSave.levels[i].score);
                    level.starCount = Mathf.Max(localSave.levels[i].starCount, cloudSave.levels[i].starCount);
                }
                newSave.levels.Add(level);
            }

            newSave.adDisabled = localSave.adDisabled || cloudSave.adDisabled;
            newSave.isCheater = localSave.isCheater || cloudSave.isCheater;
            newSave.timeInGame = localSave.timeInGame > cloudSave.timeInGame ? localSave.timeInGame : cloudSave.timeInGame;
            Save = newSave;
            // Writes the merged save locally without starting another cloud upload, then
            // recomputes the total.
            PlayerProfiler.SaveToFile(false, false);
            UpdateTotalScore();

            var buttonsInMainMenu = GameObject.FindObjectOfType<ButtonsInMainMenu>();

            if (buttonsInMainMenu != null)
            {
                buttonsInMainMenu.Init(true);
            }
        }
    }

    /// <summary>
    /// Runs only once because of the guard. UpdateTotalScore must follow LoadFromFile, since the
    /// total is read from the loaded save.
    /// </summary>
    public static void Init()
    {
        if (inited)
        {
            return;
        }

        LoadFromFile();
        inited = true;
        UpdateTotalScore();
    }

    static bool inited = false;

    // создает новое сохранение
    private static void CreateNewSave(bool saveToFile = true)
    {
        var save = Save != null ? Save : new SaveClass();
        // Appends only the levels the save lacks: an empty save starts at 1 and one with 5 entries
        // starts at 6. With 10 scenes in the build the loop stops before 9, so an empty save gets
        // levels 1 to 8.
        int startIndex = Save.levels.Count == 0 ? 1 : Save.levels.Count + 1;
        for (int i = startIndex; i < UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings - 1; i++)
        {
            var level = new SaveClass.SaveLevel();
            level.index = i;
            // Only level 1 starts unlocked, and only when the list was empty, because appended
            // entries begin above 1.
            level.isUnlocked = i == 1;
            level.starCount = 0;
            save.levels.Add(level);
        }
        
        Save = save;
        if (saveToFile)
        {
            SaveToFile(false, false);
        }
    }

    private static bool needSave = false;

    // Сохраняет класс SaveClass в файл
    public static void SaveToFile(bool needCheckFlag = false, bool needCloudSave = true)
    {
        // With needCheckFlag set, the write is skipped unless a setter marked a change; without it
        // the save is always written.
        if (needCheckFlag && !needSave)
        {
            return;
        }

        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        using (System.IO.FileStream file = new System.IO.FileStream(SavePath, System.IO.FileMode.OpenOrCreate))
        {
            bf.Serialize(file, Save);
        }
        // The cloud upload is skipped for a profile flagged as cheater and when the caller opts
        // out, as CheckSaves does after a merge.
        if (!IsCheater && needCloudSave)
        {
            SDK.SaveData();
        }
    }

    // Загружает класс SaveClass из файла
    public static void LoadFromFile()
    {
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        bool unreadable = false;
        // OpenOrCreate turns a missing file into an empty one, so a first start lands in the catch
        // with length 0.
        using (System.IO.FileStream file = new System.IO.FileStream(SavePath, System.IO.FileMode.OpenOrCreate))
        {
            try
            {
                Save = (SaveClass)bf.Deserialize(file);
            }
            catch (Exception e)
            {
                Save = new SaveClass();                
                // An empty file is a first start; a save that holds data but can't be read is
                // reported and not written over by the new one, so the failure erases nothing.
                unreadable = file.Length > 0;
                if (unreadable)
                {
                    Debug.LogError("PlayerProfiler: save.dat could not be read: " + e.Message);
                }
            }

        }
        // Missing levels are added in every case, but the file is written only if the old one was
        // not unreadable.
        CreateNewSave(!unreadable);
        timer = Save.timeInGame;
    }

    public static bool FirstStart {
        get {
            // An absent key reads as 0, so a fresh install counts as a first start. Setting true
            // stores 0 and setting false stores 1.
            return PlayerPrefs.GetInt("NotFirstStart") <= 0;
        }
        set {
            PlayerPrefs.SetInt("NotFirstStart", value ? 0 : 1);
        }
    }

    // Количество звезд на уровне 
    public static int GetStarsCount(int index)
    {
        int ret = 0;
        var level = Save.levels.Find(l => l.index == index);
        if (level != null)
        {
            ret = level.starCount;
        }

        return ret;
    }

    // Устанавливает количество очков на уровне
    public static void SetScore(int index, int score, bool ignoreMaxScore = false)
    {
        var level = Save.levels.Find(l => l.index == index);
        if (level != null)
        {
            // Only a higher score replaces the stored one unless ignoreMaxScore is set. The
            // comparison uses the raw value, which is then clamped to 0..MaxScore, so with a
            // MaxScore of 1000 a score of 1500 is stored as 1000.
            if (ignoreMaxScore || level.score < score)
            {
                score = Mathf.Clamp(score, 0, B.GameSettings.MaxScore);

                level.score = score;
                // The change stays in memory, and the refreshed total is reported through
                // SDK.ReportScore.
                needSave = true;
                UpdateTotalScore();
                SDK.ReportScore(PlayerProfiler.TotalScore);
            }
        }
    }

    // Устанавливает кол-во полученных звезд
    public static void SetStarsCount(int index, int countStars, bool ignoreMaxStars = false)
    {
        var level = Save.levels.Find(l => l.index == index);
        if (level != null)
        {
            // Stars follow the same keep-the-best rule without clamping, and each change rechecks
            // the three-star achievements.
            if (ignoreMaxStars || level.starCount < countStars)
            {
                level.starCount = countStars;
                needSave = true;
                UnlockAchievementsLevelsWithStars();
            }
        }
    }

    // Возвращает счет на уровне
    public static int GetScore(int index)
    {
        int ret = 0;
        var level = Save.levels.Find(l => l.index == index); 
        if (level != null)
        {
            // Reading a stored score above MaxScore flags the profile as cheater, which stops
            // SaveToFile from uploading to the cloud.
            if (level.score > B.GameSettings.MaxScore)
            {
                IsCheater = true;
            }
            ret = level.score;
        }

        return ret;
    }

    // Открыт ли уровень?
    public static bool GetUnlockLevel(int index)
    {
        // Level 1 counts as unlocked even if the save has no entry for it.
        if (index == 1)
        {
            return true;
        }
        bool ret = false;
        var level = Save.levels.Find(l => l.index == index);
        if (level != null)
        {
            ret = level.isUnlocked;
        }

        return ret;
    }

    // Установить открыт ли уровень
    public static void SetUnlockLevel(int index, bool unlocked = true)
    {
        var level = Save.levels.Find(l => l.index == index);
        if (level != null && level.isUnlocked != unlocked)
        {
            level.isUnlocked = unlocked;
            needSave = true;
        }
    }

    /// <summary>
    /// Unlocks a completion achievement only for the exact level numbers listed; any other level
    /// does nothing.
    /// </summary>
    public static void UnlockAchievementsEndLevel(int cuurentIndex)
    {
        switch (cuurentIndex)
        {
            case 1:
                SDK.UnlockAchievement(GPGS.achievement_1_level_is_completed);
                break;
            case 20:
                SDK.UnlockAchievement(GPGS.achievement_20_level_is_completed);
                break;
            case 50:
                SDK.UnlockAchievement(GPGS.achievement_50_level_is_completed);
                break;
            case 75:
                SDK.UnlockAchievement(GPGS.achievement_75_level_is_completed);
                break;
            case 100:
                SDK.UnlockAchievement(GPGS.achievement_100_level_is_completed);
                break;
            case 125:
                SDK.UnlockAchievement(GPGS.achievement_125_level_is_completed);
                break;
            case 150:
                SDK.UnlockAchievement(GPGS.achievement_150_level_is_completed);
                break;
        }
    }
    static void UnlockAchievementsLevelsWithStars()
    {
        // Counts levels with exactly three stars and fires only when that count equals a
        // threshold, so reaching 20 unlocks one achievement and 21 unlocks nothing. This is why it
        // is called on every star change.
        switch (Save.levels.Count(l => l.starCount == 3))
        {
            case 20:
                SDK.UnlockAchievement(GPGS.achievement_20_levels_on_3_stars);
                break;
            case 50:
                SDK.UnlockAchievement(GPGS.achievement_50_levels_on_3_stars);
                break;
            case 75:
                SDK.UnlockAchievement(GPGS.achievement_75_levels_on_3_stars);
                break;
            case 100:
                SDK.UnlockAchievement(GPGS.achievement_100_levels_on_3_stars);
                break;
            case 125:
                SDK.UnlockAchievement(GPGS.achievement_125_levels_on_3_stars);
                break;
            case 150:
                SDK.UnlockAchievement(GPGS.achievement_150_levels_on_3_stars);
                break;
        }
    }

    private static void UpdateTotalScore()
    {
        TotalScore = Save.TotalScore();
    }
    public static AcelSupport ControlSetting {
        get {
            // Stored ids 0, 1 and 2 map to full, half and off. A missing key reads as 0, and any
            // unknown id falls back to FullAcel.
            switch (PlayerPrefs.GetInt("ControlSettings"))
            {
                case 0:
                    return AcelSupport.FullAcel;
                case 1:
                    return AcelSupport.HalfAcel;
                case 2:
                    return AcelSupport.OffAcel;
                default:
                    return AcelSupport.FullAcel;
            }
        }
        set {
            // FullAcel, and any value not listed in the switch, is stored as 0.
            int id = 0;
            switch (value)
            {
                case AcelSupport.HalfAcel:
                    id = 1;
                    break;
                case AcelSupport.OffAcel:
                    id = 2;
                    break;
            }

            PlayerPrefs.SetInt("ControlSettings", id);

            // The live InputController, if one exists, is told to pick up the new setting.
            if (Singleton<InputController>.Instance)
            {
                Singleton<InputController>.Instance.UpdateAccelerometrEnabled();
            }
        }
    }
    public static bool MuteSound {
        // Mute flags default to off when their key is absent.
        get { return PlayerPrefs.GetInt("MuteSound", 0) != 0; }
        set { PlayerPrefs.SetInt("MuteSound", value ? 1 : 0); }
    }
    public static bool MuteMusic {
        get { return PlayerPrefs.GetInt("MuteMusic", 0) != 0; }
        set { PlayerPrefs.SetInt("MuteMusic", value ? 1 : 0); }
    }
}
