/*
 * Level-select window. Init numbers the level entries from 1, finds the last unlocked one and
 * places the camera there. Show and Hide also ease the camera's y between LevelsContainerHeight
 * and 0 alongside the window slide. LastLevelPos and the camera x it sets are the bounds the
 * scroll container keeps the camera within.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LevelsUI : Window
{
    [SerializeField]
    private Transform LevelsContainer;

    [SerializeField]
    private LevelUI levelPrefab;

    [SerializeField]
    private List<LevelUI> levelsList = new List<LevelUI>();

    [SerializeField]
    private float LevelsContainerHeight = 15f;

    [SerializeField]
    private Scrollbar HorizontalScroll;

    [SerializeField]
    private GameSettings gameSettings;

    private float deffScroll;

    private Transform CamTrans => Camera.main.transform;

    public GameObject LastLevelPos { get; private set; }

    public GameObject LastUnlockedLevelPos { get; private set; }

    private void SetCameraX()
    {
        // Needs a non-empty levelsList and a LastUnlockedLevelPos from Init, since Last throws on
        // an empty list. SetParent(null) keeps each marker's world position but detaches it from
        // the container.
        LastLevelPos = levelsList.Last().GlobalPosition;
        LastLevelPos.transform.SetParent(null);

        LastUnlockedLevelPos.transform.SetParent(null);

        float posX = LastUnlockedLevelPos.transform.position.x;
        // Here camera x is clamped to at least 0, the left scroll bound.
        CamTrans.position = new Vector3(posX > 0f ? posX : 0f, CamTrans.position.y, CamTrans.position.z);
    }

    public IEnumerator Init()
    {
        if (PlayerProfiler.FirstStart)
        {
            PlayerProfiler.SetUnlockLevel(1, true);
            PlayerProfiler.FirstStart = false;
        }

        int index = 1;

        // index advances for null entries too, so each level's number matches its list position
        // plus one.
        foreach (var lvl in levelsList)
        {
            if (lvl != null)
            {
                lvl.Init(index);

                if(lvl.IsUnlocked)
                {
                    LastUnlockedLevelPos = lvl.GlobalPosition;
                }
            }

            index++;
        }

        SetCameraX();

        yield break;
    }

    [ContextMenu("UpdateLevels")]
    public void UpdateLevels()
    {
        var children = new List<GameObject>();

        foreach (Transform child in LevelsContainer)
        {
            children.Add(child.gameObject);
        }
        // Children are collected first so destroying them doesn't alter the transform being
        // enumerated.
        children.ForEach(child => DestroyImmediate(child));

        levelsList.Clear();

        // Makes one entry per build scene except the first and last: 12 scenes give levels 1 to
        // 10.
        for (int i = 1; i < SceneManager.sceneCountInBuildSettings - 1; i++)
        {
           LevelUI newLevelUI = Instantiate(levelPrefab, LevelsContainer);
           levelsList.Add(newLevelUI);
        }

        gameSettings.SetLevelsCount(levelsList.Count);
    }

    public override IEnumerator Show()
    {
        // The camera move runs beside the base slide and uses the same timeAnimation and easing.
        StartCoroutine(SetCameraY(LevelsContainerHeight));
        return base.Show();
    }

    public override IEnumerator Hide()
    {
        StartCoroutine(SetCameraY(0f));
        return base.Hide();
    }

    private IEnumerator SetCameraY(float y)
    {
        float timer = 0f;
        float oldY = CamTrans.position.y;

        while(timer < timeAnimation)
        {
            timer = Mathf.MoveTowards(timer, timeAnimation, Time.unscaledDeltaTime);

            float newY = EasingFunctions.FunctionABS(funcAnimation, timer, oldY, y, timeAnimation);

            CamTrans.position = new Vector3(CamTrans.position.x, newY, CamTrans.position.z);
            yield return null;
        }
    }
}
