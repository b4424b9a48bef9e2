using System;
using System.Collections.Generic;
using Serializer;

/// <summary>
/// Everything saved about the player, written as JSON by GameManager.SaveGame. A new object is the
/// starter state: car 5, levels 51, 95, 113 and 116, onboarding phase 0; GameManager adds the
/// per-car entries and the red rivals.
/// </summary>
[Serializable]
public class PlayerData
{
	public int gamePhase;
	public int coins;
	public int tickets;
	public bool askLogin;
	public int AIDifficulty;
	public int adNetworkId;

	public HashSet<string> seenGuideItems = new HashSet<string>();
	public HashSet<int> openCarIds = new HashSet<int> { 5 };
	public HashSet<int> openLevelIds = new HashSet<int> { 51, 95, 113, 116 };

	public bool firstUpgradePointWon;
	public bool firstCarWon;
	public bool firstLevelWon;

	/// <summary>Keyed by car position in StaticDataObjects.Cars, like the three level lists.</summary>
	public Dictionary<int, int> characterUpgradePoints = new Dictionary<int, int>();
	public List<int> handlingLevels = new List<int>();
	public List<int> massLevels = new List<int>();
	public List<int> accelerationLevels = new List<int>();

	public PlayerStatistics statistics = new PlayerStatistics();

	public bool LadderOnboardingShown;
	public bool fbLikeRewardReclaimed;
	public bool showLeagueOnBoarding;
	public List<string> shownYoutubeVideos = new List<string>();

	// Daily sports challenge: the current one, the day it opened, and the ones played before.
	public DailySportsChallenge currentSportsChallenge;
	public DateTime dailyChallengeDate;
	public bool waitingForNewLevel;
	public List<int> previousDailyChallengesWithId = new List<int>();
	public List<string> previousDailyChallenges = new List<string>();
	/// <summary>Time from which the ad skip of the wait for the next challenge is offered again.</summary>
	public DateTime resetAdSkip;
	/// <summary>challengesPlayedThisSeason when a new challenge opened after a won one; -1 none.</summary>
	public int newChallengePlayCount = -1;

	// League.
	public int season;
	public int currentLeagueStars;
	public int challengesPlayedThisSeason;
	public int challengesWonThisSeason;
	/// <summary>Rank whose season reward is not claimed yet; -1 none.</summary>
	public int unclaimedReward = -1;
	public RedRival[] redRivals = new RedRival[0];
}
