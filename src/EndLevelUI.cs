/*
 * Fills the end-of-level screen and records the result. Init compares platforms and jumps with
 * their targets to count stars, derives and clamps the score, saves score, stars and the next
 * unlock, and starts two coroutines. One coroutine enables the stars' Animators one after another.
 * The other counts the score up in unscaled time, then shows the new-record badge and asks the
 * rating prompt to show.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndLevelUI : MonoBehaviour
{
    [SerializeField]
    private Text levelValue;

    [SerializeField]
    private Text platformsCountValue;

    [SerializeField]
    private Text jumpsAttemptsValue;

    [SerializeField]
    private Image StarLevelCompleted;

    [SerializeField]
    private Image StarPlatforms;

    [SerializeField]
    private Image StarJumpsAttempts;

    [SerializeField]
    private Text ScoreValue;

    [SerializeField]
    private Text OldScoreValue;

    [SerializeField]
    private GameObject NewRecordImage;

    [SerializeField]
    private float timeBetweenStarAnimation = 0.5f;

    private int starCount;

    private bool needShowNewRecord;

    private Ocenka Ocenka;

    public void Init(int currentLevelIndex, int currentPlatformCount, int platformCount, int jumpCount, int maxJumpCount, Ocenka ocenka)
    {
        // The first star is for finishing the level; the other two depend on the checks below.
        starCount++;

        levelValue.text = string.Format("{0}", SceneController.CurrentLevelIndex);

        platformsCountValue.text = string.Format("{0} / {1}", currentPlatformCount, platformCount);

        if (currentPlatformCount == platformCount)
        {
            starCount++;
        }
        else
        {
            StarPlatforms.GetComponent<Animator>().SetBool("IsEnabled", false);
        }

        jumpsAttemptsValue.text = string.Format("{0} / {1}", jumpCount, maxJumpCount);

        if (jumpCount <= maxJumpCount)
        {
            starCount++;
        }
        else
        {
            StarJumpsAttempts.GetComponent<Animator>().SetBool("IsEnabled", false);
        }

        // Score is the level score, raised to at least MinScore, times the stars, then clamped; a
        // level score of 40 with MinScore 50 and 3 stars gives 150 before the clamp.
        int score = Mathf.Max((int)Singleton<CanvasController>.Instance.LevelScore, B.GameSettings.MinScore) * starCount;
        score = Mathf.Clamp(score, B.GameSettings.MinScore, B.GameSettings.MaxScore);

        StartCoroutine(StartScoreAnimation(score));

        if (score == B.GameSettings.MaxScore)
        {
            SDK.UnlockAchievement(GPGS.achievement_maximum_score_for_one_level); // MAX POINT
        }

        StartCoroutine(StartStatAnimation());

        // The old score is read before SetScore overwrites it, so the new-record check compares
        // against the previous best.
        int oldScore = PlayerProfiler.GetScore(currentLevelIndex);
        needShowNewRecord = oldScore < score;

        Ocenka = ocenka;

        OldScoreValue.text = oldScore.ToString();

        PlayerProfiler.SetScore(currentLevelIndex, score, false);
        PlayerProfiler.SetStarsCount(currentLevelIndex, starCount, false);
        // Unlocks the level after this one; the profile is then written with one SaveToFile call
        // covering all these changes.
        PlayerProfiler.SetUnlockLevel(currentLevelIndex + 1, true);
        PlayerProfiler.UnlockAchievementsEndLevel(currentLevelIndex);
        PlayerProfiler.SaveToFile(true, true);

        if (currentLevelIndex == 1 && starCount == 3 && jumpCount == 1)
        {
            SDK.UnlockAchievement(GPGS.achievement_1_level_on_3_star_for_1_jump);
        }
    }

    private IEnumerator StartStatAnimation()
    {
        StarLevelCompleted.GetComponent<Animator>().enabled = true;

        yield return WaitForSeccondsUscale(timeBetweenStarAnimation);

        StarPlatforms.GetComponent<Animator>().enabled = true;

        yield return WaitForSeccondsUscale(timeBetweenStarAnimation);

        StarJumpsAttempts.GetComponent<Animator>().enabled = true;
    }

    private IEnumerator StartScoreAnimation(int score)
    {
        yield return null;

        float currentScore = 0f;
        float timer = 0f;

        // Counts up linearly from 0 to score over three star intervals, 1.5 s at the default 0.5,
        // in unscaled time; Mathf.Min keeps the shown value from passing score once the timer
        // overruns.
        float targetTime = timeBetweenStarAnimation * 3f;
        while (currentScore < score || timer <= targetTime)
        {
            currentScore = EasingFunctions.Function(EasingFunctions.Easing.Linear, timer, 0f, score, targetTime);
            timer += Time.unscaledDeltaTime;

            ScoreValue.text = string.Format("{0}", Mathf.Min(score, (int)currentScore));
            yield return null;
        }

        // The badge and the rating prompt appear only after the count finishes.
        if(needShowNewRecord)
        {
            NewRecordImage.SetActive(true);
        }

        if(Ocenka != null)
        {
            Ocenka.ShowEvaluation();
        }
    }

    /// <summary>
    /// Waits dellayTime seconds of unscaled time; MoveTowards stops the timer at exactly
    /// dellayTime, so the loop ends.
    /// </summary>
    public IEnumerator WaitForSeccondsUscale(float dellayTime)
    {
        float timer = 0f;
        while(timer < dellayTime)
        {
            timer = Mathf.MoveTowards(timer, dellayTime, Time.unscaledDeltaTime);
            yield return null;
        }
    }

    private void SaveLevel()
    {
    }
}
