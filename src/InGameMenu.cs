/*
 * Drives the in-level menu panel for three states. PauseInit, EndGameInit and GameOverInit each
 * show the panel, choose which of the seven fixed button slots are visible (fewer in the
 * tutorial), and replay a staggered widening animation. Awake binds the slot handlers once by
 * index. Every handler except Continue is guarded by ButtonslockCoroutine, which stays non-null
 * for a short realtime lock after a click and is cleared on disable. Continue, Restart and main
 * menu hide the panel and set Time.timeScale back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameMenu : MonoBehaviour
{
    [SerializeField] Window SettingsWindow;
    [SerializeField] Window MainWindow;
    [SerializeField] EndLevelUI EndGame;
    [SerializeField] GameObject GameOver;
    [Header("Buttons")]
    [SerializeField] Button[] buttons;
    [SerializeField] float timeBetweenAnimBtn = 0.2f;
    [SerializeField] float timeAnimBtn = 0.5f;
    [SerializeField] EasingFunctions.Easing buttonsAnimation;
    [SerializeField] float fullWidthButton = 700;
    [SerializeField] GameObject VideoIndicator;
    [SerializeField] GameObject VideoIsLoadedIndicator;
    [SerializeField] GameObject VideoIsUnloadIndicator;
    [SerializeField] Text DebugText;
    [SerializeField] Ocenka Ocenka;

    [SerializeField] GameObject AdDisabledMessage;

    [SerializeField] GameObject TypeControllForTutorial;

    public bool IsTutorial
    {
        get { return Singleton<CanvasController>.Instance.IsTutorial; }
    }

    public bool LockContinueGame
    {
        // True while the window controller's current window is not MainWindow or the controller is
        // animating.
        get { return Singleton<WindowsController>.Instance.CurrentWindow != MainWindow || Singleton<WindowsController>.Instance.InAnimation; }
    }

    private void Awake()
    {
        // This slot layout is what every Init method relies on: 0 next level, 1 continue, 2
        // restart, 3 last point, 4 remove ads, 5 settings, 6 main menu. Awake runs once per
        // instance, so the listeners are added once; buttons needs at least seven entries.
        buttons[0].onClick.AddListener(NextLevelVoid);
        buttons[1].onClick.AddListener(ContinueVoid);
        buttons[2].onClick.AddListener(RestartVoid);
        buttons[3].onClick.AddListener(LastPointvVoid);
        buttons[4].onClick.AddListener(RemoveAdsVoid);
        buttons[5].onClick.AddListener(SettingsVoid);
        buttons[6].onClick.AddListener(ToMainMenuVoid);

        UpdateVideoIndicators();
    }

    private void OnEnable()
    {
        UpdateVideoIndicators();
    }

    /// <summary>
    /// Runs from both Awake and OnEnable, so the indicators are refreshed each time the panel
    /// appears. With ads disabled the whole VideoIndicator is hidden; otherwise
    /// AD.UpdateGameObjects gets the loaded and not-loaded objects.
    /// </summary>
    private void UpdateVideoIndicators()
    {
        if (PlayerProfiler.ADDisabled)
        {
            VideoIndicator.SetActive(false);
            return;
        }

        AD.UpdateGameObjects(VideoIsLoadedIndicator, VideoIsUnloadIndicator);
    }

    /// <summary>
    /// Pause state: continue, restart and main menu are shown. Outside the tutorial, last point and
    /// settings are added, and remove ads is added too when ads are enabled. Both result panels are
    /// then hidden.
    /// </summary>
    public void PauseInit()
    {
        Singleton<SoundController>.Instance.PlayBackButton();
        Time.timeScale = 0;
        gameObject.SetActive(true);
        if (IsTutorial)
        {
            buttons[0].gameObject.SetActive(false);
            buttons[1].gameObject.SetActive(true);
            buttons[2].gameObject.SetActive(true);
            buttons[3].gameObject.SetActive(false);
            buttons[4].gameObject.SetActive(false);
            buttons[5].gameObject.SetActive(false);
            buttons[6].gameObject.SetActive(true);
        }
        else
        {
            buttons[0].gameObject.SetActive(false);
            buttons[1].gameObject.SetActive(true);
            buttons[2].gameObject.SetActive(true);
            buttons[3].gameObject.SetActive(true);
            buttons[4].gameObject.SetActive(!PlayerProfiler.ADDisabled);
            buttons[5].gameObject.SetActive(true);
            buttons[6].gameObject.SetActive(true);
        }

        StartCoroutine(StartAnimationButtons());

        GameOver.SetActive(false);
        EndGame.gameObject.SetActive(false);
    }

    /// <summary>
    /// Level-complete state. Unlike the other two entry points it does not change Time.timeScale.
    /// </summary>
    public void EndGameInit()
    {
        Singleton<CanvasController>.Instance.EndGameInit = true;
        gameObject.SetActive(true);

        // At the end of the tutorial it shows next level, restart and main menu, activates
        // TypeControllForTutorial if one is assigned, unlocks the tutorial achievement and returns
        // early, so the GameOver and EndGame panels keep their previous state.
        if (IsTutorial)
        {
            buttons[0].gameObject.SetActive(true);
            buttons[1].gameObject.SetActive(false);
            buttons[2].gameObject.SetActive(true);
            buttons[3].gameObject.SetActive(false);
            buttons[4].gameObject.SetActive(false);
            buttons[5].gameObject.SetActive(false);
            buttons[6].gameObject.SetActive(true);

            StartCoroutine(StartAnimationButtons());
            if(TypeControllForTutorial != null)
            {
                TypeControllForTutorial.SetActive(true);
            }
            SDK.UnlockAchievement(GPGS.achievement_tutorial_completed);
            return;
        }
        buttons[0].gameObject.SetActive(true);
        buttons[1].gameObject.SetActive(false);
        buttons[2].gameObject.SetActive(true);
        buttons[3].gameObject.SetActive(false);
        buttons[4].gameObject.SetActive(!PlayerProfiler.ADDisabled);
        buttons[5].gameObject.SetActive(true);
        buttons[6].gameObject.SetActive(true);

        StartCoroutine(StartAnimationButtons());
        GameOver.SetActive(false);
        EndGame.gameObject.SetActive(true);

        // Passes EndLevelUI the level index, the current and total platform counts, the current
        // and maximum jump counts, and the Ocenka component.
        EndGame.Init(SceneController.CurrentLevelIndex,
                     Singleton<CanvasController>.Instance.CurrentPlatformsCount,
                     Singleton<CanvasController>.Instance.PlatformCount,
                     Singleton<CanvasController>.Instance.CurrentJumpCount,
                     Singleton<CanvasController>.Instance.MaxJumpsCount,
                     Ocenka);
    }

    /// <summary>
    /// Game-over state: it pauses scaled time, hides next level and continue, and shows the
    /// GameOver panel in place of EndGame.
    /// </summary>
    public void GameOverInit()
    {
        Time.timeScale = 0;
        gameObject.SetActive(true);

        buttons[0].gameObject.SetActive(false);
        buttons[1].gameObject.SetActive(false);
        buttons[2].gameObject.SetActive(true);
        buttons[3].gameObject.SetActive(true);
        buttons[4].gameObject.SetActive(!PlayerProfiler.ADDisabled);
        buttons[5].gameObject.SetActive(true);
        buttons[6].gameObject.SetActive(true);

        StartCoroutine(StartAnimationButtons());

        GameOver.SetActive(true);
        EndGame.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shrinks every button to width 100, then starts width animations for the active ones,
    /// timeBetweenAnimBtn realtime seconds apart and with no initial delay. Each shown button
    /// targets 20 less than the one before. For the non-tutorial pause layout with ads enabled the
    /// targets are 700, 680, 660, 640, 620 and 600.
    /// </summary>
    private IEnumerator StartAnimationButtons()
    {
        foreach (var button in buttons)
        {
            button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
        }
        
        int activeButtonsCounter = 0;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (!buttons[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            StartCoroutine(StartAnimationButton(buttons[i], fullWidthButton - (activeButtonsCounter * 20)));
            activeButtonsCounter++;
            yield return new WaitForSecondsRealtime(timeBetweenAnimBtn);
        }
    }

    /// <summary>
    /// Width animation through EasingFunctions.FunctionABS from the starting width to targetWidth
    /// over timeAnimBtn unscaled seconds. MoveTowards stops timer exactly at timeAnimBtn, which
    /// ends the loop.
    /// </summary>
    private IEnumerator StartAnimationButton(Button btn, float targetWidth)
    {
        float timer = 0;
        RectTransform btnRect = btn.GetComponent<RectTransform>();
        float currWidth = btnRect.rect.width;

        while (timer < timeAnimBtn) 
        {
            timer = Mathf.MoveTowards(timer, timeAnimBtn, Time.unscaledDeltaTime);
            float newWidth = EasingFunctions.FunctionABS(buttonsAnimation,
                                                         timer,
                                                         currWidth,
                                                         targetWidth,
                                                         timeAnimBtn);
            btnRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);

            yield return null;
        }
    }

    /// <summary>
    /// Non-null means the guarded buttons are locked; ButtonLock clears it when its wait ends, or
    /// OnDisable clears it.
    /// </summary>
    Coroutine ButtonslockCoroutine;
    /// <summary>
    /// Waits in realtime because the panel is often shown with Time.timeScale at 0.
    /// </summary>
    private IEnumerator ButtonLock(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        ButtonslockCoroutine = null;
    }

    private void NextLevelVoid()
    {
        if (ButtonslockCoroutine != null) return;
        ButtonslockCoroutine = StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        // After the tutorial it goes to scene index 1; otherwise SceneController picks the next
        // scene.
        if (Singleton<CanvasController>.Instance.IsTutorial)
        {
            SceneController.SetSceneByIndex(1);
        }
        else
        {
            SceneController.SetNextScene();
        }
    }

    /// <summary>
    /// Not guarded by the lock, so it still responds while another handler's lock is running.
    /// </summary>
    public void ContinueVoid()
    {
        Singleton<SoundController>.Instance.PlayClick();
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    private void RestartVoid()
    {
        if (ButtonslockCoroutine != null) return;
        ButtonslockCoroutine = StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        gameObject.SetActive(false);
        // Time.timeScale is global, so it is restored before the restart; otherwise the pause
        // would carry into the reloaded scene.
        Time.timeScale = 1;
        SceneController.RestartScene();
    }

    private void LastPointvVoid()
    {
        if (ButtonslockCoroutine != null) return;
        ButtonslockCoroutine = StartCoroutine(ButtonLock(0.2f));
        Singleton<SoundController>.Instance.PlayClick();

        // Revives directly with no video when ads are disabled or the player controller has no
        // saved transform. Otherwise it requests a video with RewardType.Reanimate, and a false
        // result shows AdDisabledMessage.
        if (PlayerProfiler.ADDisabled || Singleton<InputController>.Instance.PlayerController.GetSaveTransform == null)
        {
            Singleton<CanvasController>.Instance.ReanimateVoid();
        }
        else
        {
            bool adsIsExist = AD.StartShowVideo(RewardType.Reanimate);

            if (!adsIsExist)
            {
                AdDisabledMessage.SetActive(true);
            }
        }
    }

    private void SettingsVoid()
    {
        if (ButtonslockCoroutine != null) return;
        ButtonslockCoroutine = StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        Singleton<WindowsController>.Instance.CurrentWindow = SettingsWindow;
    }

    private void RemoveAdsVoid()
    {
        if (ButtonslockCoroutine != null) return;
        ButtonslockCoroutine = StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        SDK.RemoveAds();
    }

    private void ToMainMenuVoid()
    {
        if (ButtonslockCoroutine != null) return;
        ButtonslockCoroutine = StartCoroutine(ButtonLock(1));
        Singleton<SoundController>.Instance.PlayClick();
        gameObject.SetActive(false);
        Time.timeScale = 1;

        SceneController.ToMainMenuScene();
    }

    /// <summary>
    /// Deactivation halts the lock coroutine before it can reset the field. Clearing the field here
    /// stops the reopened panel from ignoring guarded clicks.
    /// </summary>
    private void OnDisable()
    {
        if (ButtonslockCoroutine != null)
        {
            StopCoroutine(ButtonslockCoroutine);
            ButtonslockCoroutine = null;
        }
    }
}
