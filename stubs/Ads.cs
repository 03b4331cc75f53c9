// Plain stand-ins for the two ad services, AdMob (admob.Admob) and Unity Ads
// (UnityEngine.Advertisements). No ad is fetched or shown: loading makes an ad ready, showing one
// prints that it was shown. Not the services' code.
using System;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class Admob
    {
        static Admob instance;
        bool interstitial, video;
        public AdmobEventHandler rewardedVideoEventHandler;

        public static Admob Instance() => instance ?? (instance = new Admob());
        public void initAdmob(string bannerId, string interstitialId) { interstitial = video = false; }
        public void loadInterstitial() { interstitial = true; }
        public bool isInterstitialReady() => interstitial;
        public void showInterstitial() { interstitial = false; UnityEngine.Debug.Log("ad: interstitial shown"); }
        public void loadRewardedVideo(string id) { video = true; }
        public bool isRewardedVideoReady() => video;
        public void showRewardedVideo()
        {
            video = false;
            UnityEngine.Debug.Log("ad: rewarded video shown");
            rewardedVideoEventHandler?.Invoke("onRewarded", "");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placement) => true;
        public static void Show(string placement, ShowOptions options)
        {
            Debug.Log("ad: " + placement + " shown");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
