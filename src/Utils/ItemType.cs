namespace Utils
{
	/// <summary>
	/// Kind of unlockable content.
	/// </summary>
	public enum ItemType
	{
		Car,
		Level
	}
}
