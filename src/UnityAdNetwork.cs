/*
 * Adapts the Unity Ads readiness check and show call to IAdNetwork; Initialize does nothing. Show
 * registers AdCallback through ShowOptions, which calls RewardPlayer with true only for a Finished
 * result. A skipped or failed ad still calls RewardPlayer(false), which restores audio.
 */
using UnityEngine;

public class UnityAdNetwork : SingletonBase<UnityAdNetwork>, IAdNetwork
{
    public void Initialize()
    {

    }

    public void Show()
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            options.resultCallback = AdCallback;
            UnityEngine.Advertisements.Advertisement.Show(null, options);
        }
        else
            Debug.Log("Unity Ad not ready");
    }

    public bool IsAdReady()
    {
        return UnityEngine.Advertisements.Advertisement.IsReady();
    }

    void AdCallback(UnityEngine.Advertisements.ShowResult result)
    {
        // Only ShowResult.Finished counts as finished; every other result passes false.
        AdsHelper.Instance.RewardPlayer(result == UnityEngine.Advertisements.ShowResult.Finished);
    }

}
