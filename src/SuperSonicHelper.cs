/*
 * Singleton holding the same reward and interstitial state fields as AdsHelper, plus language and
 * UTC offset strings; it declares no methods.
 */
using UnityEngine;

public class SuperSonicHelper : SingletonBase<SuperSonicHelper>
{
    Utils.AdRewardType _currentAdRewardType;
    string _from = string.Empty;
    string _interstitialFrom = string.Empty;
    public ParticleSystem flyingCoinsParticle;
    bool _flyingCoinsNeeded=false;
    bool _interstitialReady = false;

    int _coinReward;

    private string language;
    private string utcOffset;

}
