/*
 * Adapts Vungle to IAdNetwork. Initialize calls Vungle.init with an Android id, an iOS id and an
 * empty third value. Show plays an incentivized ad when one is available, and the finish event,
 * subscribed while the component is enabled, rewards only completed views.
 */
using UnityEngine;

public class VungleAdNetwork : SingletonBase<VungleAdNetwork>, IAdNetwork
{
    public void Initialize()
    {
        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", "");
    }

    void OnEnable()
    {
        Vungle.onAdFinishedEvent += onAdFinishedEvent;
    }

    public void Show()
    {
        if (Vungle.isAdvertAvailable())
        {
            // The incentivized flag requests a rewarded-style playback from the SDK.
            var options = new System.Collections.Generic.Dictionary<string, object>
            {
                {"incentivized", true }
            };
            Vungle.playAdWithOptions(options);
        }
        else
            Debug.Log("Vungle Ad not ready");
    }

    public bool IsAdReady()
    {
        return Vungle.isAdvertAvailable();
    }

    void onAdFinishedEvent(AdFinishedEventArgs arg)
    {
        Debug.Log("onAdFinishedEvent. watched: " + arg.TimeWatched + ", length: " + arg.TotalDuration + ", isCompletedView: " + arg.IsCompletedView);
        // A partial view makes no call into AdsHelper.
        if (arg.IsCompletedView)
            AdsHelper.Instance.RewardPlayer(true);
    }
    void OnDisable()
    {
        Vungle.onAdFinishedEvent -= onAdFinishedEvent;
    }

}
