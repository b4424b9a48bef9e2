using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Serializer;
using Utils;

/// <summary>
/// Holds the game's state across scenes: the player's saved data, the next match's settings, the
/// score of the match running, the daily sports challenge, and the game's services. It loads the
/// save (save.json under Application.persistentDataPath) and asks the game's server when it wakes,
/// and writes the save on SaveGame.
/// </summary>
public class GameManager : SingletonBase<GameManager>
{
	public enum GameType
	{
		OneVSOne,
		TwoVSTwo
	}

	public const string SaveFileName = "save.json";
	/// <summary>Resources path of the mascot prefab made by CreateBobbleHead.</summary>
	public const string BobbleHeadPrefabPath = "BobbleHead";
	/// <summary>Hours before the ad skip of the wait for the next challenge is offered again.</summary>
	const int AdSkipCooldownHours = 24;

	static readonly JsonSerializerOptions SaveOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

	public MatchSettings matchSettings = new MatchSettings();
	public GameMode selectedGameMode = GameMode.Football;
	public Scenes activeScene = Scenes.Main;
	public GameType currentGameType = GameType.OneVSOne;
	/// <summary>The mission being played; null outside missions.</summary>
	public Mission currentMission;

	public int footballScore1;
	public int footballScore2;
	public bool gameEnded;
	/// <summary>Goals that win the match.</summary>
	public int matchLength = 3;
	/// <summary>When above 0, replaces the goals a challenge asks for (debug).</summary>
	public int overrideMatchLength;

	/// <summary>In debug builds the day used for the daily challenge, when set.</summary>
	public DateTime dailyMissionTestDate;
	public DAStoreInfo daStoreInfo = new DAStoreInfo();
	public bool achievementsInit;

	/// <summary>The coin meter that shows coins added with AddCoins, and the delay before it counts.</summary>
	public GameObject activeCoinMeter;
	public float delayCoins;

	public PromotionManager PromotionManager = new PromotionManager();
	public PlayfabManager PlayfabManager = new PlayfabManager();

	public PlayerData PlayerData { get; private set; }
	public IAPManager IAPManager { get; private set; }
	public EveryplayManager EveryplayManager { get; private set; }
	public AppsflyerManager AppsflyerManager { get; private set; }
	public AchievementManager AchievementManager { get; private set; }

	public DailySportsChallenge CurrentSportsMission
	{
		get { return PlayerData.currentSportsChallenge; }
	}

	/// <summary>The car player 1 drives (0 is the random car).</summary>
	public int ActiveP1Car
	{
		get { return matchSettings.p1Car; }
	}

	protected override void OnAwake()
	{
		DontDestroyOnLoad(gameObject);
		if (!StaticDataObjects.IsLoaded())
		{
			StaticDataObjects.Load();
		}
		IAPManager = new IAPManager();
		EveryplayManager = new EveryplayManager();
		AppsflyerManager = new AppsflyerManager();
		AchievementManager = new AchievementManager();
		LoadGame();
		PlayfabManager.AskServer(daStoreInfo);
	}

