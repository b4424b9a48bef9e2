namespace Utils
{
	/// <summary>
	/// The sudden death hazards an arena can run. Water comes first: it is the default of an
	/// unset slot and the fallback for an unknown type.
	/// </summary>
	public enum SuddenDeathType
	{
		Water,
		StaticWater,
		Asteroids,
		Spikes,
		Volcano,
		Cows
	}
}
