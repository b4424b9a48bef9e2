/*
 * Picks and saves a preferred ad network for the player, then orders the four network singletons
 * into a fallback list with the preferred one first. Requests to show an ad go to the first
 * network that reports an ad ready. IsAdReady initializes on demand and stores its pick in
 * activeNetwork, which ShowAd and ShowRewardedAd then call Show on, so a readiness check must come
 * right before each show. The reward context is kept in fields until a network's completion
 * callback calls RewardPlayer. Sound and music are muted on show and restored in RewardPlayer
 * according to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AdsHelper : SingletonBase<AdsHelper>
{
    /// <summary>
    /// The numeric values (NoNetwork 0, UnityAds 1, Vungle 2, Chartboost 3, AdMob 4) are what
    /// PlayerData.adNetworkId stores, so reordering members would change what saved ids mean.
    /// </summary>
    public enum AdNetworkIds
    {
        NoNetwork,
        UnityAds,
        Vungle,
        Chartboost,
        AdMob
    };
    /// <summary>
    /// Together with _coinReward, _from and _del, this holds the context of the pending rewarded
    /// ad: ShowRewardedAd sets it and RewardPlayer reads it.
    /// </summary>
    Utils.AdRewardType _currentAdRewardType;
    string _from = string.Empty;
    string _interstitialFrom = string.Empty;
    public ParticleSystem flyingCoinsParticle;
    bool _flyingCoinsNeeded = false;
    bool _interstitialReady = false;
    int _coinReward;
    bool isInitialized = false;
    /// <summary>
    /// Priority order of networks; index 0 is tried first by IsAdReady.
    /// </summary>
    IAdNetwork[] allNetworks;
    int networkCount;
    /// <summary>
    /// Null until IsAdReady first finds a ready network; it then keeps the last network found
    /// ready.
    /// </summary>
    IAdNetwork activeNetwork;

    public delegate void adDelegate();
    private AdsHelper.adDelegate _del;

    /// <summary>
    /// Initializes here only if an earlier IsAdReady call has not already done so.
    /// </summary>
    void Start()
    {
        if (!isInitialized)
            Initialize();
    }

    void Initialize()
    {
        // This count is both the array size and the highest valid saved id, so valid ids run from
        // 1 to 4.
        networkCount = 4;//Number of ad networks
        allNetworks = new IAdNetwork[networkCount];

        // Zero (NoNetwork), negative values and anything above 4 are treated as no choice and
        // re-rolled.
        if (GameManager.instance.PlayerData.adNetworkId <= 0 || GameManager.instance.PlayerData.adNetworkId > networkCount)//If there isn't existing record for ad network or record is wrong
        {
            // The int overload's upper bound is exclusive, so this yields 1 to 100. For example,
            // 97 gives Vungle, 93 Chartboost, 88 AdMob and 50 UnityAds.
            int randomValue = UnityEngine.Random.Range(1, 101);//Random value between 1 and 100
            if (randomValue > 95)//5% chance
                GameManager.instance.PlayerData.adNetworkId = (int)AdNetworkIds.Vungle;
            else if (randomValue > 90)//Next 5% chance (10%)
                GameManager.instance.PlayerData.adNetworkId = (int)AdNetworkIds.Chartboost;
            else if (randomValue > 85)//Next 5% chance (15%)
                GameManager.instance.PlayerData.adNetworkId = (int)AdNetworkIds.AdMob;
            else//85% chance
                GameManager.instance.PlayerData.adNetworkId = (int)AdNetworkIds.UnityAds;                
            // Saving makes the roll happen once; later sessions reuse the stored id.
            GameManager.instance.SaveGame();
        }

        // Each branch puts the preferred network first, followed by a fixed fallback order for the
        // remaining three.
        if (GameManager.instance.PlayerData.adNetworkId == (int)AdNetworkIds.Vungle)//If network id ==2
        {
            allNetworks[0] = VungleAdNetwork.Instance;
            allNetworks[1] = ChartboostAdNetwork.Instance;
            allNetworks[2] = UnityAdNetwork.Instance;
            allNetworks[3] = NewAdMobAdNetwork.Instance;
        }
        else if (GameManager.instance.PlayerData.adNetworkId == (int)AdNetworkIds.UnityAds)//If network id ==1
        {
            allNetworks[0] = UnityAdNetwork.Instance;
            allNetworks[1] = NewAdMobAdNetwork.Instance;
            allNetworks[2] = VungleAdNetwork.Instance;
            allNetworks[3] = ChartboostAdNetwork.Instance;
        }
        else if (GameManager.instance.PlayerData.adNetworkId == (int)AdNetworkIds.Chartboost) //If network id ==3
        {
            allNetworks[0] = ChartboostAdNetwork.Instance;
            allNetworks[1] = UnityAdNetwork.Instance;
            allNetworks[2] = NewAdMobAdNetwork.Instance;
            allNetworks[3] = VungleAdNetwork.Instance;
        }
        else if (GameManager.instance.PlayerData.adNetworkId == (int)AdNetworkIds.AdMob)//If network id ==4
        {
            allNetworks[0] = NewAdMobAdNetwork.Instance;
            allNetworks[1] = VungleAdNetwork.Instance;
            allNetworks[2] = ChartboostAdNetwork.Instance;
            allNetworks[3] = UnityAdNetwork.Instance;
        }


        // Every network is initialized, not just the preferred one, so fallbacks can load ads too.
        for (int i = 0; i < allNetworks.Length; i++)
        {
            allNetworks[i].Initialize();
        }
        isInitialized = true;
    }

    /// <summary>
    /// Rebuilds the order from the current saved id without initializing anything, so it needs
    /// Initialize to have allocated allNetworks first; an id matching no branch leaves the order
    /// unchanged.
    /// </summary>
    public void UpdateNetworkOrder()
    {
        if (GameManager.instance.PlayerData.adNetworkId == (int)AdNetworkIds.Vungle)//If network id ==2
        {
            allNetworks[0] = VungleAdNetwork.Instance;
            allNetworks[1] = ChartboostAdNetwork.Instance;
            allNetworks[2] = UnityAdNetwork.Instance;
            allNetworks[3] = NewAdMobAdNetwork.Instance;
        }
        else if (GameManager.instance.PlayerData.adNetworkId == (int)AdNetworkIds.UnityAds)//If network id ==1
        {
            allNetworks[0] = UnityAdNetwork.Instance;
            allNetworks[1] = NewAdMobAdNetwork.Instance;
            allNetworks[2] = VungleAdNetwork.Instance;
            allNetworks[3] = ChartboostAdNetwork.Instance;
        }
        else if (GameManager.instance.PlayerData.adNetworkId == (int)AdNetworkIds.Chartboost) //If network id ==3
        {
            allNetworks[0] = ChartboostAdNetwork.Instance;
            allNetworks[1] = UnityAdNetwork.Instance;
            allNetworks[2] = NewAdMobAdNetwork.Instance;
            allNetworks[3] = VungleAdNetwork.Instance;
        }
        else if (GameManager.instance.PlayerData.adNetworkId == (int)AdNetworkIds.AdMob)//If network id ==4
        {
            allNetworks[0] = NewAdMobAdNetwork.Instance;
            allNetworks[1] = VungleAdNetwork.Instance;
            allNetworks[2] = ChartboostAdNetwork.Instance;
            allNetworks[3] = UnityAdNetwork.Instance;
        }     
    }

    /// <summary>
    /// A plain ad sets no reward type, so a later completion callback reaches RewardPlayer's None
    /// case and only restores audio.
    /// </summary>
    public void ShowAd()
    {
        if (IsAdReady())
        {
            // A plain ad carries no reward, so the context of an earlier rewarded ad is cleared.
            _del = null;
            _from = string.Empty;
            _currentAdRewardType = Utils.AdRewardType.None;
            activeNetwork.Show();
            AudioManager.Instance.MuteFX();
            AudioManager.Instance.MuteMusic();
        }
    }

    public bool IsAdReady()
    {
        if (!isInitialized)
            Initialize();
        // The first network that reports ready wins; the check itself is what sets activeNetwork
        // for the caller's Show.
        for (int i = 0; i < allNetworks.Length; i++)
        {
            if (allNetworks[i].IsAdReady())
            {
                activeNetwork = allNetworks[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// When no network is ready, the stored context is left unchanged. If coinAmount is left at its
    /// default, a Coins reward grants 0 coins.
    /// </summary>
    public void ShowRewardedAd(Utils.AdRewardType adRewardType, string from, int coinAmount = 0, adDelegate adDel = null)
    {
        if (IsAdReady())
        {
            _del = adDel;
            _coinReward = coinAmount;
            _from = from;
            _currentAdRewardType = adRewardType;
            activeNetwork.Show();
            AudioManager.Instance.MuteFX();
            AudioManager.Instance.MuteMusic();
        }
        else
        {
            Debug.Log("Ad not available");
        }
    }

    /// <summary>
    /// Rewards player if ad is finished
    /// </summary>
    /// <param name="adFinished">If true, player will be rewarded.</param>
    public void RewardPlayer(bool adFinished)
    {
        // If the ad was not finished, rewards and tracking are skipped, but audio is still
        // restored below.
        if (adFinished)
        {

            AnalyticsController.Event("Ad Finished", new string[] { "Ad" }, new Dictionary<string, string>() { { "from", _from } });
            
            GameManager gm = GameManager.instance;
            switch (_currentAdRewardType)
            {
                case Utils.AdRewardType.None:
                    break;
                case Utils.AdRewardType.Coins:
                    // The stored amount itself is multiplied, so with 50 coins and a multiplier of
                    // 2, 100 coins are added and reported.
                    _coinReward *= gm.GetRewardMultiplier();//Multiply rewards if double reward power is on
                    gm.PlayerData.coins += _coinReward;//Reward player
                    gm.GotIncomeFromSource(_coinReward, "ad");
                    _flyingCoinsNeeded = true;
                    gm.SaveGame();
                    gm.AddCoins(_coinReward);
                    // Rewards started from the source "IAP Menu" skip the mission and match
                    // upgrade events.
                    if (_from != "IAP Menu")//Not called from iap menu (triggered by a button click in prev.result screen)
                    {
                        if (GameManager.instance.matchSettings.gameMode == Utils.GameMode.FootballMission)//Football, Fullfilled a mission
                        {
                            AnalyticsManager.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.MissionModeRewardUpgraded);
                        }
                        else//Football, exhibition mode
                        {
                            AnalyticsManager.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.MatchModeRewardUpgraded);
                        }
                    }
                    break;
                case Utils.AdRewardType.TwoVsTwo:
                    GameObject.FindObjectOfType<GameUI>().StartTwoVsTwo(true);
                    GameManager.Instance.currentGameType = GameManager.GameType.TwoVSTwo;
                    AnalyticsManager.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.TwoVsTwoClicked);
                    break;
                case Utils.AdRewardType.SkipMission:
                    GameManager.instance.RemoveAdSkip();
                    break;
                default:
                    break;
            }
            // The caller's callback runs after the reward type has been handled.
            if (_del != null)
                _del();
            var afParameters = new Dictionary<string, string>();
            afParameters.Add("af_currency", "USD");
            afParameters.Add("af_revenue", "0.01");
            afParameters.Add("af_quantity", "1");
            afParameters.Add("af_content_type", "ad");
            AppsFlyer.trackRichEvent("af_sports_ad_watched", afParameters);
        }
        // GetInt returns 0 for a missing key, so each channel is unmuted only when its setting is
        // exactly 1.
        int soundFxOn = PlayerPrefs.GetInt("SoundFXEnabled");
        if (soundFxOn == 1)
            AudioManager.Instance.UnMuteFX();

        int musicOn = PlayerPrefs.GetInt("MusicEnabled");
        if (musicOn == 1)
            AudioManager.Instance.UnMuteMusic();
    }

}
