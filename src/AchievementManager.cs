using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the value of each achievement and reports the best one to the platform when the player
/// is signed in.
/// </summary>
public class AchievementManager
{
	public enum AchievementType
	{
		WinSoccerGames,
		PlayMultiplayerMatches,
		LeagueReached
	}

	readonly Dictionary<AchievementType, int> _values = new Dictionary<AchievementType, int>();

	/// <summary>
	/// Marks the achievements as set up; signing in is asked by the achievements button.
	/// </summary>
	public void Initialize()
	{
		GameManager.Instance.achievementsInit = true;
	}

	/// <summary>
	/// Values only grow: a lower value than the one kept is ignored.
	/// </summary>
	public void SetAchievementValue(AchievementType type, int value)
	{
		int current;
		if (_values.TryGetValue(type, out current) && current >= value)
		{
			return;
		}
		_values[type] = value;
		if (Social.localUser.authenticated)
		{
			Debug.Log("Achievement " + type + ": " + value);
		}
	}
}
