/*
 * Rating prompt kept in PlayerPrefs. ShowEvaluation counts calls and shows the panel once the
 * counter reaches Interval while online. The store button or the don't-show button stop it for
 * good, while Close only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ocenka : MonoBehaviour
{
    private const string DontShowSave = "DontShowEvaluation";
    private const string Counter = "CounterEvaluation";


    [SerializeField] private GameObject All;

    [SerializeField] private Button GoToPlayButton;
    [SerializeField] private Button Close;
    [SerializeField] private Button DontShow;
    [SerializeField] private int Interval = 20;

    private void Start()
    {
        GoToPlayButton.onClick.AddListener(GoToPlayVoid);
        Close.onClick.AddListener(CloseVoid);
        DontShow.onClick.AddListener(DontShowVoid);
    }

    public void ShowEvaluation()
    {
        int Count = PlayerPrefs.GetInt(Counter);

        // The first call only sets up the keys, with counter 1, and shows nothing.
        if (!PlayerPrefs.HasKey(DontShowSave))
        {
            PlayerPrefs.SetInt(DontShowSave, 0);
            PlayerPrefs.SetInt(Counter, 1);
        }
        else
        {
            if (PlayerPrefs.GetInt(DontShowSave) == 0)
            {
                // With Interval 20 the panel first shows on the 21st call; offline calls keep
                // counting, so it shows on the next online one.
                if (Count >= Interval && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    PlayerPrefs.SetInt(Counter, 0);
                    All.gameObject.SetActive(true);
                }
                else
                {
                    PlayerPrefs.SetInt(Counter, Count + 1);
                }
            }
        }
    }

    private void GoToPlayVoid()
    {
        // Opens the Play Store page for this app's identifier through the market scheme.
        Application.OpenURL("market://details?id=" + Application.identifier);
        PlayerPrefs.SetInt(DontShowSave, 1);
        All.gameObject.SetActive(false);
    }

    private void CloseVoid()
    {
        All.gameObject.SetActive(false);
    }

    private void DontShowVoid()
    {
        PlayerPrefs.SetInt(DontShowSave, 1);
        All.gameObject.SetActive(false);
    }
}
