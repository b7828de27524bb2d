/*
 * Asset that holds per-language fonts and a list of keyed translations edited in the inspector.
 * InitDictianory flattens them into serialized dictionaries, and the getters read those
 * dictionaries using LocalizationController's current language. After Texts or the font fields
 * change, the dictionaries must be rebuilt, or lookups still see the old data.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LocalizationTexts", menuName = "Scriptable Object/LocalizationTexts")]
public class AllGameTexts : ScriptableObject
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

    [SerializeField] List<Texts> Texts = new List<Texts>();

    [SerializeField] XmlSerializableDictionary<string, XmlSerializableDictionary<SystemLanguage, string>> TextsDictionary = new XmlSerializableDictionary<string, XmlSerializableDictionary<SystemLanguage, string>>();
    [SerializeField] XmlSerializableDictionary<SystemLanguage, Font> FontsDict = new XmlSerializableDictionary<SystemLanguage, Font>();

    private SystemLanguage CurrentLanguage { get { return LocalizationController.CurrentLanguage; } }

    /// <summary>
    /// Run from the asset's context menu in the editor. Both dictionaries are cleared first, so
    /// each rebuild starts empty instead of adding onto earlier entries. Each Texts entry becomes
    /// one key that maps to its eight language strings.
    /// </summary>
    [ContextMenu("UpdateDictianory")]
    public void InitDictianory()
    {
        FontsDict.Clear();
        TextsDictionary.Clear();

        FontsDict.Add(SystemLanguage.English, English);
        FontsDict.Add(SystemLanguage.Japanese, Japanese);
        FontsDict.Add(SystemLanguage.Korean, Korean);
        FontsDict.Add(SystemLanguage.ChineseSimplified, ChineseSimplified);
        FontsDict.Add(SystemLanguage.German, German);
        FontsDict.Add(SystemLanguage.French, French);
        FontsDict.Add(SystemLanguage.Russian, Russian);
        FontsDict.Add(SystemLanguage.Spanish, Spanish);

        foreach (var text in Texts)
        {
            XmlSerializableDictionary<SystemLanguage, string> val = new XmlSerializableDictionary<SystemLanguage, string>();
            val.Add(SystemLanguage.English, text.English);
            val.Add(SystemLanguage.Japanese, text.Japanese);
            val.Add(SystemLanguage.Korean, text.Korean);
            val.Add(SystemLanguage.ChineseSimplified, text.ChineseSimplified);
            val.Add(SystemLanguage.German, text.German);
            val.Add(SystemLanguage.French, text.French);
            val.Add(SystemLanguage.Russian, text.Russian);
            val.Add(SystemLanguage.Spanish, text.Spanish);
            TextsDictionary.Add(text.TextKey, val);
        }
    }

    public string GetText(string keyStr)
    {
        // Two lookups: first the text key, then the current language within that entry.
        return TextsDictionary[keyStr][CurrentLanguage];
    }

    public Font GetFont()
    {
        // Entries exist only for the eight languages added in InitDictianory, and CurrentLanguage
        // only ever resolves to one of them.
        return FontsDict[CurrentLanguage];
    }
}

/// <summary>
/// One inspector row: a lookup key plus its string in each of the eight languages.
/// </summary>
[System.Serializable]
public class Texts
{
    public string TextKey;
    [TextArea]
    public string English;
    [TextArea]
    public string Japanese;
    [TextArea]
    public string Korean;
    [TextArea]
    public string ChineseSimplified;
    [TextArea]
    public string German;
    [TextArea]
    public string French;
    [TextArea]
    public string Russian;
    [TextArea]
    public string Spanish;
}
