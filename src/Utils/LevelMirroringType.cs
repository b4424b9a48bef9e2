namespace Utils
{
	/// <summary>
	/// How an arena is mirrored when the match wants it mirrored: not at all, or by rotating it
	/// half a turn around the vertical axis.
	/// </summary>
	public enum LevelMirroringType
	{
		None,
		Rotate
	}
}
