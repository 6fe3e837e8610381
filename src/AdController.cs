/*
 * Wraps the ad libraries for the rest of the game and keeps one instance across scenes: each
 * request or show call goes to EasyMobile's AdManager or to the rewarded video of GoogleMobileAds,
 * and its outcome, load, show or failShow, is posted through NetworkController with the platform
 * and ad unit id. A rewarded video is loaded at Start and loaded again right after each show, so
 * one is ready for the next call.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using EasyMobile;

/// <summary>
/// Shows the banner, interstitial and rewarded video ads, and posts an ad log for each.
/// </summary>
public class AdController : MonoBehaviour
{
    public static AdController instance = null;
    public string platform = "admob";
    public string adUnitId = "default";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        loadRewardVideo();
    }

    public void requestBannerAd()
    {
        AdManager.ShowBannerAd();
        postAdLog("show", "banner");
    }

    public void requestAdInter()
    {
        AdManager.LoadInterstitialAd();
        postAdLog("load", "interstitial");
    }

    public void showAdInter()
    {
        if (AdManager.IsInterstitialAdReady())
        {
            AdManager.ShowInterstitialAd();
            postAdLog("show", "interstitial");
        }
        else
        {
            // A show without an earlier requestAdInter finds nothing ready and is only logged.
            postAdLog("failShow", "interstitial");
        }
    }

    public void SHowVideoAd()
    {
        ShowRewardVideo();
    }

    public void ShowRewardVideo()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
            postAdLog("show", "video");
            loadRewardVideo();
        }
        else
        {
            postAdLog("failShow", "video");
        }
    }

    private void loadRewardVideo()
    {
        RewardBasedVideoAd.Instance.LoadAd(adUnitId);
        postAdLog("load", "video");
    }

    private void postAdLog(string status, string form)
    {
        NetworkController.instance.PostAdLog(platform, adUnitId, status, form);
    }
}
