/*
 * Base for UI panels that slide along anchored Y. Show activates the panel and eases it from
 * startShowPositionY to defaultPositionY over timeAnimation unscaled seconds. Hide eases it to
 * endHidePositionY and then deactivates it. WindowObj only forwards to these, and
 * WindowsController runs both as coroutines and reads InAnimation to block the back key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowObj : Window
{
    public override IEnumerator Hide()
    {
        return base.Hide();
    }

    public override IEnumerator Show()
    {
        return base.Show();
    }
}


public class Window : MonoBehaviour
{
    [SerializeField]
    protected Window prewWindow;

    [SerializeField]
    protected float timeAnimation = 1f;

    [SerializeField]
    private float startShowPositionY = 1080f;

    [SerializeField]
    protected EasingFunctions.Easing funcAnimation;

    [SerializeField]
    private float defaultPositionY;

    [SerializeField]
    private float startPositionY;

    [SerializeField]
    private float endHidePositionY = -1080f;

    [SerializeField]
    private bool SetActiveEnable = true;

    private bool inAnimation;

    // Counts the Shows, so a Hide still running when the window is shown again stops there.
    private int showCount;

    private RectTransform thisRectTransform;
    public bool InAnimation => inAnimation;
    private RectTransform ThisRectTransform
    {
        get
        {
            if (thisRectTransform == null)
            {
                thisRectTransform = GetComponent<RectTransform>();
            }

            return thisRectTransform;
        }
    }

    protected virtual void Awake()
    {
        // The x of the anchored position is forced to 0 here and in both animations.
        ThisRectTransform.anchoredPosition = new Vector2(0f, startPositionY);
    }

    public virtual IEnumerator Show()
    {
        inAnimation = true;
        showCount++;

        if(SetActiveEnable)
            gameObject.SetActive(true);
             
        // Show jumps straight to its start height, so a Show during a running Hide restarts the
        // slide from there.
        ThisRectTransform.anchoredPosition = new Vector2(0f, startShowPositionY);

        float timer = 0f;

        while(timer < timeAnimation)
        {
            timer = Mathf.MoveTowards(timer, timeAnimation, Time.unscaledDeltaTime);

            float newY = EasingFunctions.FunctionABS(funcAnimation, timer, startShowPositionY, defaultPositionY, timeAnimation);

            ThisRectTransform.anchoredPosition = new Vector2(0f, newY);
            yield return null;
        }

        // inAnimation clears only after the full slide; a Hide cut short by a Show leaves clearing
        // it to that Show.
        inAnimation = false;
    }

    public virtual IEnumerator Hide()
    {
        inAnimation = true;
        int shows = showCount;

        float timer = 0f;

        while (timer < timeAnimation && shows == showCount)
        {
            timer = Mathf.MoveTowards(timer, timeAnimation, Time.unscaledDeltaTime);

            // Hide starts from defaultPositionY, not from the current position.
            float newY = EasingFunctions.FunctionABS(funcAnimation, timer, defaultPositionY, endHidePositionY, timeAnimation);

            ThisRectTransform.anchoredPosition = new Vector2(0f, newY);

            yield return null;
        }

        // A Show started meanwhile owns the window now.
        if (shows != showCount)
            yield break;

        if (SetActiveEnable)
            gameObject.SetActive(false);

        inAnimation = false;
    }

    public void OnBackButtonPressed()
    {
        if(prewWindow == null)
            return;

        // Setting CurrentWindow hides this window and shows prewWindow; a null prewWindow makes
        // the back key do nothing.
        WindowsController.Instance.CurrentWindow = prewWindow;
    }
}
