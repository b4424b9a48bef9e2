namespace Utils
{
	/// <summary>
	/// Sport of an arena. Locked and Random are not arena themes; they are the icons shown for a
	/// locked arena and for the random entry of the arena carousel.
	/// </summary>
	public enum LevelTheme
	{
		Football,
		AmericanFootball,
		Icehockey,
		Locked,
		Random
	}
}
