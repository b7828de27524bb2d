/*
 * Startup scene. Unless debug mode is ticked, it starts ads and the SDK, and once the SDK reports
 * back it loads data and the player profile and opens the main menu. In debug mode these steps are
 * left to buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    [SerializeField] bool EnabledDebug;
    [SerializeField] GameObject DebugPanel;
    [SerializeField] Text DebugText;

    [SerializeField] SdkTypes SdkType;
   

    void Awake()
    {
        DebugPanel.SetActive(EnabledDebug);
        DebugText.gameObject.SetActive(EnabledDebug);

        if (EnabledDebug)
            return;

        AD.InitAD();

        // The callback runs these steps whatever the value of success. The profile is set up only
        // after SDK.LoadData.
        SDK.InitSDK(SdkType, (success) =>
        {
            SDK.LoadData();
            PlayerProfiler.Init();
            SceneController.ToMainMenuScene();
        });
    }

    public void InitSDK()
    {
        SDK.InitSDK(SdkType, (success) =>
        {
            DebugText.text = string.Format("Authenticate is: {0}", success);
        });
    }

    public void InitAD()
    {
        AD.InitAD();
    }

    public void ToMainMenu()
    {
        PlayerProfiler.Init();
        SceneController.ToMainMenuScene();
    }
}
