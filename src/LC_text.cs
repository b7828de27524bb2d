/*
 * Puts a localized string and font on the Text component beside it, using a key resolved through
 * LocalizationController. It also registers itself there so that later language switches translate
 * it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LC_text : MonoBehaviour
{
    [SerializeField] private string KeyStr;
    private string keyStr;

    [SerializeField] private bool InitOnStart = true;

    private Text thisText;
    private Text ThisText
    {
        get
        {
            if (thisText == null)
            {
                thisText = GetComponent<Text>();
            }
            return thisText;
        }
    }

    private void Start()
    {
        if (InitOnStart == false)
            return;

        Init(KeyStr);
    }

    /// <summary>
    /// With InitOnStart off, this can be called directly to choose the key at runtime. It
    /// translates at once and then registers for later updates.
    /// </summary>
    public void Init(string keyStr)
    {
        this.keyStr = keyStr;

        Translate(LocalizationController.CurrentLanguage);
        LocalizationController.AddText(this);
    }

    public void Translate(SystemLanguage lang)
    {
        ThisText.text = LocalizationController.GetText(keyStr);
        ThisText.font = LocalizationController.GetFont();
    }
}
