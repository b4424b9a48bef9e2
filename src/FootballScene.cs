/*
 * Runs football and football-mission matches on top of the classic scene: it tracks goals, ends or
 * continues a match, and runs a timed sudden-death mode that keeps launching extra balls.
 * GoalScored sets a per-player goal flag, slows time, and starts the ball-explosion coroutine;
 * HandleHits later consumes that flag, decides whether the match is over, and shows the goal menu
 * or calls EndGame. Update drives sudden death from gameTime and the count of live balls in the
 * score counter's spawned list, which Retry, CleanOldBalls and the explosion coroutine empty by
 * destroying and nulling entries. Mission rounds apply their settings (extra cars, forced ball
 * type, immediate sudden death) through SetupMission each time RestartRound runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FootballScene : ClassicScene
{
    #region Footballvars
    protected AudioSource _crowdLoop;
    /// <summary>
    /// Goal flags are set by GoalScored and read and cleared by HandleHits, so a goal is handled
    /// once, in whichever branch sees it first; P1 is checked before P2.
    /// </summary>
    protected bool _p1Goal;
    protected bool _p2Goal;
    bool initDuplicates = true;

    /// <summary>
    /// Seconds of scaled play since the round start or reload; a goal sets it to -10 so every
    /// threshold in Update is pushed 10 seconds later.
    /// </summary>
    float gameTime = 0.0f;
    /// <summary>
    /// Scaled seconds between sudden-death balls after the first; the immediate-sudden-death path
    /// lowers it to 0.8.
    /// </summary>
    float SuddenDeathBallInterval = 1.0f;
    /// <summary>
    /// Cap on live (non-null) sudden-death balls; reaching it clears suddenDeathStarted, which ends
    /// the spawn loop at its next check.
    /// </summary>
    int maxNumberOfSuddenDeathBalls = 10;
    bool crowdSinging = false;
    /// <summary>
    /// Doubles as the loop condition of SpawnSuddenDeathBalls: clearing it ends that coroutine
    /// after its current wait.
    /// </summary>
    bool suddenDeathStarted = false;
    bool suddenDeathAlarmStarted = false;

    float crowdSingTime = 0.0f;

    /// <summary>
    /// Handles kept so Retry and ReloadGameAfterGoal can stop the post-goal routines before a new
    /// round starts.
    /// </summary>
    protected Coroutine _explodeWithDelayRoutine;
    protected Coroutine _hideBallWithDelayRoutine;
    #endregion
    /// <summary>
    /// Round start feeds the RoundTime analytics event in EndGame; ball spawn time feeds GoalTime
    /// and is reset after each goal.
    /// </summary>
    private DateTime _roundStartTime;
    private DateTime _ballSpawnTime;

    private carsettings car1set;
    private carsettings car2set;
    private GameObject car1dup;
    private GameObject car2dup;

    protected override void OnEnable()
    {
        // Set before base.OnEnable so the value is already in place when the base setup runs.
        _gman.matchSettings.demoMode = false;

        base.OnEnable();

        _gman.footballScore1 = 0;
        _gman.footballScore2 = 0;
        _gameUI = FindObjectOfType<GameUI>();
        _gman.gameEnded = false;
    }

    /// <summary>
    /// Empty here; subclasses can override it.
    /// </summary>
    protected virtual void ShowInterstitial()
    {
    }

    #region HandleHits
    protected override void Update()
    {
        base.Update();
        // Scaled delta time, so the 0.5 time scale set after a goal makes gameTime advance at half
        // speed.
        gameTime += Time.deltaTime;

        if (_gman.matchSettings.gameMode == Utils.GameMode.Football || _gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
        {
            if (_scoreCounter.useSuddenDeath)
            {
                // The spawned list keeps destroyed entries as null slots, so only non-null entries
                // count as live balls.
                int numberOfActiveSpawnedSuddenDeathBalls = 0;
                if (_scoreCounter.spawnedSuddenDeathBalls != null)
                {
                    for (int i = 0; i < _scoreCounter.spawnedSuddenDeathBalls.Count; i++)
                    {
                        if (_scoreCounter.spawnedSuddenDeathBalls[i] != null)
                        {
                            numberOfActiveSpawnedSuddenDeathBalls++;
                        }
                    }
                }

                // At 10 live balls the spawn loop is told to stop; once balls are destroyed and
                // the count drops again, the branches below can restart it.
                if (numberOfActiveSpawnedSuddenDeathBalls >= maxNumberOfSuddenDeathBalls)
                {
                    StopCoroutine(SpawnSuddenDeathBalls());
                    suddenDeathStarted = false;
                }
                else if (_scoreCounter.suddenDeathNow == false)
                {
                    // Normal timeline: crowd singing at 20 s, ball spawning at 12 s (the first
                    // ball lands 5 s later), alarm at 15 s. After a goal gameTime is -10, so
                    // spawning would need 22 s more play.
                    if (gameTime > 20.0f && crowdSinging == false)
                    {
                        crowdSinging = true;
                    }

                    if (gameTime > 12.0f && suddenDeathStarted == false)
                    {
                        suddenDeathStarted = true;
                        StartCoroutine(SpawnSuddenDeathBalls());
                    }

                    if (gameTime > 15.0f && suddenDeathAlarmStarted == false)
                    {
                        AudioManager.Instance.FXPlayOneShot("Sudden_Death_Counter");
                        suddenDeathAlarmStarted = true;
                    }
                }
                else
                {
                    // Immediate sudden death: the launcher is sped up and spawning starts at once
                    // with a 0.8 s interval; the alarm follows once gameTime passes 3 s.
                    if (suddenDeathStarted == false)
                    {
                        _scoreCounter.ballLauncher.GetComponent<BallLauncher>().SpeedUpSuddenDeath();
                        SuddenDeathBallInterval = 0.8f;
                        StartCoroutine(SpawnSuddenDeathBalls());
                        suddenDeathStarted = true;
                    }

                    if (suddenDeathAlarmStarted == false)
                    {
                        if (suddenDeathStarted == true && gameTime > 3.0f)
                        {
                            suddenDeathAlarmStarted = true;
                            AudioManager.Instance.FXPlayOneShot("Sudden_Death_Counter");
                        }
                    }
                }
            }
        }

        // Singing lasts 18 s of scaled time, then resets so it can trigger again once gameTime
        // passes 20 s.
        if (crowdSinging == true)
        {
            crowdSingTime += Time.deltaTime;
            if (crowdSingTime > 18.0f)
            {
                crowdSinging = false;
                crowdSingTime = 0.0f;
            }
        }
    }

	/// <summary>
	/// Set true when P1 reaches the match length in the plain football flow; Retry clears it.
	/// </summary>
	public bool player1Won = false;
    #endregion
    #region RoundListeners
    public override void Retry()
    {
        _gman.gameEnded = false;
		player1Won = false;
        // In a mission the mission state is reset before the round is rebuilt.
        if (_gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
        {
            _gman.CurrentSportsMission.Reset();
        }

        if (_gman.matchSettings.gameMode == Utils.GameMode.Football || _gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
        {
            StopCoroutine(SpawnSuddenDeathBalls());
            // Destroyed balls are replaced with null rather than removed, keeping list indices
            // stable for the counting loop in Update.
            for (int i = 0; i < _scoreCounter.spawnedSuddenDeathBalls.Count; i++)
            {
                if (_scoreCounter.spawnedSuddenDeathBalls[i] != null)
                {
                    Destroy(_scoreCounter.spawnedSuddenDeathBalls[i]);
                    _scoreCounter.spawnedSuddenDeathBalls[i] = null;
                }
            }

            // Base retry runs after old balls are gone so the new round does not start with
            // leftovers.
            base.Retry();

            if (_explodeWithDelayRoutine != null)
                StopCoroutine(_explodeWithDelayRoutine);
            if (_hideBallWithDelayRoutine != null)
                StopCoroutine(_hideBallWithDelayRoutine);

            suddenDeathStarted = false;
            suddenDeathAlarmStarted = false;
        }
        // Reset in every mode, not only football, so the sudden-death timeline starts from zero.
        gameTime = 0f;
    }

    /// <summary>
    /// Clears the launcher's queue and destroys every live sudden-death ball, nulling its slot; the
    /// list keeps its length.
    /// </summary>
    public void CleanOldBalls()
    {
        StopCoroutine(SpawnSuddenDeathBalls());
        _scoreCounter.ballLauncher.GetComponent<BallLauncher>().ClearQueue();
        for (int i = 0; i < _scoreCounter.spawnedSuddenDeathBalls.Count; i++)
        {
            if (_scoreCounter.spawnedSuddenDeathBalls[i] != null)
            {
                Destroy(_scoreCounter.spawnedSuddenDeathBalls[i]);
                _scoreCounter.spawnedSuddenDeathBalls[i] = null;
            }
        }
    }

    /// <summary>
    /// Continues a match after a non-final goal; old balls are removed first so RestartRound begins
    /// with an empty field.
    /// </summary>
    public void ReloadGameAfterGoal()
    {
        CleanOldBalls();

        OnGameStateChanged(GameStateEvent.GameStarted);
        // RestartRound also reapplies mission settings and restarts music and crowd audio.
        RestartRound();
        if (_paused)
            Unpause();

        if (_explodeWithDelayRoutine != null)
            StopCoroutine(_explodeWithDelayRoutine);
        if (_hideBallWithDelayRoutine != null)
            StopCoroutine(_hideBallWithDelayRoutine);

        suddenDeathStarted = false;
        suddenDeathAlarmStarted = false;

        // Undoes the -10 set by the goal so sudden death is 12 s away again.
        gameTime = 0f;

        GameUI gameUI = FindObjectOfType<GameUI>();
        // Stars are refreshed from the current scores before the goal menu is hidden.
        gameUI.panelFootballModeUI.GetComponent<FootballModeUI>().SetStarsBasedOnScore();

        gameUI.GoalMenu.SetActive(false);

        // Two-versus-two gets one extra car per side after every reload, since RestartRound
        // rebuilds the cars.
        if (_gman.currentGameType == GameManager.GameType.TwoVSTwo)
        {
            CreateCarDoubles();
        }
    }
    #endregion
    #region CarManager
    public virtual void CarOutOfBounds(Transform car)
    {
        // The respawn coroutine is started before the car is destroyed, because the player number
        // must be read from the car first.
        StartCoroutine(TryToSpawn(car.GetComponent<CarBehavior>().GetPlayer()));
        RemoveCar(car.gameObject, 0f);
    }

    protected override void RemoveCar(GameObject car, float delay)
    {
        // Removes the car from the cars list and notifies OnCarRemoved before destroying the
        // object, so listeners still get a live component; the object is destroyed at once.
        CarBehavior carbeh = car.GetComponent<CarBehavior>();
        cars.Remove(carbeh);
        OnCarRemoved(carbeh);
        Destroy(car);
    }

    protected override void RestartRound()
    {
        base.RestartRound();

        // Missions reapply their settings every round, so extra cars and ball overrides are
        // rebuilt after each reload.
        if (_gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
        {
            SetupMission();
        }

        _roundStartTime = DateTime.Now;
        _ballSpawnTime = DateTime.Now;
        HandleFootballSoundReset();
    }

    protected void HandleFootballSoundReset()
    {
        var music = AudioManager.Instance.basicMusicFile;
        AudioManager.Instance.ChangeMusic(music);

        // Adds an AudioSource to this object on first use and reuses it afterwards; the clip loops
        // at volume 0.8 and restarts on each call.
        _crowdLoop = GetComponent<AudioSource>();
        if (_crowdLoop == null)
        {
            gameObject.AddComponent<AudioSource>();
            _crowdLoop = GetComponent<AudioSource>();
        }
        _crowdLoop.clip = AudioManager.Instance.GetAudioClip("Crowd_BasicLoop");
        _crowdLoop.volume = 0.8f;
        _crowdLoop.loop = true;
        _crowdLoop.playOnAwake = false;
        // Routes the crowd through the first mixer group matching "CarEngine"; indexing [0]
        // requires at least one match to exist.
        _crowdLoop.outputAudioMixerGroup = AudioManager.Instance.audioMixer.FindMatchingGroups("CarEngine")[0];
        _crowdLoop.Play();
    }

    /// <summary>
    /// Plain football goal handling: a score at or above matchLength ends the match, otherwise the
    /// goal menu is prepared and the round continues.
    /// </summary>
    private void HandleHitsFootball()
    {
        if (_p1Goal)
        {
            bool end = false;
            if (_gman.footballScore1 >= _gman.matchLength)
            {
                end = true;
				player1Won = true;
                string name = _gman.GetCar(_gman.ActiveP1Car).nameKey;
                // Analytics value "1" records a P1 win, keyed by P1's car name.
                AnalyticsController.Event("Car " + name, new string[] { "Game", "Ended" }, new Dictionary<string, string>() { { "value", "1" } });

                EndGame();
            }
            else
            {
                GameUI gameUI = FindObjectOfType<GameUI>();

                // The goal menu appears when the stored setting is -1 or in missions; Invoke runs
                // on scaled time, so with the 0.5 time scale the 0.25 s delay is 0.5 s real.
                if (PlayerPrefs.GetInt("ContinousMatchesEnabled") == -1 || _gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
                {
                    gameUI.panel1PControls.SetActive(false);
                    gameUI.panel2PControls.SetActive(false);
                    Invoke("ActivateGoalMenu", 0.25f);
                }

                Text GoalText = gameUI.GoalMenu.transform.Find("GoalText").GetComponent<Text>();
                GoalText.color = new Color(67.0f / 255.0f, 167.0f / 255.0f, 248.0f / 255.0f, 1f);
                // Replay UI is hidden unless a positive value is stored: a missing key returns 0
                // from the first call, and 0 or any negative value also passes.
                if (PlayerPrefs.GetInt("EveryplayEnabled", 0) == 0 || PlayerPrefs.GetInt("EveryplayEnabled", -1) < 0)
                {
                    Debug.Log("Disabling Replay UI");
                    Text ReplayText = gameUI.GoalMenu.transform.Find("WatchReplayText").GetComponent<Text>();
                    if (ReplayText != null)
                    {
                        ReplayText.color = new Color(1f, 1f, 1f, 0f);
                    }
                    gameUI.GoalMenu.transform.Find("Buttons").transform.Find("WatchReplay").gameObject.SetActive(false);
                }
            }
            OnPlayerScored(1, _gman.footballScore1, end);
            // Overwrites the earlier assignment with the same end result, so a non-final goal
            // leaves player1Won false.
            player1Won = end;
            _p1Goal = false;

        }
        else if (_p2Goal)
        {
            bool end = false;
            if (_gman.footballScore2 >= _gman.matchLength)
            {
                end = true;
                string name = _gman.GetCar(_gman.ActiveP1Car).nameKey;
                // Still keyed by P1's car, with value "0" marking a P1 loss.
                AnalyticsController.Event("Car " + name, new string[] { "Game", "Ended" }, new Dictionary<string, string>() { { "value", "0" } });

                EndGame();
            }
            else
            {
                GameUI gameUI = FindObjectOfType<GameUI>();

                if (PlayerPrefs.GetInt("ContinousMatchesEnabled") == -1 || _gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
                {
                    gameUI.panel1PControls.SetActive(false);
                    gameUI.panel2PControls.SetActive(false);
                    Invoke("ActivateGoalMenu", 0.25f);
                }

                Text GoalText = gameUI.GoalMenu.transform.Find("GoalText").GetComponent<Text>();
                GoalText.color = new Color(1f, 44.0f / 255.0f, 51.0f / 255.0f, 1f);
                Debug.Log("PlayerPrefs: " + PlayerPrefs.GetInt("EveryplayEnabled"));
                if (PlayerPrefs.GetInt("EveryplayEnabled", 0) == 0 || PlayerPrefs.GetInt("EveryplayEnabled", -1) < 0)
                {
                    Debug.Log("Disabling Replay UI");
                    Text ReplayText = gameUI.GoalMenu.transform.Find("WatchReplayText").GetComponent<Text>();
                    if (ReplayText != null)
                    {
                        ReplayText.color = new Color(1f, 1f, 1f, 0f);
                    }
                    gameUI.GoalMenu.transform.Find("Buttons").transform.Find("WatchReplay").gameObject.SetActive(false);
                }
            }

            OnPlayerScored(2, _gman.footballScore2, end);
            _p2Goal = false;
        }
    }

    void ActivateGoalMenu()
    {
        GameUI gameUI = FindObjectOfType<GameUI>();
        gameUI.GoalMenu.SetActive(true);
    }

    /// <summary>
    /// Mission goal handling: like plain football, but a P1 win against AI counts toward mission
    /// goals, and a P2 goal can end the mission early.
    /// </summary>
    private void HandleHitsFootballMission()
    {

        if (_p1Goal)
        {
            bool end = false;
            if (_gman.footballScore1 >= _gman.matchLength)
            {
                end = true;
                if (_gman.matchSettings.p2AIOn)
                {
                    // Only matches against an AI P2 count; a 3-0 win adds one to WinMatches and
                    // one to FlawlessVictory, while 3-1 adds only the first.
                    IncreaseMissionEndCondition(Serializer.Mission.EndConditionType.FootballWinMatches, 1);
                   
                    if (_gman.footballScore2 == 0)
                    {
                        IncreaseMissionEndCondition(Serializer.Mission.EndConditionType.FootballFlawlessVictory, 1);
                    }
                }
                string name = _gman.GetCar(_gman.ActiveP1Car).nameKey;
                AnalyticsController.Event("Car " + name, new string[] { "Game", "Ended" }, new Dictionary<string, string>() { { "value", "1" } });
                EndGame();
            }
            else
            {
                GameUI gameUI = FindObjectOfType<GameUI>();

                if (PlayerPrefs.GetInt("ContinousMatchesEnabled") == -1 || _gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
                {
                    // Unlike the plain flow, the goal menu is shown immediately, with a localized
                    // label replacing the text.
                    gameUI.GoalMenu.SetActive(true);
                    gameUI.panel1PControls.SetActive(false);
                    gameUI.panel2PControls.SetActive(false);
                }

                Text GoalText = gameUI.GoalMenu.transform.Find("GoalText").GetComponent<Text>();
                GoalText.color = new Color(67.0f / 255.0f, 167.0f / 255.0f, 248.0f / 255.0f, 1f);
                gameUI.GoalMenu.transform.Find("GoalText").GetComponent<LocalizedLabel>().SetKey("nice_goal");
                Debug.Log("PlayerPrefs: " + PlayerPrefs.GetInt("EveryplayEnabled"));
                if (PlayerPrefs.GetInt("EveryplayEnabled", 0) == 0 || PlayerPrefs.GetInt("EveryplayEnabled", -1) < 0)
                {
                    Debug.Log("Disabling Replay UI");
                    Text ReplayText = gameUI.GoalMenu.transform.Find("WatchReplayText").GetComponent<Text>();
                    if (ReplayText != null)
                    {
                        ReplayText.color = new Color(1f, 1f, 1f, 0f);
                    }
                    gameUI.GoalMenu.transform.Find("Buttons").transform.Find("WatchReplay").gameObject.SetActive(false);
                }
            }
            Debug.Log("AFTER");
            OnPlayerScored(1, _gman.footballScore1, end);
            _p1Goal = false;

        }
        else if (_p2Goal)
        {
            bool end = false;
            if (_gman.footballScore2 >= _gman.matchLength)
            {
                end = true;
                string name = _gman.GetCar(_gman.ActiveP1Car).nameKey;
                AnalyticsController.Event("Car " + name, new string[] { "Game", "Ended" }, new Dictionary<string, string>() { { "value", "0" } });
                // A P2 match win fails the mission, so its progress is reset before EndGame.
                _gman.CurrentSportsMission.Reset();
                EndGame();
            }
            else
            {
                // If the mission has a FlawlessVictory condition, any P2 goal fails it, so the
                // match ends here even when P2 is below matchLength.
                bool flawlessHasToBe = false;
                for (int i = 0; i < _gman.CurrentSportsMission.endConditions.Length; i++)
                {
                    if (_gman.CurrentSportsMission.endConditions[i].type == Serializer.Mission.EndConditionType.FootballFlawlessVictory)
                    {
                        flawlessHasToBe = true;
                        break;
                    }
                }

                if (flawlessHasToBe)
                {
                    end = true;
                    _gman.CurrentSportsMission.Reset();
                    EndGame();
                }
                else
                {
                    GameUI gameUI = FindObjectOfType<GameUI>();

                    if (PlayerPrefs.GetInt("ContinousMatchesEnabled") == -1 || _gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
                    {
                        gameUI.GoalMenu.SetActive(true);
                        gameUI.panel1PControls.SetActive(false);
                        gameUI.panel2PControls.SetActive(false);
                    }

                    Text GoalText = gameUI.GoalMenu.transform.Find("GoalText").GetComponent<Text>();
                    GoalText.color = new Color(1f, 44.0f / 255.0f, 51.0f / 255.0f, 1f);
                    gameUI.GoalMenu.transform.Find("GoalText").GetComponent<LocalizedLabel>().SetKey("too_bad");
                    Debug.Log("PlayerPrefs: " + PlayerPrefs.GetInt("EveryplayEnabled"));
                    if (PlayerPrefs.GetInt("EveryplayEnabled", 0) == 0 || PlayerPrefs.GetInt("EveryplayEnabled", -1) < 0)
                    {
                        Debug.Log("Disabling Replay UI");
                        Text ReplayText = gameUI.GoalMenu.transform.Find("WatchReplayText").GetComponent<Text>();
                        if (ReplayText != null)
                        {
                            ReplayText.color = new Color(1f, 1f, 1f, 0f);
                        }
                        gameUI.GoalMenu.transform.Find("Buttons").transform.Find("WatchReplay").gameObject.SetActive(false);
                    }
                }
            }

            OnPlayerScored(2, _gman.footballScore2, end);
            _p2Goal = false;
        }
    }


    /// <summary>
    /// Dispatches pending goal flags by game mode; other modes leave the flags set.
    /// </summary>
    protected override void HandleHits()
    {

        if (_gman.matchSettings.gameMode == Utils.GameMode.Football)
        {
            HandleHitsFootball();
        }
        else if (_gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
        {
            HandleHitsFootballMission();
        }
    }

    protected static int adCounter = 1;
    protected override void EndGame()
    {
        
        // Sudden death is switched off and gameEnded set before the base end logic runs.
        _scoreCounter.suddenDeathNow = false;
        _gman.gameEnded = true;

        base.EndGame();

        _gman.EveryplayManager.StopRecording(0.3f);

        // Seconds since the last RestartRound, sent as the round duration.
        TimeSpan duration = (DateTime.Now - _roundStartTime);
        AnalyticsController.Event("RoundTime", new string[] { "Round" }, new Dictionary<string, string>() { { "value", duration.TotalSeconds.ToString() } });
    }
    #endregion

    #region SpawningLogic
    /// <summary>
    /// Built once, on the first call whose initial point is occupied, and kept for later calls.
    /// </summary>
    private Vector3[] spawnOffsets;
    /// <summary>
    /// Finds a free point near initialPoint for a car: a point is free when no collider on the
    /// listed layers lies within radius 30. Occupied points are searched column by column, drifting
    /// right for P1 and left for P2.
    /// </summary>
    private Vector3 GetSpawnPointForCar(Vector3 initialPoint, int player)
    {
        Vector3 spawnPoint = initialPoint;
        // Each named layer sets one bit, so the overlap test sees cars, helmets, floating
        // vehicles, balls and level geometry.
        int layerMask = (1 << LayerMask.NameToLayer("Cars") | 1 << LayerMask.NameToLayer("Helmets") | 1 <<
                         LayerMask.NameToLayer("FloatingVehicle") | 1 << LayerMask.NameToLayer("Football") | 1 <<
                         LayerMask.NameToLayer("Level"));
        var collidersAtSpawn = Physics2D.OverlapCircleAll(spawnPoint, 30f, layerMask);
        if (collidersAtSpawn.Length == 0)
        {
            return spawnPoint;
        }
        if (spawnOffsets == null)
        {
            spawnOffsets = new Vector3[]
            {
                new Vector3(-70f, 0f, 0),
                new Vector3(70f, 0f, 0),
                new Vector3(70f, 70f, 0),

                new Vector3(-70f, 70f, 0),
                new Vector3(0, 30, 0),
                new Vector3(-30f, 0, 0),

                new Vector3(30f, 0, 0),
                new Vector3(30f, 30f, 0),
                new Vector3(-30, 30, 0),

                new Vector3(0, 90, 0),
                new Vector3(-90, 0, 0),
                new Vector3(90, 0, 0),

                new Vector3(90, 90, 0),
                new Vector3(-90, 90, 0),
                new Vector3(0, 90, 0)
            };
        }
        // Probe order for P1: offsets (0,0),(0,15),(0,30),(0,45), then the column moves 15 right
        // with the step grown to 18: (15,0),(15,18),(15,36),(15,54), and so on. 200 probes cover
        // 50 columns.
        int iterations = 200;
        int shiftCounter = 0;
        float shiftSize = 15;
        Vector3 offset = Vector3.zero;
        while (iterations > 0)
        {
            iterations--;

            if (player == 1)
            {
                if (Physics2D.OverlapCircleAll(spawnPoint + offset, 30f, layerMask).Length == 0)
                {
                    return spawnPoint + offset;
                }
                else
                {
                    if (shiftCounter < 3)
                    {
                        offset.y += shiftSize;
                        shiftCounter++;
                    }
                    else if (shiftCounter >= 3)
                    {
                        offset.x += 15;
                        shiftCounter = 0;
                        offset.y = 0;
                        shiftSize += 3;
                    }
                }
            }
            // Any player number other than 1 or 2 probes nothing and falls through to the zero
            // vector after 200 loops.
            if (player == 2)
            {
                if (Physics2D.OverlapCircleAll(spawnPoint + offset, 30f, layerMask).Length == 0)
                {
                    return spawnPoint + offset;
                }
                else
                {
                    if (shiftCounter < 3)
                    {
                        offset.y += shiftSize;
                        shiftCounter++;
                    }
                    else if (shiftCounter >= 3)
                    {
                        offset.x -= 15;
                        shiftCounter = 0;
                        offset.y = 0;
                        shiftSize += 3;
                    }
                }
            }
        }

        // Returned when all 200 probes hit something.
        return new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Respawns a player's car: it starts from the base free spawn point for that side, then
    /// refines it with GetSpawnPointForCar.
    /// </summary>
    IEnumerator TryToSpawn(int player)
    {
        // Car ids and AI flags are read once when the coroutine starts, so later setting changes
        // do not affect this respawn.
        int car1 = _gman.matchSettings.p1Car;
        int car2 = _gman.matchSettings.p2Car;
        bool p1AI = _gman.matchSettings.p1AIOn;
        bool p2AI = _gman.matchSettings.p2AIOn;
        Vector3 spawnPoint;
        if (player == 1)
        {
            spawnPoint = FreeSpawnPoint(mapScript.SpawnPositionP1);
        }
        else
        {
            spawnPoint = FreeSpawnPoint(mapScript.SpawnPositionP2);
        }

        while (true)
        {
            var newSpawnPoint = GetSpawnPointForCar(spawnPoint, player);

            // A point whose x is a number loads the car with helmet -1 and ends the coroutine;
            // otherwise it waits and tries again.
            if (float.IsNaN(newSpawnPoint.x) == false)
            {
                if (player == 1)
                {
                    LoadCar(car1, -1, 1, p1AI, newSpawnPoint);
                }
                else
                {
                    LoadCar(car2, -1, 2, p2AI, newSpawnPoint);
                }
                break;
            }

            // Unscaled wait, so the 0.3 s retry interval is unaffected by the slow motion after a
            // goal.
            yield return StartCoroutine(CoroutineUtils.WaitForUnscaledSeconds(0.3f));
        }
    }
    #endregion
    #region Goals
    /// <summary>
    /// Records a goal for plain football: it sets the flag for HandleHits, logs time since the last
    /// goal, pushes the sudden-death timeline back, and starts the ball explosion.
    /// </summary>
    void GoalScoredFootball(int player)
    {
        if (player == 1)
        {
            _p1Goal = true;
        }
        else if (player == 2)
        {
            _p2Goal = true;
        }

        TimeSpan duration = (DateTime.Now - _ballSpawnTime);
        AnalyticsController.Event("GoalTime", new string[] { "Round" }, new Dictionary<string, string>() { { "value", duration.TotalSeconds.ToString() } });
        _ballSpawnTime = DateTime.Now;

        // -10 rather than 0 gives an extra 10 s before sudden death can start, unless
        // ReloadGameAfterGoal resets it first.
        gameTime = -10f;
        suddenDeathStarted = false;
        suddenDeathAlarmStarted = false;
        // WaitForSeconds runs on scaled time, so under the 0.5 time scale below the 0.30 s delay
        // takes 0.6 s real.
        _explodeWithDelayRoutine = StartCoroutine(ExplodeBallWithDelay(0.30f));
        _hideBallWithDelayRoutine = StartCoroutine(HideBallWithDelay(0.80f));
        PlayGoalSoundEffects();
        // Halves game speed for slow motion; nothing shown here restores it.
        Time.timeScale = 0.5f;
    }

    /// <summary>
    /// Same as the football version except the ball explodes after 0.80 s instead of 0.30 s.
    /// </summary>
    void GoalScoredFootballMission(int player)
    {
        if (player == 1)
        {
            _p1Goal = true;
        }
        else if (player == 2)
        {
            _p2Goal = true;
        }

        TimeSpan duration = (DateTime.Now - _ballSpawnTime);
        AnalyticsController.Event("GoalTime", new string[] { "Round" }, new Dictionary<string, string>() { { "value", duration.TotalSeconds.ToString() } });
        _ballSpawnTime = DateTime.Now;

        gameTime = -10f;
        suddenDeathStarted = false;
        suddenDeathAlarmStarted = false;
        _explodeWithDelayRoutine = StartCoroutine(ExplodeBallWithDelay(0.80f));
        _hideBallWithDelayRoutine = StartCoroutine(HideBallWithDelay(0.80f));
        PlayGoalSoundEffects();
        Time.timeScale = 0.5f;
    }

    public virtual void GoalScored(int player)
    {
        if (_gman.matchSettings.gameMode == Utils.GameMode.Football)
        {
            GoalScoredFootball(player);
        }
        else if (_gman.matchSettings.gameMode == Utils.GameMode.FootballMission)
        {
            GoalScoredFootballMission(player);
        }
    }

    /// <summary>
    /// Tells the launcher sudden death begins in 5 s, waits the same 5 s, then spawns balls until
    /// suddenDeathStarted is cleared. Each spawned object is added to the shared list that Update
    /// counts and cleanup destroys.
    /// </summary>
    IEnumerator SpawnSuddenDeathBalls()
    {
        _scoreCounter.ballLauncher.GetComponent<BallLauncher>().StartDelayedSuddenDeath(5.0f);
        yield return new WaitForSeconds(5.0f);

        // Checked after the wait because a goal, retry or reload may have cleared the flag in the
        // meantime.
        if (suddenDeathStarted)
        {
            GameObject go;
            // Classic balls are used only outside missions when the stored setting is -1;
            // otherwise the sudden-death type is used.
            if (PlayerPrefs.GetInt("SpecialBallsEnabled") == -1 && _gman.matchSettings.gameMode != Utils.GameMode.FootballMission)
            {
                go = _scoreCounter.SpawnBall(Football.BallType.Classic);
            }
            else
            {
                go = _scoreCounter.SpawnBall(Football.BallType.SuddenDeath);
            }
            _scoreCounter.spawnedSuddenDeathBalls.Add(go);
        }

        // The loop spawns its first ball without waiting, then one per interval: with interval
        // 1.0, spawns fall at 5, 5, 6, 7 s of scaled time after the start.
        while (suddenDeathStarted)
        {
            GameObject go;
            if (PlayerPrefs.GetInt("SpecialBallsEnabled") == -1 && _gman.matchSettings.gameMode != Utils.GameMode.FootballMission)
            {
                go = _scoreCounter.SpawnBall(Football.BallType.Classic);
            }
            else
            {
                go = _scoreCounter.SpawnBall(Football.BallType.SuddenDeath);
            }

            _scoreCounter.spawnedSuddenDeathBalls.Add(go);
            yield return new WaitForSeconds(SuddenDeathBallInterval);
        }
    }
    #endregion
    #region ScoreManager
    /// <summary>
    /// Empty override.
    /// </summary>
    protected override void UpdatePlayerStatistics()
    {
    }
    #endregion
    #region SFX
    protected void PlayGoalSoundEffects()
    {
        // The final goal, when either score has reached matchLength, plays victory sounds instead
        // of the normal goal sounds; themes other than these three play nothing.
        if (mapScript.theme == Utils.LevelTheme.Football || mapScript.theme == Utils.LevelTheme.AmericanFootball)
        {
            if (_gman.footballScore1 < _gman.matchLength && _gman.footballScore2 < _gman.matchLength)
            {
                AudioManager.Instance.FXPlayOneShot("Goal_Horn_var2");
                AudioManager.Instance.PlayRandomFXOneShot(new string[] { "Crowd_Goal_01", "Crowd_Goal_02" });
            }
            else
            {
                AudioManager.Instance.FXPlayOneShot("Goal_Horn");
                AudioManager.Instance.FXPlayOneShot("Crowd_Victory");
            }
        }
        else if (mapScript.theme == Utils.LevelTheme.Icehockey)
        {
            if (_gman.footballScore1 < _gman.matchLength && _gman.footballScore2 < _gman.matchLength)
            {
                AudioManager.Instance.FXPlayOneShot("ice_hockey_goal_buzzer");
                AudioManager.Instance.PlayRandomFXOneShot(new string[] { "Crowd_Goal_01", "Crowd_Goal_02" });
            }
            else
            {
               AudioManager.Instance.FXPlayOneShot("ice_hockey_goal_buzzer");
               AudioManager.Instance.FXPlayOneShot("Crowd_Victory");
            }
        }
    }

    /// <summary>
    /// Does nothing unless the main ball has a BallExplosion. Otherwise, after the delay, it blasts
    /// the main ball, hides it, and then destroys sudden-death balls one by one, 0.1 s apart.
    /// </summary>
    protected IEnumerator ExplodeBallWithDelay(float delay)
    {
        BallExplosion ballExplosion = _scoreCounter.ball.GetComponent<BallExplosion>();
        if (ballExplosion != null)
        {
            yield return new WaitForSeconds(delay);

            ballExplosion.Explode(4500.0f);
            // The main ball is deactivated and moved to the hidden spot rather than destroyed, so
            // it can be reused by the score counter.
            _scoreCounter.ball.SetActive(false);
            if (_scoreCounter.ballHiddenPosition != null)
            {
                _scoreCounter.ball.transform.position = _scoreCounter.ballHiddenPosition.transform.position;
			}

            yield return new WaitForSeconds(0.1f);

            for (int i = 0; i < _scoreCounter.spawnedSuddenDeathBalls.Count; i++)
            {
                if (_scoreCounter.spawnedSuddenDeathBalls[i] != null)
                {
                    BallExplosion be = _scoreCounter.spawnedSuddenDeathBalls[i].GetComponent<BallExplosion>();
                    if (be != null)
                    {
                        be.Explode(500.0f);
                    }
                    Destroy(_scoreCounter.spawnedSuddenDeathBalls[i]);
                    // Nulling the slot keeps the ball out of Update's live count and stops later
                    // cleanup from destroying it twice.
                    _scoreCounter.spawnedSuddenDeathBalls[i] = null;
                    yield return new WaitForSeconds(0.1f);
                }
            }            
        }
    }

    protected IEnumerator HideBallWithDelay(float delay)
    {
        yield return null;
    }

    public void BallOutOfBounds()
    {
        _scoreCounter.RespawnBall();
    }

    /// <summary>
    /// Builds settings for both players with helmet -1 and spawns offset 45 up and 45 outward from
    /// the map spawns: left for P1, right for P2.
    /// </summary>
    public void SetCars(int car1, int car2, Vector3 spawn1, Vector3 spawn2, bool p1AI, bool p2AI)
    {
        car1set = new carsettings();
        car2set = new carsettings();

        car1set.car = car1;
        car2set.car = car2;

        car1set.ai = p1AI;
        car2set.ai = p2AI;

        car1set.helmet = -1;
        car2set.helmet = -1;

        car1set.player = 1;
        car2set.player = 2;

        car1set.spawn = mapScript.SpawnPositionP1;
        car1set.spawn += new Vector3(-45.0f, 45.0f, 0.0f);

        car2set.spawn = mapScript.SpawnPositionP2;
        car2set.spawn += new Vector3(45.0f, 45.0f, 0.0f);
    }

    /// <summary>
    /// Adds one extra car for each side; XVsX and two-versus-two reloads call it repeatedly.
    /// </summary>
    public void CreateCarDoubles()
    {
        DuplicateCar(true);
        DuplicateCar(false);
    }

    GameUI _gameUI;

    /// <summary>
    /// Loads another car for the chosen side at a free point near that side's map spawn and keeps
    /// only the latest one in car1dup or car2dup.
    /// </summary>
    public void DuplicateCar(bool p1)
    {
        if (p1)
        {
            car1dup = LoadCar(_gman.matchSettings.p1Car, -1, 1, _gman.matchSettings.p1AIOn,
                GetSpawnPointForCar(mapScript.SpawnPositionP1, 1)).gameObject;
        }
        else
        {
            car2dup = LoadCar(_gman.matchSettings.p2Car, -1, 2, _gman.matchSettings.p2AIOn,
                GetSpawnPointForCar(mapScript.SpawnPositionP2, 2)).gameObject;
        }
    }

    /// <summary>
    /// Removes and destroys only the most recent duplicate for each side; both fields must have
    /// been set by DuplicateCar.
    /// </summary>
    public void DestroyCarDoubles()
    {
        cars.Remove(car1dup.GetComponent<CarBehavior>());
        Destroy(car1dup);
        cars.Remove(car2dup.GetComponent<CarBehavior>());
        Destroy(car2dup);
    }

    protected override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// Plain holder for one player's car id, helmet, player number, AI flag and spawn point.
    /// </summary>
    class carsettings
    {
        public int car;
        public int helmet;
        public int player;
        public bool ai;
        public Vector3 spawn;
    }

    /// <summary>
    /// Applies each mission setting in list order. Int32.Parse throws on a non-numeric param, which
    /// stops the rest of the settings; unknown types are skipped.
    /// </summary>
    private void SetupMission()
    {
        Serializer.DailySportsChallenge mission = _gman.CurrentSportsMission;
        foreach (Serializer.Mission.MissionSetting setting in mission.missionSettings)
        {
            switch (setting.type)
            {
                case Serializer.Mission.MissionSettingType.OneVsX:
                    OneVsX(Int32.Parse(setting.param));
                    break;
                case Serializer.Mission.MissionSettingType.SpecialBall:
                    SpecialBall(Int32.Parse(setting.param));
                    break;
                case Serializer.Mission.MissionSettingType.SuddenDeathImmediately:
                    SuddenDeathImmediately();
                    break;
                case Serializer.Mission.MissionSettingType.XVsX:
                    XVsX(Int32.Parse(setting.param));
                    break;
                case Serializer.Mission.MissionSettingType.XVsY:
                    // Param format is "x-y": "2-3" parses to x=2, y=3 and gives P1 one duplicate
                    // and P2 two.
                    string[] split = setting.param.Split('-');
                    XVsY(Int32.Parse(split[0]), Int32.Parse(split[1]));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The original P2 car counts as one, so x=3 adds two duplicates; x of 1 or less adds none.
    /// </summary>
    private void OneVsX(Int32 x)
    {
        // Spawn more cars on the P2 side (One vs X)
        for (int i = 0; i < x - 1; i++)
        {
            DuplicateCar(false);
        }
    }

    private void SpecialBall(Int32 ballType)
    {
        // force spawn ball as param
        _scoreCounter.overrideBall = true;
        // The int param is cast straight to the ball type enum, so it must match an enum value's
        // number.
        _scoreCounter.overrideBallWithThis = (Football.BallType) ballType;
    }

    /// <summary>
    /// Sets both flags so Update takes the immediate branch on the next frame: launcher sped up,
    /// 0.8 s interval.
    /// </summary>
    private void SuddenDeathImmediately()
    {
        _scoreCounter.useSuddenDeath = true;
        _scoreCounter.suddenDeathNow = true;
    }

    /// <summary>
    /// Each pass adds one car per side, so x=3 gives three cars a side.
    /// </summary>
    private void XVsX(Int32 x)
    {
        // Spawn more cars on both side (X vs X)
        for (int i = 0; i < x - 1; i++)
        {
            CreateCarDoubles();
        }
    }

    private void XVsY(Int32 x, Int32 y)
    {
        // Spawn more cars on both side (X vs Y)
        for (int i = 0; i < x - 1; i++)
        {
            DuplicateCar(true);
        }

        for (int i = 0; i < y - 1; i++)
        {
            DuplicateCar(false);
        }

    }
    #endregion
}
