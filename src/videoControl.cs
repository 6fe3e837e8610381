/*
 * Rewarded-video button. It listens to Google Mobile Ads reward and close events, asks
 * AdController to show the video on click, and pays a random coin amount on reward. The rewarded
 * flag allows one payout each time the button comes into view.
 */
using UnityEngine;


using System;
public class videoControl : MonoBehaviour {

    private bool rewarded;

    /// <summary>
    /// Bounds for the coin payout.
    /// </summary>
    public int maxRewardPerVideo = 300;
    public int minRewardPerVideo = 100;
    // Use this for initialization
    void Start () {

        rewarded = false;
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdRewarded += this.reward;
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdClosed += this.earlyClose;
	}

    /// <summary>
    /// Runs each time the button comes into view: it resets the reward flag and enables the button
    /// only if a rewarded ad is ready.
    /// </summary>
    void OnBecameVisible() {
        rewarded = false;
        UIButton btnVideo = gameObject.GetComponent<UIButton>();

        if (!EasyMobile.AdManager.IsRewardedAdReady())
        {
            btnVideo.enabled = false;
        }
        else
        {
            btnVideo.enabled = true;
        }
    }

    public void click() {

        Debug.LogWarning("video btn clicked !!!");

        if (rewarded)
        {
            Debug.LogWarning("user has been rewarded, won't show again");
            return;
        }

        AdController.instance.ShowRewardVideo();
    }

    void reward(object sender, GoogleMobileAds.Api.Reward reward) {
        // The integer Random.Range excludes its maximum, so the defaults pay 100 to 299 coins.
        ApplicationModel.Coin += UnityEngine.Random.Range(minRewardPerVideo, maxRewardPerVideo);
        // Blocks further clicks until OnBecameVisible resets the flag.
        rewarded = true;
    }

    void earlyClose(object sender,EventArgs args) {
        Debug.LogWarning(" seems ad video closed early");
    }

    void OnDestroy() {
        // The ad object is a shared singleton, so the handlers are removed here to stop it calling
        // a destroyed button.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdRewarded -= this.reward;
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdClosed -= this.earlyClose;
    }
}
