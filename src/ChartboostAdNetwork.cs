/*
 * Exposes Chartboost rewarded video at the MainMenu location through IAdNetwork; Initialize does
 * nothing. A readiness check or show that finds no video asks the SDK to cache one so a later
 * check can succeed. A completed video, reported through an SDK event subscribed while the
 * component is enabled, rewards the player.
 */
using UnityEngine;

public class ChartboostAdNetwork : SingletonBase<ChartboostAdNetwork>, IAdNetwork
{
    public void Initialize()
    {
    }

    /// <summary>
    /// Paired with OnDisable so that re-enabling does not add a second handler.
    /// </summary>
    void OnEnable()
    {
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    public void Show()
    {
        if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.MainMenu))
            ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.MainMenu);
        else
        {
            Debug.Log("Chartboost Ad not ready");
            ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.MainMenu);
        }
    }

    public bool IsAdReady()
    {
        if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.MainMenu))
            return true;
        else
        {
            // Returns false now but starts caching, so a later call may find a video.
            ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.MainMenu);
            return false;
        }
    }

    /// <summary>
    /// The location and reward amount are ignored; every completion counts as finished.
    /// </summary>
    void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
    {
        //Player should be rewarded for success case
        AdsHelper.Instance.RewardPlayer(true);
    }

    void OnDisable()
    {
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
    }
}
