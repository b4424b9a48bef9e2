/// <summary>
/// One rewarded-video ad network. AdsHelper picks the first ready network and shows its ad; the
/// network reports the result back through AdsHelper.RewardPlayer.
/// </summary>
public interface IAdNetwork
{
	void Initialize();
	void Show();
	bool IsAdReady();
}
