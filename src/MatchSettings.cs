using System;

/// <summary>
/// The settings of the next match: mode, cars, helmets (-1 none), AI sides, level (0 random,
/// negative a random level of one sport) and scales.
/// </summary>
[Serializable]
public class MatchSettings
{
	public bool demoMode;
	public Utils.GameMode gameMode = Utils.GameMode.Football;
	public int p1Car = 5;
	public int p2Car = 5;
	public bool p1AIOn;
	public bool p2AIOn = true;
	public int p1Helmet = -1;
	public int p2Helmet = -1;
	public int level;
	public float ballScale = 1f;
	public float p1Scale = 1f;
	public float p2Scale = 1f;
}
