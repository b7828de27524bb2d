/*
 * Wraps the rewarded-video ad SDK in static calls. InitAD initializes the SDK and registers one
 * listener instance, and that listener's callbacks switch two indicator objects and grant a
 * reward. Callers register the loaded and unloaded indicators with UpdateGameObjects and request a
 * video with StartShowVideo. When the listener hears that a video closed after finishing, the
 * stored reward type is applied and then cleared.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class AD : MonoBehaviour, IRewardedVideoAdListener {
    private static AD Instance;
    private static string appKey = "YOUR_APPODEAL_APP_KEY";
    /// <summary>
    /// Set by the last StartShowVideo call, read once in OnShowVideo, then reset to None.
    /// </summary>
    private static RewardType RewardOnShowVideo;

    public static GameObject IsLoadedObject;
    public static GameObject IsUnloadedObject;

    public static void InitAD() {
          Instance = new AD();
          Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);
          // The SDK calls back into Instance, but its callback methods only touch static members,
          // so all of this class's state is static.
          Appodeal.setRewardedVideoCallbacks(Instance);
     }

     #region UI
     public static void UpdateGameObjects(GameObject isLoadedObject, GameObject isUnloadedObject) {
          IsLoadedObject = isLoadedObject;
          IsUnloadedObject = isUnloadedObject;
          ChechLoadedVideo();
     }

     private static void ChechLoadedVideo() {
          LoadedVideo(VideoIsLoad); 
     }

     private static void LoadedVideo(bool value) {
          // Either indicator may not be registered yet or may have been destroyed; in that case
          // the call changes nothing.
          if(IsLoadedObject == null || IsUnloadedObject == null) { return; }
          IsLoadedObject.SetActive(value);
          IsUnloadedObject.SetActive(!value);
     }
     #endregion

     #region CallVideo
     public static bool StartShowVideo(RewardType reward) {
          RewardOnShowVideo = reward;
          if(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)) {
               Appodeal.show(Appodeal.REWARDED_VIDEO);
               return true;
          }
          // When no video is ready, the method returns false without showing anything, and the SDK
          // is initialized again for rewarded video first.
          Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);
          return false;
     }

     public static bool VideoIsLoad => Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);

     private static void OnShowVideo() {
          switch(RewardOnShowVideo) {
               case RewardType.Reanimate:
               // Only Reanimate has an action: hide the loaded indicator, revive through
               // CanvasController, then reinitialize the SDK. Other reward types only get reset.
               LoadedVideo(false);
               Singleton<CanvasController>.Instance.ReanimateVoid();
               Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);
               break;
          }
          RewardOnShowVideo = RewardType.None;
     }
     #endregion

     #region Банальные функции для показа видео
     public void onRewardedVideoLoaded() {
          LoadedVideo(true);
     }

     public void onRewardedVideoFailedToLoad() {
     }

     public void onRewardedVideoShown() {
     }

     public void onRewardedVideoFinished(int amount, string name) {
     }

     public void onRewardedVideoClosed(bool finished) {
          // Only a finished view grants the reward; closing early leaves RewardOnShowVideo set.
          if (finished) { OnShowVideo(); }
     }
     #endregion
}
