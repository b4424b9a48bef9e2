using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Network manager class for AdMob mediation Unity plugin
/// https://developers.google.com/admob/unity/plugin
/// </summary>
public class NewAdMobAdNetwork : SingletonBase<NewAdMobAdNetwork>, IAdNetwork
{
    private RewardBasedVideoAd rewardedVideoAd;

    public void Initialize()
    {
        // Uses the shared rewarded instance and requests the first ad here at initialization.
        rewardedVideoAd = RewardBasedVideoAd.Instance;
        AdRequest request = new AdRequest.Builder().Build();
        rewardedVideoAd.LoadAd(request, "YOUR_ADMOB_REWARDED_AD_UNIT_ID");
        rewardedVideoAd.OnAdRewarded += RewardedVideoAd_OnAdRewarded;
        rewardedVideoAd.OnAdClosed += RewardedVideoAd_OnAdClosed;
    }

    /// <summary>
    /// Event to be fired when ad is closed by user
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RewardedVideoAd_OnAdClosed(object sender, EventArgs e)
    {
        // Closing without a reward still requests the next ad, so this network can become ready
        // again.
        LoadAnother();
        UnityEngine.Debug.Log("Ad Closed");
    }

    /// <summary>
    /// Event to be fired when ad is watched successfully(reward player)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RewardedVideoAd_OnAdRewarded(object sender, Reward e)
    {
        // The reward goes through AdsHelper, which also restores audio, and then another ad is
        // requested.
        AdsHelper.Instance.RewardPlayer(true);
        UnityEngine.Debug.Log("Rewarded! " + e.Amount);
        LoadAnother();
    }

    public void Show()
    {
        // Show checks readiness itself, so calling it with no ad loaded only logs.
        if (IsAdReady())//Call IsAdReady
        {
            UnityEngine.Debug.Log("Showing ad");
            rewardedVideoAd.Show();
        }
        else
        {
            UnityEngine.Debug.Log("AdMob not loaded.");
        }
    }

    public bool IsAdReady()
    {
        UnityEngine.Debug.Log("IsAdReady: " + rewardedVideoAd.IsLoaded());
        // Readiness means only that a loaded ad is held. Nothing here starts a load.
        return rewardedVideoAd.IsLoaded();//Check if ad is loaded
    }

    /// <summary>
    /// Loads a new ad when called
    /// </summary>
    private void LoadAnother()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardedVideoAd.LoadAd(request, "YOUR_ADMOB_REWARDED_AD_UNIT_ID");//Load an ad   
    }
}
