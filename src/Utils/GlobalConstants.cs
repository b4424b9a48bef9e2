namespace Utils
{
	/// <summary>
	/// Game-wide numbers. An arena is LevelWidthInPixels x LevelHeightInPixels world units, centred
	/// on the origin; the water levels are heights in the same units.
	/// </summary>
	public static class GlobalConstants
	{
		public const int LevelWidthInPixels = 454;
		public const int LevelHeightInPixels = 307;

		public const float DefaultMinWaterLevel = -150f;
		public const float DefaultMaxWaterLevel = -60f;

		public const int FBLikeRewardAmount = 50;
		/// <summary>Coins of the end-of-match reward drones: the normal one, and the big one paid for watching an ad.</summary>
		public const int NormalRewardAmount = 25;
		public const int BigRewardAmount = 75;
	}
}
