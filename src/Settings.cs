/*
 * Settings window: three buttons choose the control mode, tinting the chosen one OnColor and the
 * rest OffColor, and two toggles mute music and sound. Every change is written to PlayerProfiler
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : Window
{

    [SerializeField]
    private Button FullAcelButton;

    [SerializeField]
    private Image FullAcelImage;

    [SerializeField]
    private Button HalfAcelButton;

    [SerializeField]
    private Image HalfAcelImage;

    [SerializeField]
    private Button OffAcelButton;

    [SerializeField]
    private Image OffAcelImage;

    [SerializeField]
    private Color OnColor;

    [SerializeField]
    private Color OffColor;

    [SerializeField]
    private Toggle MuteSoundToggle;

    [SerializeField]
    private Toggle MuteMusicToggle;

    private AcelSupport currentControlSetting;

    private void Start()
    {

        currentControlSetting = PlayerProfiler.ControlSetting;

        // Applying the saved mode first sets the initial tints before any button can be pressed.
        SetControlSetting(currentControlSetting);

        FullAcelButton.onClick.AddListener(() => { SetControlSetting(AcelSupport.FullAcel); });

        HalfAcelButton.onClick.AddListener(() => { SetControlSetting(AcelSupport.HalfAcel); });

        OffAcelButton.onClick.AddListener(() => { SetControlSetting(AcelSupport.OffAcel); });

        // Toggle states are set before the listeners are added, so loading them doesn't write back
        // to the profile or call UpdateMute.
        MuteMusicToggle.isOn = PlayerProfiler.MuteMusic;
        MuteSoundToggle.isOn = PlayerProfiler.MuteSound;

        MuteMusicToggle.onValueChanged.AddListener(MuteMusic);
        MuteSoundToggle.onValueChanged.AddListener(MuteSound);
    }

    private void SetControlSetting(AcelSupport newSetting)
    {
        FullAcelImage.color = newSetting == AcelSupport.FullAcel ? OnColor : OffColor;

        HalfAcelImage.color = newSetting == AcelSupport.HalfAcel ? OnColor : OffColor;

        OffAcelImage.color = newSetting == AcelSupport.OffAcel ? OnColor : OffColor;

        currentControlSetting = newSetting;

        // PlayerProfiler.ControlSetting is written on every call, including the one from Start
        // with the value just read.
        PlayerProfiler.ControlSetting = currentControlSetting;
    }

    private void MuteMusic(bool value)
    {
        PlayerProfiler.MuteMusic = value;
        Singleton<SoundController>.Instance.UpdateMute();
    }

    private void MuteSound(bool value)
    {
        PlayerProfiler.MuteSound = value;
        Singleton<SoundController>.Instance.UpdateMute();
    }
}
