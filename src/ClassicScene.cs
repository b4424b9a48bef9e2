using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

/// <summary>
/// Runs a match: loads the arena of the match settings, spawns the cars and the ball, starts and
/// restarts rounds, counts the arena's sudden death down, pauses and ends the game. The rules of
/// a sport (goals, scores, missions) are added by the derived scene.
/// </summary>
public abstract class ClassicScene : BaseScene
{
	/// <summary>
	/// Seconds of scaled time from a goal to the next round when the goal menu is not shown.
	/// </summary>
	public float restartDelay = 2.5f;

	/// <summary>
	/// Raised when a car leaves the match (out of bounds or removed with its round).
	/// </summary>
	public static event Action<CarBehavior> CarRemoved;

	protected GameManager _gman;
	protected ScoreCounter _scoreCounter;
	protected bool _paused;
	protected List<CarBehavior> cars = new List<CarBehavior>();
	BgScreen _bgScreen;

	bool _roundRunning;
	int _roundStartScore;
	float _suddenDeathTimer;
	bool _suddenDeathArmed;

	/// <summary>
	/// True while a round is played and no goal has been scored in it yet.
	/// </summary>
	public bool AcceptsGoals
	{
		get { return _roundRunning && !_gman.gameEnded && _gman.footballScore1 + _gman.footballScore2 == _roundStartScore; }
	}

	protected virtual void Awake()
	{
		_gman = GameManager.Instance;
		_bgScreen = FindObjectOfType<BgScreen>();
		_scoreCounter = GetComponent<ScoreCounter>();
		if (_scoreCounter == null)
		{
			_scoreCounter = gameObject.AddComponent<ScoreCounter>();
		}
	}

	protected virtual void OnEnable()
	{
		if (mapScript == null)
		{
			Initialize();
		}
	}

	/// <summary>
	/// The first round starts once every object of the scene is awake, so the UI hears it.
	/// </summary>
	protected virtual void Start()
	{
		OnGameStateChanged(GameStateEvent.GameStarted);
		RestartRound();
	}

	/// <summary>
	/// Loads the arena: the level of the match settings, or a random one for level 0 or an unknown
	/// id; -2, -3 and -4 (set by challenges) pick a random football, ice hockey or american
	/// football arena. Arenas with rotation mirroring are mirrored half of the time. A match loaded
	/// from the menu is one car a side. Random arenas and cars (car 0) are drawn once, among those
	/// the carousels list.
	/// </summary>
	protected virtual void Initialize()
	{
		_gman.currentGameType = GameManager.GameType.OneVSOne;
		MatchSettings settings = _gman.matchSettings;
		settings.p1Car = settings.p1Car != 0 ? settings.p1Car : Draw(StaticDataObjects.Cars, car => car.unlockedBy != Utils.UnlockedBy.None).id;
		settings.p2Car = settings.p2Car != 0 ? settings.p2Car : Draw(StaticDataObjects.Cars, car => car.unlockedBy != Utils.UnlockedBy.None).id;
		int level = settings.level;
		Arena template = level > 0 ? _gman.GetLevel(level) : null;
		if (template == null)
		{
			template = Draw(StaticDataObjects.Levels, arena => arena.unlockedBy != Utils.UnlockedBy.None
				&& (level > -2 || (level == -2 && arena.theme == Utils.LevelTheme.Football)
				|| (level == -3 && arena.theme == Utils.LevelTheme.Icehockey)
				|| (level == -4 && arena.theme == Utils.LevelTheme.AmericanFootball)));
		}

		LevelMirrored = Random.Range(0, 2) == 1;
		mapScript = Instantiate(template);
		mapScript.name = "Arena";
		mapScript.Init();
		// At the lower graphics quality the arena is played without its decoration.
		if (QualitySettingsManager.Instance.GetQualityLevel() == 0)
		{
			mapScript.LightWeight();
		}

		// The arena templates carry no goals or bounds, so they are added here: Goal1 is where
		// player 1 scores, next to player 2's spawn, and Goal2 the other way round.
		if (mapScript.gameObject.GetComponentInChildren<GoalTrigger>() == null)
		{
			AddArenaChild("Goal1", mapScript.SpawnPositionP2 + new Vector3(100f, 0f, 0f)).AddComponent<GoalTrigger>().player = 1;
			AddArenaChild("Goal2", mapScript.SpawnPositionP1 + new Vector3(-100f, 0f, 0f)).AddComponent<GoalTrigger>().player = 2;
			AddArenaChild("Bounds", mapScript.transform.position).AddComponent<OutOfBoundsTrigger>();
		}
	}

