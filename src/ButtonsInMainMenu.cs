/*
 * Runs the main menu. Init clears and rebinds every click handler, chooses which button slots are
 * shown depending on whether ads are disabled, pauses scaled time, and can play a staggered
 * widening animation. The animations count unscaled time because Init sets Time.timeScale to 0.
 * All click handlers share the Buttonslock flag, which ButtonLock raises for one realtime second,
 * so further clicks in that second are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonsInMainMenu : Window
{
    [SerializeField] Window ShowWindowWhenStartGamePressed;
    [SerializeField] Window ShowWindowWhenSettingsPressed;
    [SerializeField] Window ShowWindowWhenLiderBoard;
    [SerializeField] float timeBetweenAnimBtn = 0.2f;
    [SerializeField] float timeAnimBtn = 0.5f;
    [SerializeField] EasingFunctions.Easing buttonsAnimation;
    [SerializeField] float fullWidthButton = 700;
    [Header("Buttons")]
    [SerializeField] Button[] buttons;
    [SerializeField] LC_text[] buttonsTexts;
    [SerializeField] string[] lcKeys;
    [SerializeField] Button Achievements;
    [SerializeField] Button LeaderBoard;
    [SerializeField]Text TotalScore;
    bool Buttonslock;

    protected override void Awake()
    {
        base.Awake();
        
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Can be called again, because listeners are removed before being added and so never stack up.
    /// It indexes buttons and buttonsTexts up to 3 and lcKeys up to 3, so each needs at least four
    /// entries.
    /// </summary>
    public void Init(bool withoutAnimation = false) 
    {
        foreach (var button in buttons)
        {
            button.onClick.RemoveAllListeners();
        }
        Achievements.onClick.RemoveAllListeners();
        LeaderBoard.onClick.RemoveAllListeners();

        // The start-game window is activated, and if it carries LevelsUI its Init coroutine runs
        // on this component rather than on that window.
        ShowWindowWhenStartGamePressed.gameObject.SetActive(true);
        LevelsUI lUI = ShowWindowWhenStartGamePressed.gameObject.GetComponent<LevelsUI>();
        if (lUI != null)
        {
            StartCoroutine(lUI.Init());
        }

        // Scaled time stops here, so the animations and ButtonLock below must count unscaled or
        // realtime seconds.
        Time.timeScale = 0;
        gameObject.SetActive(true);
        initButton(buttons[0], buttonsTexts[0], lcKeys[0], StartGameVoid);

        // With ads disabled the remove-ads slot is dropped: settings and quit move up to slots 1
        // and 2, lcKeys[1] is not used, and slot 3 is hidden.
        if (PlayerProfiler.ADDisabled)
        {
            initButton(buttons[1], buttonsTexts[1], lcKeys[2], SettingsVoid);
            initButton(buttons[2], buttonsTexts[2], lcKeys[3], QuitVoid);
            buttons[3].gameObject.SetActive(false);
        }
        else
        {
            initButton(buttons[1], buttonsTexts[1], lcKeys[1], RemoveAds);
            initButton(buttons[2], buttonsTexts[2], lcKeys[2], SettingsVoid);
            initButton(buttons[3], buttonsTexts[3], lcKeys[3], QuitVoid);
        }

        initButton(Achievements, ShowAchievementsVoid);
        initButton(LeaderBoard, ShowLiderBoardVoid);

        if (!withoutAnimation)
        {
            StartCoroutine(StartAnimationButtons());
        }
        TotalScore.text = PlayerProfiler.TotalScore.ToString();
    }

    private void initButton(Button button, LC_text lcText, string lcKey, UnityEngine.Events.UnityAction action)
    {
        lcText.Init(lcKey);
        button.onClick.AddListener(action);
        button.gameObject.SetActive(true);
    }

    private void initButton(Button button, UnityEngine.Events.UnityAction action)
    {
        button.onClick.AddListener(action);
        button.gameObject.SetActive(true);
    }

    /// <summary>
    /// Collapses every button to width 100, waits half a second through CorHelper, then starts one
    /// width animation per active button, each timeBetweenAnimBtn after the one before. Target
    /// widths drop by 20 per shown button: with fullWidthButton 700 they are 700, 680, 660 and 640.
    /// A hidden slot is skipped and does not advance counter.
    /// </summary>
    private IEnumerator StartAnimationButtons()
    {
        foreach (var button in buttons)
        {
            button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
        }

        yield return StartCoroutine(CorHelper.WaitForSecondsUnscaleTime(0.5f));

        int counter = 0;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (!buttons[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            StartCoroutine(StartAnimationButton(buttons[i], fullWidthButton - (counter * 20)));

            yield return StartCoroutine(CorHelper.WaitForSecondsUnscaleTime(timeBetweenAnimBtn));
            counter++;
        }
    }

    /// <summary>
    /// Feeds EasingFunctions.FunctionABS the elapsed time, the starting width, targetWidth and
    /// timeAnimBtn. MoveTowards clamps timer at timeAnimBtn, so the last frame uses exactly the end
    /// time and the loop exits; with timeAnimBtn 0 no frame runs.
    /// </summary>
    private IEnumerator StartAnimationButton(Button btn, float targetWidth)
    {
        float timer = 0;
        RectTransform btnRectTransform = btn.GetComponent<RectTransform>();
        float currWidth = btnRectTransform .rect.width;

        while (timer < timeAnimBtn) 
        {
            timer = Mathf.MoveTowards(timer, timeAnimBtn, Time.unscaledDeltaTime);
            float newWidth = EasingFunctions.FunctionABS(buttonsAnimation,
                                                         timer,
                                                         currWidth,
                                                         targetWidth,
                                                         timeAnimBtn);
            btnRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);

            yield return null;
        }
    }

    /// <summary>
    /// Realtime wait, since scaled time is stopped while the menu is open.
    /// </summary>
    private IEnumerator ButtonLock(float time)
    {
        Buttonslock = true;
        yield return new WaitForSecondsRealtime(time);
        Buttonslock = false;
    }
    /// <summary>
    /// Each handler ignores clicks while locked, locks for one second, plays the click sound, then
    /// acts; here the act is making the start-game window current in WindowsController.
    /// </summary>
    public void StartGameVoid() 
    {
        if (Buttonslock) return;
        StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        Singleton<WindowsController>.Instance.CurrentWindow = ShowWindowWhenStartGamePressed;
    }

    private void ShowLiderBoardVoid()
    {
        if (Buttonslock) return;
        StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        SDK.ShowLeaderBoard();
    }

    private void ShowAchievementsVoid()
    {
        if (Buttonslock) return;
        StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        SDK.ShowAchievements();
    }
    private void RemoveAds()
    {
        if (Buttonslock) return;
        StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        SDK.RemoveAds();
    }
    private void SettingsVoid()
    {
        if (Buttonslock) return;
        StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        Singleton<WindowsController>.Instance.CurrentWindow = ShowWindowWhenSettingsPressed;
    }

    private void QuitVoid()
    {
        if (Buttonslock) return;
        StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        Application.Quit();
    }

    /// <summary>
    /// Uses the same lock as the menu buttons but plays no click sound and is not bound in Init.
    /// </summary>
    public void SetNexLanguage()
    {
        if (Buttonslock) return;
        StartCoroutine(ButtonLock(1));
        LocalizationController.SetNextLanguage();
    }
}
