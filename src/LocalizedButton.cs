/*
 * Button that cycles the game language on click and shows the sprite matching
 * LocalizationController.CurrentLanguage, falling back to the English sprite for any language
 * without its own case.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedButton : MonoBehaviour
{
    [SerializeField]
    private Sprite EnglishImage;

    [SerializeField]
    private Sprite JapaneseImage;

    [SerializeField]
    private Sprite KoreanImage;

    [SerializeField]
    private Sprite ChineseSimplifiedImage;

    [SerializeField]
    private Sprite GermanImage;

    [SerializeField]
    private Sprite FrenchImage;

    [SerializeField]
    private Sprite RussianImage;

    [SerializeField]
    private Sprite SpanishImage;

    private Image thisImage;

    void Start ()
    {
        thisImage = GetComponent<Image>();

        // thisImage must be cached before UpdateIcon runs, since UpdateIcon writes its sprite.
        GetComponent<Button>().onClick.AddListener(onClick);

        UpdateIcon();
    }

    private void onClick()
    {
        // The next language is chosen first, so the icon reflects the new one.
        LocalizationController.SetNextLanguage();

        UpdateIcon();
    }

    private void UpdateIcon()
    {
        switch (LocalizationController.CurrentLanguage)
        {
            case SystemLanguage.Japanese:
                thisImage.sprite = JapaneseImage;
                break;

            case SystemLanguage.Korean:
                thisImage.sprite = KoreanImage;
                break;

            case SystemLanguage.ChineseSimplified:
                thisImage.sprite = ChineseSimplifiedImage;
                break;

            case SystemLanguage.German:
                thisImage.sprite = GermanImage;
                break;

            case SystemLanguage.French:
                thisImage.sprite = FrenchImage;
                break;

            case SystemLanguage.Russian:
                thisImage.sprite = RussianImage;
                break;

            case SystemLanguage.Spanish:
                thisImage.sprite = SpanishImage;
                break;

            // Any other language, English included, shows EnglishImage.
            default:
                thisImage.sprite = EnglishImage;
                break;
        }

        // Because Start also calls UpdateIcon, this click sound plays once when the button starts,
        // not only on clicks.
        Singleton<SoundController>.Instance.PlayClick();
    }
}