	/// <summary>
	/// One of the items that match, at random.
	/// </summary>
	static T Draw<T>(T[] items, Predicate<T> match)
	{
		T[] pool = Array.FindAll(items, match);
		return pool[Random.Range(0, pool.Length)];
	}

	GameObject AddArenaChild(string childName, Vector3 position)
	{
		GameObject child = new GameObject(childName);
		child.transform.parent = mapScript.transform;
		child.transform.position = position;
		return child;
	}

	/// <summary>
	/// Runs the sport's hits (goals), notices the end of a round, and counts the sudden death down:
	/// the arena's hazards start when the timer, begun at the arena's suddenDeathTime, runs out.
	/// The big screen follows the match ball while the round runs (a challenge's special ball
	/// replaces the round's first one) and plays the recording back after a goal.
	/// </summary>
	protected virtual void Update()
	{
		if (!_roundRunning)
		{
			return;
		}

		HandleHits();
		bool goal = _gman.footballScore1 + _gman.footballScore2 != _roundStartScore;
		if (goal && _bgScreen.CanShowRecording())
		{
			_bgScreen.StartPlayback();
		}

		if (!_roundRunning)
		{
			return;
		}

		if (goal)
		{
			RoundOver();
			return;
		}
		// A replay plays to its end before the screen follows the ball again.
		if (_bgScreen.CanShowRecording())
		{
			_bgScreen.FollowTransform(_scoreCounter.ball.transform);
		}

		if (_scoreCounter.useSuddenDeath)
		{
			_suddenDeathArmed = true;
			_suddenDeathTimer -= Time.deltaTime;
			if (_scoreCounter.suddenDeathNow && _suddenDeathTimer > 0f)
			{
				_suddenDeathTimer = 0f;
			}
			mapScript.TryActivateSuddenDeath(_suddenDeathTimer);
		}
	}

	/// <summary>
	/// A goal ended the round but not the game: the hazards draw back, and without the goal menu
	/// (continuous matches outside missions) the next round starts by itself.
	/// </summary>
	void RoundOver()
	{
		_roundRunning = false;
		if (_suddenDeathArmed)
		{
			mapScript.RetractSuddenDeath(false);
		}
		OnGameStateChanged(GameStateEvent.RoundEnded);

		if (PlayerPrefs.GetInt("ContinousMatchesEnabled") != -1 && _gman.matchSettings.gameMode != Utils.GameMode.FootballMission)
		{
			Invoke("ReloadGameAfterGoal", restartDelay);
		}
	}

	/// <summary>
	/// Puts both players' cars at their spawns, the ball back in play and the hazards back to the
	/// start, and starts the sudden death timer.
	/// </summary>
	protected virtual void RestartRound()
	{
		CancelInvoke("ReloadGameAfterGoal");
		Time.timeScale = 1f;

		foreach (CarBehavior car in cars)
		{
			if (car != null)
			{
				Destroy(car.gameObject);
				OnCarRemoved(car);
			}
		}
		cars.Clear();

		MatchSettings settings = _gman.matchSettings;
		LoadCar(settings.p1Car, settings.p1Helmet, 1, settings.p1AIOn, mapScript.SpawnPositionP1);
		LoadCar(settings.p2Car, settings.p2Helmet, 2, settings.p2AIOn, mapScript.SpawnPositionP2);

		_scoreCounter.suddenDeathNow = false;
		_scoreCounter.ballLauncher.GetComponent<BallLauncher>().ClearQueue();
		_scoreCounter.RespawnBall();

		if (_suddenDeathArmed)
		{
			mapScript.ResetSuddenDeath();
		}
		_suddenDeathTimer = mapScript.suddenDeathTime;

		_roundStartScore = _gman.footballScore1 + _gman.footballScore2;
		_roundRunning = true;
		OnGameStateChanged(GameStateEvent.RoundStarted);
	}

	/// <summary>
	/// Starts the game over from 0-0, one car a side.
	/// </summary>
	public virtual void Retry()
	{
		_gman.footballScore1 = 0;
		_gman.footballScore2 = 0;
		_gman.currentGameType = GameManager.GameType.OneVSOne;

		DroneMenuHandler drones = FindObjectOfType<DroneMenuHandler>();
		if (drones != null)
		{
			drones.HideAllMenuItems();
		}

		OnGameStateChanged(GameStateEvent.GameStarted);
		RestartRound();
		if (_paused)
		{
			Unpause();
		}
	}

