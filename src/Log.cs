/*
 * Shows an on-screen debug log on the Log singleton. The static i, w and e methods append white,
 * yellow and red rich-text lines to a Text field, and Unity errors and exceptions are routed into
 * e. At wake, the serialized EnableLog flag decides whether the text and its three buttons appear
 * and whether the log hook is attached. DisableLog detaches the hook and hides them at runtime. A
 * reset button clears the score, stars and unlock state for a range of levels and writes the save.
 */
using UnityEngine;
using UnityEngine.UI;

public class Log : Singleton<Log>
{
    [SerializeField]
    protected Text DebugText;
    [SerializeField]
    protected Button ClearButton;
    [SerializeField]
    protected Button DisableLogButton;
    [SerializeField]
    protected Button ResetLevelsButton;
    [SerializeField]
    protected bool EnableLog = true;
    [SerializeField]
    protected int levelreset = 130;

    protected override void AwakeSingleton()
    {
        ClearButton.onClick.AddListener(()=> DebugText.text = string.Empty);

        DebugText.gameObject.SetActive(EnableLog);
        ClearButton.gameObject.SetActive(EnableLog);
        DisableLogButton.gameObject.SetActive(EnableLog);
        ResetLevelsButton.gameObject.SetActive(EnableLog);

        if (EnableLog)
        {
            Application.logMessageReceived += HandleLog;
            DisableLogButton.onClick.AddListener(DisableLog);
            ResetLevelsButton.onClick.AddListener(ResetLevels);
        }
    }

    void ResetLevels()
    {
        // With levelreset at its default of 130, levels 130 through 165 are reset. The ignore
        // flags push the zero values past the keep-the-best checks in SetScore and SetStarsCount.
        for (int i = levelreset; i < 166; i++)
        {
            PlayerProfiler.SetScore(i, 0, true);
            PlayerProfiler.SetStarsCount(i, 0, true);
            PlayerProfiler.SetUnlockLevel(i, false);
        }
        // Writes without checking the change flag and also requests a cloud upload.
        PlayerProfiler.SaveToFile(false, true);
    }

    private void DisableLog()
    {
        Application.logMessageReceived -= HandleLog;
        EnableLog = false;
        DebugText.gameObject.SetActive(EnableLog);
        ClearButton.gameObject.SetActive(EnableLog);
        DisableLogButton.gameObject.SetActive(EnableLog);

        ResetLevelsButton.gameObject.SetActive(EnableLog);
    }

    void HandleLog(string message, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            // Message and stack trace are joined into one red entry.
            e(message + "\n" + stackTrace);
        }
    }

    public static void i(string message)
    {
        // Each writer returns early once the log is disabled, so the text stops growing after
        // DisableLog.
        if (!Singleton<Log>.Instance.EnableLog)
        {
            return;
        }
        Singleton<Log>.Instance.DebugText.text += string.Format("\n<color={0}>{1}</color>", ColorUtility.ToHtmlStringRGB(Color.white), message);
    }

    public static void w(string message)
    {
        if (!Singleton<Log>.Instance.EnableLog)
        {
            return;
        }
        Singleton<Log>.Instance.DebugText.text += string.Format("\n<color={0}>{1}</color>", ColorUtility.ToHtmlStringRGB(Color.yellow), message);
    }

    public static void e(string message)
    {
        if (!Singleton<Log>.Instance.EnableLog)
        {
            return;
        }
        Singleton<Log>.Instance.DebugText.text += string.Format("\n<color={0}>{1}</color>", ColorUtility.ToHtmlStringRGB(Color.red), message);
    }
}
