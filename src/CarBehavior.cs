using UnityEngine;

/// <summary>
/// A car: its data (id, names, sport theme, how it is unlocked, upgrade caps) and, on a car in a
/// match, the player (1 or 2) driving it. The templates come from StaticDataObjects.Cars.
/// </summary>
public class CarBehavior : MonoBehaviour
{
	public int id;
	/// <summary>Base of the car's sprite names and its name in analytics.</summary>
	public string nameKey = string.Empty;
	/// <summary>Key of the car's displayed name.</summary>
	public string localizationKey = string.Empty;
	public Utils.LevelTheme theme;
	public Utils.UnlockedBy unlockedBy;
	public int maxHandlingLevel;
	public int maxDensityLevel;
	public int maxVelocityLevel;
	/// <summary>Set by the match when it spawns the car.</summary>
	public int player;

	public int GetPlayer()
	{
		return player;
	}
}