	static string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
	}

	void LoadGame()
	{
		PlayerData = null;
		if (File.Exists(SavePath))
		{
			try
			{
				PlayerData = JsonSerializer.Deserialize<PlayerData>(File.ReadAllText(SavePath), SaveOptions);
			}
			catch (Exception e)
			{
				Debug.LogError("Could not read the save, starting a new one: " + e.Message);
			}
		}
		if (PlayerData == null)
		{
			PlayerData = new PlayerData();
			PlayerData.redRivals = LeagueManager.Instance.CreateRedRivals();
		}
		// One entry per car, so saves from a game with fewer cars line up too. A new car starts
		// with no upgrades and the 100 points a new player gets per car.
		for (int i = PlayerData.handlingLevels.Count; i < StaticDataObjects.Cars.Length; i++)
			PlayerData.handlingLevels.Add(0);
		for (int i = PlayerData.massLevels.Count; i < StaticDataObjects.Cars.Length; i++)
			PlayerData.massLevels.Add(0);
		for (int i = PlayerData.accelerationLevels.Count; i < StaticDataObjects.Cars.Length; i++)
			PlayerData.accelerationLevels.Add(0);
		for (int i = 0; i < StaticDataObjects.Cars.Length; i++)
		{
			if (!PlayerData.characterUpgradePoints.ContainsKey(i))
				PlayerData.characterUpgradePoints[i] = 100;
		}
	}

	public void SaveGame()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, JsonSerializer.Serialize(PlayerData, SaveOptions));
	}

	public DateTime GetServerOrDeviceTime()
	{
		// No game server is reached here, so the device's clock is the time.
		return DateTime.Now;
	}

	public CarBehavior GetCar(int id)
	{
		foreach (CarBehavior car in StaticDataObjects.Cars)
		{
			if (car.id == id)
				return car;
		}
		return null;
	}

	public Arena GetLevel(int id)
	{
		foreach (Arena level in StaticDataObjects.Levels)
		{
			if (level.id == id)
				return level;
		}
		return null;
	}

	/// <summary>
	/// Ids of the cars or levels unlocked the given way that the player does not own yet.
	/// </summary>
	public List<int> GetLockedItems(ItemType itemType, UnlockedBy unlockedBy)
	{
		List<int> ids = new List<int>();
		if (itemType == ItemType.Car)
		{
			foreach (CarBehavior car in StaticDataObjects.Cars)
			{
				if (car.unlockedBy == unlockedBy && !PlayerData.openCarIds.Contains(car.id))
					ids.Add(car.id);
			}
		}
		else if (itemType == ItemType.Level)
		{
			foreach (Arena level in StaticDataObjects.Levels)
			{
				if (level.unlockedBy == unlockedBy && !PlayerData.openLevelIds.Contains(level.id))
					ids.Add(level.id);
			}
		}
		return ids;
	}

	/// <summary>
	/// Buys a car for its coin price. False when it has no price, is owned already or the coins
	/// do not reach the price.
	/// </summary>
	public bool BuyCharacter(int carId)
	{
		return BuyForCoins(DriveAheadStoreAssets.CHARACTERPRIZES, PlayerData.openCarIds, carId, "Car ");
	}

	/// <summary>
	/// Buys a level for its coin price, on the same terms as BuyCharacter.
	/// </summary>
	public bool BuyLevel(int levelId)
	{
		return BuyForCoins(DriveAheadStoreAssets.LEVELPRICES, PlayerData.openLevelIds, levelId, "Level ");
	}

	bool BuyForCoins(Dictionary<int, int> prices, HashSet<int> owned, int id, string kind)
	{
		int price;
		if (!prices.TryGetValue(id, out price) || owned.Contains(id) || PlayerData.coins < price)
			return false;
		PlayerData.coins -= price;
		owned.Add(id);
		SaveGame();
		AnalyticsManager.Instance.LogEventCoinsSpent(kind + id, price);
		return true;
	}

	/// <summary>
	/// Records coins the player earned (the caller adds them to PlayerData.coins).
	/// </summary>
	public void GotIncomeFromSource(int amount, string source)
	{
		AnalyticsController.Event("Coins Earned", new[] { "Economy" }, new Dictionary<string, string> { { "source", source }, { "amount", amount.ToString() } });
	}

	/// <summary>
	/// Counts coins up on the active coin meter (or any coin counter in the scene) after
	/// delayCoins seconds. The caller adds them to PlayerData.coins.
	/// </summary>
	public void AddCoins(int amount)
	{
		StartCoroutine(PlayCoins(amount, delayCoins));
	}

	IEnumerator PlayCoins(int amount, float delay)
	{
		if (delay > 0f)
			yield return new WaitForSecondsRealtime(delay);
		CoinCounterAnimation counter = null;
		if (activeCoinMeter != null)
			counter = activeCoinMeter.GetComponentInChildren<CoinCounterAnimation>();
		if (counter == null)
			counter = FindObjectOfType<CoinCounterAnimation>();
		if (counter != null)
			counter.PlayCoins(amount, true);
	}

	/// <summary>
	/// Coin rewards are multiplied by this. No double-reward power is sold in this game, so it is 1.
	/// </summary>
	public int GetRewardMultiplier()
	{
		return 1;
	}

	/// <summary>
	/// Makes the mascot from the prefab at Resources/BobbleHead; the caller places it.
	/// </summary>
	public GameObject CreateBobbleHead()
	{
		return Instantiate(Resources.Load<GameObject>(BobbleHeadPrefabPath));
	}

	/// <summary>
	/// The arena's light (normal maps) is used only at the higher graphics quality.
	/// </summary>
	public bool DeviceCanHandleNormalMaps()
	{
		return QualitySettingsManager.Instance.GetQualityLevel() > 0;
	}

	/// <summary>
	/// Opens a new daily sports challenge when there is none, when the day has changed since the
	/// current one opened, or when forced. A new challenge after a won one is announced by the
	/// mascot until it is played. The league season is brought up to date first.
	/// </summary>
	public void UpdateDailySportsChallenge(bool force)
	{
		LeagueManager.Instance.UpdateSeason();

		DateTime now = Debug.isDebugBuild && dailyMissionTestDate != default(DateTime) ? dailyMissionTestDate : GetServerOrDeviceTime();
		if (!force && CurrentSportsMission != null && PlayerData.dailyChallengeDate.Date >= now.Date)
			return;

		DailySportsChallenge previous = CurrentSportsMission;
		if (previous != null)
		{
			PlayerData.previousDailyChallengesWithId.Add(previous.id);
			PlayerData.previousDailyChallenges.Add(previous.titleKey);
			if (PlayerData.waitingForNewLevel)
				PlayerData.newChallengePlayCount = PlayerData.challengesPlayedThisSeason;
		}

		PlayerData.currentSportsChallenge = SportsMissionManager.Instance.GetNewChallenge();
		PlayerData.dailyChallengeDate = now;
		PlayerData.waitingForNewLevel = false;
		SaveGame();
	}

	/// <summary>
	/// The ad for skipping the wait was watched: the next challenge opens now, and the skip is
	/// offered again only after the cooldown.
	/// </summary>
	public void RemoveAdSkip()
	{
		PlayerData.resetAdSkip = GetServerOrDeviceTime().AddHours(AdSkipCooldownHours);
		AnalyticsManager.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.MissionSkipped, -1, -1, PlayerData.currentSportsChallenge.titleKey);
		UpdateDailySportsChallenge(true);
	}

	/// <summary>
	/// True while the newest video from the server has not been opened by the player.
	/// </summary>
	public bool ShouldShowYoutubeVideo()
	{
		string last = null;
		foreach (string key in PlayfabManager.youtubeContent.Keys)
			last = key;
		return last != null && !PlayerData.shownYoutubeVideos.Contains(last);
	}

	/// <summary>
	/// True while a challenge that opened after a won one has not been played.
	/// </summary>
	public bool ShouldShowSeasonNotification()
	{
		return PlayerData.newChallengePlayCount >= 0
			&& PlayerData.challengesPlayedThisSeason == PlayerData.newChallengePlayCount
			&& !PlayerData.waitingForNewLevel
			&& CurrentSportsMission != null;
	}

	/// <summary>
	/// A cross-promotion is shown only to players who do not have the promoted game.
	/// </summary>
	public bool ShouldShowCampaign(string campaignName)
	{
		if (campaignName == "DriveAhead")
			return !AndroidSpecific.IsAndroidPackageInstalled("com.pribevik.driveahead");
		return false;
	}
}
