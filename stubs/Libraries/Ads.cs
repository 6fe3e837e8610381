// Stand-ins for the ad services GoogleMobileAds and EasyMobile: an ad is ready once loaded; showing
// the rewarded video raises OnAdRewarded, then OnAdClosed. Nothing is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs { }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        bool _loaded;

        /// <summary>
        /// Loading succeeds at once here, and Show raises its events inside the call; the Google
        /// Mobile Ads SDK reports both later, asynchronously.
        /// </summary>
        public void LoadAd(string adUnitId) { _loaded = true; }
        public bool IsLoaded() { return _loaded; }

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log("ad: rewarded video shown");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}

namespace EasyMobile
{
    public static class AdManager
    {
        static bool _interstitial;

        public static bool IsRewardedAdReady() { return GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded(); }
        public static void ShowBannerAd() { Debug.Log("ad: banner shown"); }
        public static void LoadInterstitialAd() { _interstitial = true; }
        public static bool IsInterstitialAdReady() { return _interstitial; }

        public static void ShowInterstitialAd()
        {
            _interstitial = false;
            Debug.Log("ad: interstitial shown");
        }
    }
}
