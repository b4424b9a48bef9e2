namespace Utils
{
	/// <summary>
	/// Where the camera frames an arena vertically.
	/// </summary>
	public enum LevelCameraPosition
	{
		Default,
		Low,
		High
	}
}
