using System;

/// <summary>
/// Lifetime counters kept in the save.
/// </summary>
[Serializable]
public class PlayerStatistics
{
	public int footballMatchesWon;
	public int football2PMatchesPlayed;
	public int highestStarAmount;
	public int dailySportsChallengesCompleted;
}
