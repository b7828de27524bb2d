// Not a stand-in itself: the helper that the service stand-ins (Google Play Games, Amazon
// GameCircle, Unity IAP) share to answer on a later frame, as over a network; see README.
using System;
using System.Collections;
using UnityEngine;

namespace StandIns
{
    internal static class Later
    {
        private static LaterRunner runner;

        /// <summary>
        /// Calls action on the next frame from a hidden object kept across loads; yielding null
        /// runs even while Time.timeScale is 0.
        /// </summary>
        public static void Call(Action action)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[services stand-in]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<LaterRunner>();
            }
            runner.StartCoroutine(NextFrame(action));
        }

        private static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }
    }

    internal class LaterRunner : MonoBehaviour
    {
    }
}
