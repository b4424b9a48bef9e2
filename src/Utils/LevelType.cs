namespace Utils
{
	/// <summary>
	/// Kind of arena: a normal one, or a special one with its own rules.
	/// </summary>
	public enum LevelType
	{
		Normal,
		Special
	}
}
