using UnityEngine;

/// <summary>
/// The colour presets; ColorController picks one per load (a set index or at random) and reads
/// every colour of the scene from it.
/// </summary>
[CreateAssetMenu(fileName = "ColorSettings", menuName = "Scriptable Object/ColorSettings")]
public class ColorSettings : ScriptableObject
{
    public ColorPreset[] Presets;

    [System.Serializable]
    public class ColorPreset
    {
        public Color BackGroundColor;
        public Color GroundColor;
        public Color GroundOutlineColor;
        public Color PlayerColor;
        public Color StartPlatformColor;
        public Color BadPlatformColor;
        public Color NeedTouchPlatformColor;
        public Color FinishPlatformColor;
        public Color TextColor;
        public Color Slippery;
        public Color HiddenPlatform;
        public Color BouncinessPlatform;
        public Color ParticlesBackGroundColor;
    }
}
