namespace Utils
{
	/// <summary>
	/// Kind of match being played: a football match against the AI or a friend, a challenge
	/// (mission), or a two-player multiplayer match.
	/// </summary>
	public enum GameMode
	{
		Football,
		FootballMission,
		Multiplayer
	}
}
