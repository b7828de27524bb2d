/*
 * Static localization hub. It works out and saves the current language, keeps a list of LC_text
 * components, and translates every live one again when the language changes. Strings and fonts
 * come from the AllGameTexts asset reached through B.Texts, looked up by the current language.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class LocalizationController
{
    const string English = "English";
    const string Japanese = "Japanese";
    const string Korean = "Korean";
    const string ChineseSimplified = "ChineseSimplified";
    const string German = "German";
    const string French = "French";
    const string Russian = "Russian";
    const string Spanish = "Spanish";

    /// <summary>
    /// The cycle order used by SetNextLanguage. It matches the eight names accepted when the stored
    /// language is resolved.
    /// </summary>
    static List<SystemLanguage> Languages = new List<SystemLanguage>()
    {
       SystemLanguage.English,
       SystemLanguage.Japanese,
       SystemLanguage.Korean,
       SystemLanguage.ChineseSimplified,
       SystemLanguage.German,
       SystemLanguage.French,
       SystemLanguage.Russian,
       SystemLanguage.Spanish,
    };
    static SystemLanguage currentLanguage;
    public static SystemLanguage CurrentLanguage
    {
        get
        {

            // Afrikaans is the enum's zero value, so an unset field reads as Afrikaans and
            // triggers resolution. The string saved under the Language key is used first,
            // otherwise the device language name. A name outside the eight cases, such as Italian,
            // resolves to English. The result is cached but not saved back here.
            if (currentLanguage == SystemLanguage.Afrikaans)
            {
                string systemLanguageStr;

                if (PlayerPrefs.HasKey("Language"))
                {
                    systemLanguageStr = PlayerPrefs.GetString("Language");
                }
                else
                {
                    systemLanguageStr = Application.systemLanguage.ToString();
                }

                switch (systemLanguageStr)
                {
                    case English:
                        currentLanguage = SystemLanguage.English;
                        break;

                    case Japanese:
                        currentLanguage = SystemLanguage.Japanese;
                        break;

                    case Korean:
                        currentLanguage = SystemLanguage.Korean;
                        break;

                    case ChineseSimplified:
                        currentLanguage = SystemLanguage.ChineseSimplified;
                        break;

                    case German:
                        currentLanguage = SystemLanguage.German;
                        break;

                    case French:
                        currentLanguage = SystemLanguage.French;
                        break;

                    case Russian:
                        currentLanguage = SystemLanguage.Russian;
                        break;

                    case Spanish:
                        currentLanguage = SystemLanguage.Spanish;
                        break;

                    default:
                        currentLanguage = SystemLanguage.English;
                        break;
                }
            }
            return currentLanguage;

        }
        // Saves the choice so the next launch resolves to the same language.
        private set
        {
            PlayerPrefs.SetString("Language", value.ToString());
            currentLanguage = value;
        }
    }

    public static List<LC_text> Texts = new List<LC_text>();

    public static void AddText(LC_text text)
    {
        Texts.Add(text);
    }

    public static void SetNextLanguage()
    {
        int i = 0;
        // The last language wraps to the first. From Spanish, index 7 is not below 7, so i stays 0
        // and English is chosen. An index of -1 also leads to index 0.
        int current = Languages.IndexOf(CurrentLanguage);
        if (current < Languages.Count() - 1)
        {
            i = current + 1;
        }
        CurrentLanguage = Languages[i];

        UpdateLanguage();
    }

    static void UpdateLanguage()
    {
        foreach (var text in Texts)
        {
            if (text != null)
                text.Translate(CurrentLanguage);
        }
        // Destroyed components compare equal to null under Unity's operator, so they are skipped
        // above and removed here.
        Texts.RemoveAll(t => t == null);
    }

    static AllGameTexts AllTexts { get { return B.Texts; } }

    public static string GetText(string keyStr)
    {
        // An empty key returns an empty string without touching the asset.
        if (keyStr == string.Empty) return string.Empty;
        return AllTexts.GetText(keyStr);
    }

    public static Font GetFont()
    {
        return AllTexts.GetFont();
    }
}
