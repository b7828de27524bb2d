// Not a stand-in itself: the helper that the service stand-ins (Google Play Games, Amazon
// GameCircle, Unity IAP, Appodeal) share to answer on a later frame, as over a network; see README.
// Public because Appodeal's stand-in is compiled into the Game assembly.
using System;
using System.Collections;
using UnityEngine;

namespace StandIns
{
    public static class Later
    {
        private static LaterRunner runner;

        /// <summary>
        /// Calls action on the next frame.
        /// </summary>
        public static void Call(Action action)
        {
            Run(NextFrame(action));
        }

        /// <summary>
        /// Runs the coroutine on a hidden object kept across loads; yielding null runs even while
        /// Time.timeScale is 0.
        /// </summary>
        public static void Run(IEnumerator routine)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[services stand-in]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<LaterRunner>();
            }
            runner.StartCoroutine(routine);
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
