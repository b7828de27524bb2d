using UnityEngine;

/// <summary>
/// The game's settings asset, loaded once by B from Resources/GameSettings: all texts and fonts,
/// the sounds, the colour presets and the score limits of a finished level.
/// </summary>
[CreateAssetMenu(fileName = "GameSettings", menuName = "Scriptable Object/GameSettings")]
public class GameSettings : ScriptableObject
{
    public AllGameTexts Texts;
    public SoundSettings Sounds;
    public ColorSettings Colors;

    [Header("Score of a finished level")]
    public int MinScore = 100;
    public int MaxScore = 30000;

    // Written by LevelsUI.UpdateLevels when the level map is rebuilt: one entry per level scene.
    [SerializeField] private int LevelsCount;

    /// <summary>
    /// Builds the texts' lookup dictionaries; runs before any text is asked for.
    /// </summary>
    public void Init()
    {
        Texts.InitDictianory();
    }

    public void SetLevelsCount(int count)
    {
        LevelsCount = count;
    }
}
