namespace Utils
{
	/// <summary>
	/// What a watched rewarded ad pays out.
	/// </summary>
	public enum AdRewardType
	{
		None,
		Coins,
		TwoVsTwo,
		SkipMission
	}
}