	protected virtual void EndGame()
	{
		_roundRunning = false;
		if (_suddenDeathArmed)
		{
			mapScript.StopSuddenDeath();
		}
		UpdatePlayerStatistics();
		OnGameStateChanged(GameStateEvent.GameEnded);
	}

	public void Pause()
	{
		_paused = true;
		Time.timeScale = 0f;
		GameUI gameUI = FindObjectOfType<GameUI>();
		if (gameUI != null && gameUI.pauseMenu != null)
		{
			gameUI.pauseMenu.SetActive(true);
		}
	}

	public void Unpause()
	{
		_paused = false;
		Time.timeScale = 1f;
		GameUI gameUI = FindObjectOfType<GameUI>();
		if (gameUI != null && gameUI.pauseMenu != null)
		{
			gameUI.pauseMenu.SetActive(false);
		}
	}

	/// <summary>
	/// Leaves the match for the main menu, at normal speed.
	/// </summary>
	public void BackToMenu()
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene("Menu");
	}

	/// <summary>
	/// The arena's spawn point nearest to spawn that no hazard covers (spawn itself when free, or
	/// when every point is covered).
	/// </summary>
	protected Vector3 FreeSpawnPoint(Vector3 spawn)
	{
		Vector3 best = spawn;
		float bestDistance = float.MaxValue;
		foreach (Vector3 position in mapScript.GetFreeSpawnPositions())
		{
			float distance = (position - spawn).sqrMagnitude;
			if (distance < bestDistance)
			{
				best = position;
				bestDistance = distance;
			}
		}
		return best;
	}

	/// <summary>
	/// Spawns a car of the given id for a player at a point, scaled by the match settings.
	/// </summary>
	protected CarBehavior LoadCar(int car, int helmet, int player, bool ai, Vector3 spawn)
	{
		CarBehavior carBehavior = (CarBehavior)Instantiate(_gman.GetCar(car), spawn, Quaternion.identity);
		carBehavior.name = "Car" + player;
		carBehavior.player = player;

		float scale = player == 1 ? _gman.matchSettings.p1Scale : _gman.matchSettings.p2Scale;
		if (scale > 0f)
		{
			carBehavior.transform.localScale = Vector3.one * scale;
		}

		cars.Add(carBehavior);
		return carBehavior;
	}

	protected virtual void RemoveCar(GameObject car, float delay)
	{
		CarBehavior carBehavior = car.GetComponent<CarBehavior>();
		cars.Remove(carBehavior);
		OnCarRemoved(carBehavior);
		Destroy(car, delay);
	}

	protected void OnCarRemoved(CarBehavior car)
	{
		if (CarRemoved != null)
		{
			CarRemoved(car);
		}
	}

	/// <summary>
	/// Counts toward the current challenge; a completed challenge earns a league star and waits for
	/// the next level. A won red rival challenge (id 1000 plus the rival's car id, as
	/// SportsMissionPool makes it) beats that rival. The league opens with a star: until the ladder's
	/// walkthrough has been shown, the main menu's bobble head tells of it.
	/// </summary>
	protected void IncreaseMissionEndCondition(Serializer.Mission.EndConditionType type, int amount)
	{
		Serializer.DailySportsChallenge mission = _gman.CurrentSportsMission;
		mission.IncreaseEndCondition(type, amount);
		if (mission.IsCompleted() && !_gman.PlayerData.waitingForNewLevel)
		{
			_gman.PlayerData.waitingForNewLevel = true;
			_gman.PlayerData.currentLeagueStars++;
			_gman.PlayerData.statistics.highestStarAmount = Mathf.Max(_gman.PlayerData.statistics.highestStarAmount, _gman.PlayerData.currentLeagueStars);
			foreach (Serializer.RedRival rival in _gman.PlayerData.redRivals)
			{
				if (mission.id == 1000 + rival.carId)
				{
					rival.defeated = true;
				}
			}
			_gman.PlayerData.showLeagueOnBoarding = !_gman.PlayerData.LadderOnboardingShown;
		}
		_gman.SaveGame();
	}

	protected abstract void HandleHits();

	protected abstract void UpdatePlayerStatistics();
}
