namespace Utils
{
	/// <summary>
	/// Which scene the game is in: the menu scene, or Main, the match scene ("Game") that the menus
	/// record when they start a match.
	/// </summary>
	public enum Scenes
	{
		Menu,
		Main
	}
}
