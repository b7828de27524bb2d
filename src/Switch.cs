/*
 * An on/off switch the player flips by entering its trigger. It animates two text sprites, an
 * image tint and a line colour toward the new state, then passes the state to its linked ISwith
 * targets. A switch reached from another switch through ToggleSwitch animates without sound and
 * only records the new state, without passing it on, so chains stop after one hop. At Start the
 * initial state is applied instantly and sent to the targets.
 */
using System.Collections;
using Extensions;
using UnityEngine;

public class Switch : ISwith
{
    [Header("Text Settings")]
    [SerializeField]
    private SpriteRenderer SpriteOn;
    [SerializeField]
    private SpriteRenderer SpriteOff;
    [SerializeField]
    private Vector3 HideTextPos;
    [SerializeField]
    private Vector3 ShowTextPos;

    [Header("Color Settings")]
    [SerializeField]
    private Color ColorOn;
    [SerializeField]
    private Color ColorOff;
    [SerializeField]
    private SpriteRenderer Image;

    [SerializeField]
    private Color LineOn;
    [SerializeField]
    private Color LineOff;
    [SerializeField]
    private LineRenderer Line;

    [SerializeField]
    private ISwith[] ToggleSwitchs;
    /// <summary>
    /// OffEnabled and OnEnabled allow the player to turn the switch off and on; with one of them
    /// false, the switch stays put once it reaches the state it may not leave.
    /// </summary>
    [SerializeField]
    private bool OffEnabled;
    [SerializeField]
    private bool OnEnabled;

    [SerializeField]
    private bool IsOnStart;
    [SerializeField]
    private float SpeedMultiplier;

    /// <summary>
    /// For player flips this changes at once; for ToggleSwitch calls it changes only when the
    /// animation ends.
    /// </summary>
    private bool IsOn;
    private Coroutine SwitchCor;

    private void Start()
    {
        IsOn = IsOnStart;
        StartCoroutine(SwitchHandle(IsOn, false, true));
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Ignores anything but the player, and any flip the player isn't allowed to make.
        if (collider.gameObject != Singleton<InputController>.Instance.PlayerController.gameObject || IsOn && !OffEnabled || !IsOn && !OnEnabled)
        {
            return;
        }
        IsOn = !IsOn;
        // Stopping the running animation lets the new one carry on from wherever the sprites and
        // colours are.
        if (SwitchCor != null)
            StopCoroutine(SwitchCor);
        SwitchCor = StartCoroutine(SwitchHandle(IsOn));
    }
    private IEnumerator SwitchHandle(bool isOn, bool enableDellay = true, bool switchGameObject = true)
    {
        Color newColor = isOn ? ColorOn : ColorOff;
        Color newLineColor = isOn ? LineOn : LineOff;
        SpriteRenderer newText = isOn ? SpriteOn : SpriteOff;
        // The new state's text slides to ShowTextPos and the other to HideTextPos; both take the
        // new colour, the outgoing one with alpha 0, so it fades out.
        SpriteRenderer oldText = isOn ? SpriteOff : SpriteOn;
        Color newColorText = newColor;
        Color oldColorText = newColor;
        oldColorText.a = 0;
        if (enableDellay)
        {
            // The step is fixed from the first frame's deltaTime and not recomputed; e.g.
            // deltaTime 0.02 with SpeedMultiplier 5 gives 0.1 per frame, so a colour channel going
            // from 0 to 1 takes 10 frames.
            float dellay = Time.deltaTime * SpeedMultiplier;
            if (switchGameObject)
            {
                // Sound plays only on player flips; the Start call takes the instant branch and
                // stays silent.
                Singleton<SoundController>.Instance.PlaySwitch();
            }
            // The loop ends once the new text is in place and the image has its target tint.
            while (newText.transform.localPosition != ShowTextPos || Image.color != newColor)
            {
                newText.transform.localPosition = Vector3.MoveTowards(newText.transform.localPosition, ShowTextPos, dellay);
                oldText.transform.localPosition = Vector3.MoveTowards(oldText.transform.localPosition, HideTextPos, dellay);
                newText.color = ColorExtensions.MoveTowards(newText.color, newColorText, dellay);
                oldText.color = ColorExtensions.MoveTowards(oldText.color, oldColorText, dellay);

                Image.color = ColorExtensions.MoveTowards(Image.color, newColor, dellay);

                Color lineColor = ColorExtensions.MoveTowards(Line.startColor, newLineColor, dellay);
                Line.startColor = lineColor;
                Line.endColor = lineColor;
                yield return null;
            }


        }
        else
        {
            Image.color = newColor;
            Line.startColor = newLineColor;
            Line.endColor = newLineColor;
            newText.transform.localPosition = ShowTextPos;
            oldText.transform.localPosition = HideTextPos;
            newText.color = newColorText;
            oldText.color = oldColorText;

        }
        if (switchGameObject)
        {
            // Targets get the IsOn field, which the player flip set before the animation began.
            for (int i = 0; i < ToggleSwitchs.Length; i++)
            {
                ToggleSwitchs[i].ToggleSwitch(IsOn);
            }
        }
        else
        {
            // ToggleSwitch path: the state is recorded here, after the animation, and is not
            // passed on.
            IsOn = isOn;
        }
    }

    public override void ToggleSwitch(bool isOn)
    {
        if (SwitchCor != null)
            StopCoroutine(SwitchCor);
        // Player flips and ToggleSwitch calls share SwitchCor, so either one cancels the other's
        // animation.
        SwitchCor = StartCoroutine(SwitchHandle(isOn, true, false));
    }
}
