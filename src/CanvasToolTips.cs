/*
 * Shows short centred messages by cycling through a pool of Text elements, so a new message takes
 * the next element while earlier ones may still be animating. Each message runs one coroutine. It
 * sets the text, size and colour and activates the element. It then fades in while its x offset is
 * eased from -200 to 0, holds for 0.3 seconds, and fades out while x is eased from 0 to 200.
 * Finally it deactivates the element.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasToolTips : Singleton<CanvasToolTips>
{
    [SerializeField] private Text[]     texts = null;

    [SerializeField] private EasingFunctions.Easing showBigTextFunction;

    private int index = 0;

    private Text        currentText    = null;
    
    [SerializeField] private float     fadeTime    = 1F;

    protected override  void    AwakeSingleton ()
    {
        
    }

    public void ShowBigTextInCenterScreen(string str, Color color, int fontSize = 24)
    {
        currentText = texts[index];

        // Wraps round, so with 3 texts the index goes 0, 1, 2, 0.
        index = index >= texts.Length - 1 ? 0 : index + 1;

        StartCoroutine(ShowBigTextCor(currentText, str, color,fontSize));
    }

    private IEnumerator ShowBigTextCor(Text text, string str, Color color, int fontSize)
    {
        text.text       = str;
        text.fontSize   = fontSize;
        text.color      = color;

        text.gameObject.SetActive(true);

        yield return StartShowBigTextCor(text);
        yield return new WaitForSeconds(0.3F);
        yield return EndShowBigTextCor(text);
    }

    private IEnumerator StartShowBigTextCor(Text text)
    {
        // Alpha is forced to 0 even if the colour passed in was opaque.
        float timer = 0;

        Color newColor  = text.color;
        newColor.a      = 0;

        RectTransform rectTransformText = text.GetComponent<RectTransform>();

        while(timer < fadeTime)
        {
            // MoveTowards clamps at fadeTime, so with fadeTime 1 and frames of 0.4 s the timer
            // goes 0.4, 0.8, 1.0 and the last frame ends at full alpha.
            timer               = Mathf.MoveTowards(timer, fadeTime, Time.deltaTime);
            // Alpha rises linearly: a timer of 0.4 out of 1 gives 0.4.
            newColor.a          = timer == 0 ? 0 : timer / fadeTime;
            // y is held at 0, so the text only slides horizontally.
            Vector2 newPos	= new Vector2(EasingFunctions.FunctionABS(showBigTextFunction,timer,-200F,0F, fadeTime),0F);

            text.color = newColor;
            rectTransformText.anchoredPosition = newPos;
            yield return null;
        }

    }
    private IEnumerator EndShowBigTextCor(Text text)
    {
        float timer = 0;

        Color newColor  = text.color;
        // Starts fully opaque whatever the current alpha is.
        newColor.a      = 1F;
        RectTransform rectTransformText = text.GetComponent<RectTransform>();

        while(timer < fadeTime)
        {
            timer               = Mathf.MoveTowards(timer, fadeTime, Time.deltaTime);
            newColor.a          = timer == 0 ? 1F : 1F - (timer / fadeTime);
            // Always uses BackEaseIn here, not the serialized showBigTextFunction.
            Vector2 newPos	= new Vector2(EasingFunctions.FunctionABS(EasingFunctions.Easing.BackEaseIn,timer,0F,200F, fadeTime),0F);

            text.color                      = newColor;
            rectTransformText.anchoredPosition = newPos;
            yield return null;
        }

        // Hides the element until the rotation reuses it.
        text.gameObject.SetActive(false);
    }
}
