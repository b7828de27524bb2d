/*
 * Coroutine helper that waits the given seconds of unscaled time, so the wait still ends while
 * Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CorHelper
{
    public static IEnumerator WaitForSecondsUnscaleTime(float time)
    {
        float timer = 0f;

        while(timer < time)
        {
            timer = Mathf.MoveTowards(timer, time, Time.unscaledDeltaTime);
            yield return null;
        }
    }
}
