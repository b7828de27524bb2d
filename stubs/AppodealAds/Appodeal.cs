// Stand-in for the Appodeal ad network's Unity API (AppodealAds.Unity.Api.Appodeal), rewarded
// video only; see README. Compiled into the Game assembly, beside the listener interface it calls.
// After initialize a video loads on a later frame; show plays it over later frames; a shown
// video is used up until the next initialize. With StandInNoFill (the host's --no-fill) nothing
// ever loads. What it does is printed as "[ads] ...".
using System;
using System.Collections;
using AppodealAds.Unity.Common;
using StandIns;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 128;

        /// <summary>
        /// Set by the host's --no-fill: the network has no video to give.
        /// </summary>
        public static bool StandInNoFill;

        private static IRewardedVideoAdListener listener;
        private static bool loaded;
        private static bool loading;

        public static void initialize(string appKey, int adTypes)
        {
            Console.WriteLine("[ads] initialize");
            if ((adTypes & REWARDED_VIDEO) == 0 || loaded || loading)
            {
                return;
            }
            loading = true;
            Later.Run(Load());
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener rewardedVideoListener)
        {
            listener = rewardedVideoListener;
        }

        public static bool isLoaded(int adTypes)
        {
            return (adTypes & REWARDED_VIDEO) != 0 && loaded;
        }

        public static void show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                Console.WriteLine("[ads] nothing to show");
                return;
            }
            loaded = false;
            Later.Run(Play());
        }

        private static IEnumerator Load()
        {
            yield return null;
            loading = false;
            if (StandInNoFill)
            {
                Console.WriteLine("[ads] rewarded video failed to load (no fill)");
                if (listener != null)
                {
                    listener.onRewardedVideoFailedToLoad();
                }
                yield break;
            }
            loaded = true;
            Console.WriteLine("[ads] rewarded video loaded");
            if (listener != null)
            {
                listener.onRewardedVideoLoaded();
            }
        }

        private static IEnumerator Play()
        {
            yield return null;
            Console.WriteLine("[ads] rewarded video shown");
            if (listener != null)
            {
                listener.onRewardedVideoShown();
            }
            yield return null;
            Console.WriteLine("[ads] rewarded video finished");
            if (listener != null)
            {
                listener.onRewardedVideoFinished(1, "reward");
            }
            yield return null;
            Console.WriteLine("[ads] rewarded video closed");
            if (listener != null)
            {
                listener.onRewardedVideoClosed(true);
            }
        }
    }
}
