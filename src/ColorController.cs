/*
 * Chooses one colour preset per scene and answers colour lookups from it. At wake it uses
 * IndexActivePreset when that is a valid index into B.Colors.Presets, and otherwise a random
 * preset. GetColor then maps each ColorEnum value to the matching preset field.
 */
using UnityEngine;

public class ColorController : Singleton<ColorController> {
    [SerializeField] private int IndexActivePreset = -1;
    private int CurrentIndex;
    private ColorSettings.ColorPreset CurrentPreset;

    protected override void AwakeSingleton() {
        // The default -1 fails this check, so a random preset is used; a value of 2 with five
        // presets fixes the third. Integer Random.Range excludes its upper bound, so every result
        // is a valid index.
        if (IndexActivePreset < B.Colors.Presets.Length && IndexActivePreset >= 0) {
            CurrentIndex = IndexActivePreset;
        }
        else {
            CurrentIndex = Random.Range(0, B.Colors.Presets.Length);
        }

        CurrentPreset = B.Colors.Presets[CurrentIndex];
    }

    public Color GetColor(ColorEnum color) {
        switch (color) {
            case ColorEnum.BackGroundColor: return CurrentPreset.BackGroundColor;
            case ColorEnum.GroundColor: return CurrentPreset.GroundColor;
            case ColorEnum.GroundOutlineColor: return CurrentPreset.GroundOutlineColor;
            case ColorEnum.PlayerColor: return CurrentPreset.PlayerColor;
            case ColorEnum.StartPlatformColor: return CurrentPreset.StartPlatformColor;
            case ColorEnum.BadPlatformColor: return CurrentPreset.BadPlatformColor;
            case ColorEnum.NeedTouchPlatformColor: return CurrentPreset.NeedTouchPlatformColor;
            case ColorEnum.FinishPlatformColor: return CurrentPreset.FinishPlatformColor;
            case ColorEnum.TextColor: return CurrentPreset.TextColor;
            case ColorEnum.Slippery: return CurrentPreset.Slippery;
            case ColorEnum.HiddenPlatform: return CurrentPreset.HiddenPlatform;
            case ColorEnum.BouncinessPlatform: return CurrentPreset.BouncinessPlatform;
            case ColorEnum.ParticlesBackGroundColor: return CurrentPreset.ParticlesBackGroundColor;
            // Any unlisted value falls back to the background colour instead of failing.
            default: return CurrentPreset.BackGroundColor;
        }
    }

}
