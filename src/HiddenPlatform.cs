/*
 * Hide starts one coroutine that flashes the sprite's alpha for HideTime seconds, then disables
 * the sprite renderer and every BoxCollider2D gathered in Awake. A non-null HideCor marks a hide
 * in progress, so repeated Hide calls do nothing until it ends. Reset stops any running flash,
 * re-enables the colliders and sprite, and restores full alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiddenPlatform : MonoBehaviour
{
    [SerializeField] float HideTime = 5;
    [SerializeField] float FlashHgz = 1;
    [SerializeField] EasingFunctions.Easing FlashFunction = EasingFunctions.Easing.Linear;
    Coroutine HideCor;
    List<BoxCollider2D> BoxColliders = new List<BoxCollider2D>();
    SpriteRenderer Sprite;
    private void Awake()
    {
        BoxColliders.AddRange(GetComponents<BoxCollider2D>());
        Sprite = GetComponent<SpriteRenderer>();
    }
    public void Hide()
    {
        if (HideCor == null)
        {
            HideCor = StartCoroutine(StartHide());
        }
    }
    IEnumerator StartHide()
    {
        float timer = 0;
        float timerHgz = 0;
        Color newColor = Sprite.color;
        float startAlpha = 1;
        float targetAlpha = 0;
        while (timer < HideTime)
        {
            // MoveTowards clamps the timer at HideTime, so the loop ends exactly there.
            timer = Mathf.MoveTowards(timer, HideTime, Time.deltaTime);
            timerHgz = Mathf.MoveTowards(timerHgz, FlashHgz, Time.deltaTime);
            // With FlashHgz 1, FunctionABS gets alpha endpoints 1 to 0 over the first second, 0 to
            // 1 over the next, and so on until HideTime.
            if (timerHgz >= FlashHgz)
            {
                timerHgz = 0;
                var temp = startAlpha;
                startAlpha = targetAlpha;
                targetAlpha = temp;
            }
            newColor.a = EasingFunctions.FunctionABS(FlashFunction, timerHgz, startAlpha, targetAlpha,FlashHgz);
            Sprite.color = newColor;
            yield return null;
        }
        for (int i = 0; i < BoxColliders.Count; i++)
        {
            BoxColliders[i].enabled = false;
        }
        Sprite.enabled = false;
        // Clearing the handle lets a later Hide start a new run.
        HideCor = null;
    }
    public void Reset()
    {
        if (HideCor != null)
        {
            StopCoroutine(HideCor);
            HideCor = null;
        }
        for (int i = 0; i < BoxColliders.Count; i++)
        {
            BoxColliders[i].enabled = true;
        }
        Sprite.enabled = true;
        Color tempColor = Sprite.color;
        tempColor.a = 1;
        Sprite.color = tempColor;
    }
}
