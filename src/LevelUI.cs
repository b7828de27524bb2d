using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level's entry on the level map: its number, a lock while it is closed and the stars earned
/// on it. Its button loads the level when it is unlocked and does nothing while it is locked.
/// </summary>
public class LevelUI : MonoBehaviour
{
    [SerializeField] Text LevelNumber;
    [SerializeField] GameObject LockImage;
    [SerializeField] GameObject[] Stars;
    [SerializeField] Button LevelButton;
    [SerializeField] GameObject globalPosition;

    private int levelIndex;

    /// <summary>
    /// Marks the level's place on the map; LevelsUI moves the camera to it.
    /// </summary>
    public GameObject GlobalPosition { get { return globalPosition; } }

    public bool IsUnlocked { get; private set; }

    private void Awake()
    {
        // Registered once here, as Init runs again each time the menu is set up.
        LevelButton.onClick.AddListener(OnLevelClick);
    }

    /// <summary>
    /// index is the level's number, which is also its build index.
    /// </summary>
    public void Init(int index)
    {
        levelIndex = index;
        IsUnlocked = PlayerProfiler.GetUnlockLevel(index);

        LevelNumber.text = index.ToString();
        LockImage.SetActive(!IsUnlocked);

        // The first starsCount stars are shown, the rest hidden.
        int starsCount = PlayerProfiler.GetStarsCount(index);
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < starsCount);
        }
    }

    private void OnLevelClick()
    {
        if (!IsUnlocked)
        {
            return;
        }

        Singleton<SoundController>.Instance.PlayClick();
        SceneController.SetSceneByIndex(levelIndex);
    }
}
