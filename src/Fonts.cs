/*
 * Keeps one inspector-assigned font per supported language in a scene singleton and returns the
 * font for a given SystemLanguage. Beside it is a serializable wrapper that holds a single
 * multi-line text field.
 */
using UnityEngine;

public class Fonts : Singleton<Fonts>
{
    [SerializeField] Font DeffaultFont;
    [SerializeField] Font English;
    [SerializeField] Font Japanese;
    [SerializeField] Font Korean;
    [SerializeField] Font ChineseSimplified;
    [SerializeField] Font German;
    [SerializeField] Font French;
    [SerializeField] Font Russian;
    [SerializeField] Font Spanish;

    protected override void AwakeSingleton()
    {

    }


    /// <summary>
    /// Each of the eight listed languages maps to its own font field. Any other language, such as
    /// Italian, falls through to DeffaultFont. A field left unassigned in the inspector is returned
    /// as null.
    /// </summary>
    public Font GetFont(SystemLanguage lang)
    {
        switch (lang)
        {
            case SystemLanguage.English:
                return English;
            case SystemLanguage.Japanese:
                return Japanese;
            case SystemLanguage.Korean:
                return Korean;
            case SystemLanguage.ChineseSimplified:
                return ChineseSimplified;
            case SystemLanguage.German:
                return German;
            case SystemLanguage.French:
                return French;
            case SystemLanguage.Russian:
                return Russian;
            case SystemLanguage.Spanish:
                return Spanish;
            default:
                return DeffaultFont;
        }
    }
}

[System.Serializable]
public class TextAndFont
{
    [SerializeField]
    [TextArea]
    public string Text;
}
