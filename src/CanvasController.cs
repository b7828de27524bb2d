/*
 * Holds per-level HUD and scoring state: it counts touched platforms and jumps, times the level,
 * and rebuilds listed objects when the player is revived. At wake it counts objects tagged
 * PlatformNeedTouch and fills both counter texts. Start then clones each reanimate object and
 * hides the original as a template. ReanimateVoid, reached from the ad reward path, swaps each
 * clone for a fresh copy and calls the player's Reanimate, or restarts the scene if no saved
 * transform exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : Singleton<CanvasController> {
    [SerializeField] private InGameMenu inGameMenu = default;

    [SerializeField] private bool isTutorial = default;

    [SerializeField] private int jumpsMax = default;
    [SerializeField] private Text jumpsCountText = default;
    [SerializeField] private Text platformsCountText = default;

    [SerializeField] private GameObject[] reanimateObjects = default;
    private GameObject[] copyObjects = default;

    [SerializeField] private int maxScore = 10000;
    [SerializeField] private int scoreMultiplier = 3;

    [Header("Game process")]
    [SerializeField] private float minTime = 7;

    [SerializeField] private bool resetHiddenPlatformsOn = true;

    #region Properties
    public int MaxJumpsCount => jumpsMax;

    public int CurrentJumpCount { get; private set; }

    public int PlatformCount { get; private set; }
    public int CurrentPlatformsCount { get; private set; }

    public float LevelTimer { get; private set; }

    public bool IsTutorial => isTutorial; 

    public bool EndGameInit { get; set; }

    public float LevelScore {
        get {
            // Score falls by scoreMultiplier per second past minTime and is clamped at zero. With
            // the defaults, 17 seconds gives 10000 - (17 - 7) * 3 = 9970, and 5 seconds gives
            // 10006, above maxScore.
            float subValue = (LevelTimer - minTime) * scoreMultiplier;
            float score = maxScore - subValue;
            return score < 0 ? 0 : score;
        }
    }

    public InGameMenu InGameMenu => inGameMenu;
    #endregion

    #region External Void
    public void PlatformsInc() {
        CurrentPlatformsCount++;
        platformsCountText.text = string.Format(": {0}/{1}", CurrentPlatformsCount, PlatformCount);
    }

    public void JumpsInc() {
        CurrentJumpCount++;
        // Jumps keep counting past jumpsMax, but the text stops at 0 remaining and never shows a
        // negative count.
        if(CurrentJumpCount <= jumpsMax) {
            jumpsCountText.text = string.Format(": {0}/{1}", jumpsMax - CurrentJumpCount, jumpsMax);
        }
    }

    public void ReanimateVoid() {
        InGameMenu.gameObject.SetActive(false);
        // Time scale goes back to 1 before either branch, so both a restart and a revival run at
        // normal speed.
        Time.timeScale = 1;
        if(Singleton<InputController>.Instance.PlayerController.GetSaveTransform == null) {
            SceneController.RestartScene();
            return;
        }
        for(int i = 0; i < reanimateObjects.Length; i++) {
            // Replacing the used clone with a new copy of the hidden original puts these objects
            // back to their state at level start.
            Destroy(copyObjects[i]);
            copyObjects[i] = Instantiate(reanimateObjects[i], reanimateObjects[i].transform.parent);
            // The originals were hidden in Start, so new copies begin inactive. The Start copies
            // were made before hiding and were already active.
            copyObjects[i].SetActive(true);
        }
        Singleton<InputController>.Instance.PlayerController.Reanimate(resetHiddenPlatformsOn);
    }
    #endregion

    #region Private Void
    protected override void AwakeSingleton() {
        GameObject[] platforms = GameObject.FindGameObjectsWithTag("PlatformNeedTouch");
        PlatformCount = platforms.Length;
        platformsCountText.text = string.Format(": {0}/{1}", CurrentPlatformsCount, PlatformCount);
        jumpsCountText.text = string.Format(": {0}/{1}", jumpsMax - CurrentJumpCount, jumpsMax);
        LevelTimer = 0;
    }

    private void Start() {
        copyObjects = new GameObject[reanimateObjects.Length];
        for(int i = 0; i < reanimateObjects.Length; i++) {
            copyObjects[i] = Instantiate(reanimateObjects[i], reanimateObjects[i].transform.parent);
            reanimateObjects[i].SetActive(false);
        }
    }

    private void Update() {
        // Uses scaled time, so the timer stops while timeScale is zero.
        LevelTimer += Time.deltaTime;
   }
    #endregion
}
