/*
 * Drives the football match HUD, which subscribes to BaseScene's PlayerScored and GameStateChanged
 * events while enabled. Each goal fills a score star and shows localized score or win text. At
 * game end it either runs the mission league flow (league status, lost star or failed mission) or
 * shows reward drones, each after a one-second coroutine. Reward buttons then swap the drones for
 * the end-of-match menu through hideRewardDronesAndShowEndGameMenu. ShowSpinnerAtPosition and
 * Update share _activeSpinner and _fadeOutSpinner to fade a flash. In client-only network play,
 * the star order is mirrored for both players.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System.Collections;
using static Serializer.Mission;
using System.Collections.Generic;
using System;

public class FootballModeUI : MonoBehaviour
{
	public GameObject sliderPanel;
	public GameObject[] p1BlancStars;
	public GameObject[] p1ScoreStars;
	public GameObject[] p2BlancStars;
	public GameObject[] p2ScoreStars;
	public GameObject scoreText;
	public GameObject winText;
	public GameObject redSpinner;
	public GameObject blueSpinner;
	public GameObject fadeScreen;

	public GameObject coinMeter;

	Animator _myAnimator;

	LocalizationManager _lman;
	BaseScene _sceneScript;

	GameManager _gman;

	Vector2 blueStarOrigAnchors, redStarOrigAnchors;

	GameObject _activeSpinner;
	bool _fadeOutSpinner = false;

	string blueWinsText, blueScoresText;
	string redWinsText, redScoresText;

	Color p1Color, p2Color;

	GameObject _BobbleHead;

	void OnEnable()
	{
		// The static events are paired with the unsubscribes in OnDisable, so a disabled or
		// destroyed HUD stops receiving score and state callbacks.
		BaseScene.PlayerScored += PlayerScored;
		BaseScene.GameStateChanged += GameStateChanged;
	}
	
	void OnDisable()
	{	
		BaseScene.PlayerScored -= PlayerScored;
		BaseScene.GameStateChanged -= GameStateChanged;
	}

	void Awake()
	{
        // Mission mode keeps the blue and red score keys but swaps the win keys for challenge
        // completed and failed, so a player 1 win reads as a completed challenge.
        if (SingletonBase<GameManager>.Instance.matchSettings.gameMode == Utils.GameMode.FootballMission)
        {
            blueWinsText = "challenge_completed";
            blueScoresText = "blue_scores";
            redWinsText = "challenge_failed";
            redScoresText = "red_scores";
        }
        else
        {
            blueWinsText = "blue_wins";
            blueScoresText = "blue_scores";
            redWinsText = "red_wins";
            redScoresText = "red_scores";

        }

		// Player 1 is blue and player 2 is red; these tint the score and win texts in
		// PlayerScored.
		p1Color = new Color32(67, 167, 248, 255);
		p2Color = new Color32(255, 44, 51, 255);

		_myAnimator = GetComponent<Animator>();

		scoreText.SetActive(false);
		winText.SetActive(false);

		ResetScores();

        // The gray star groups' starting positions are saved so GameStarted can restore them after
        // the MoveStars animation has moved them. Both objects must exist by these names when
        // Awake runs.
        blueStarOrigAnchors = GameObject.Find("P1GrayStars").GetComponent<RectTransform>().anchoredPosition;
        redStarOrigAnchors = GameObject.Find("P2GrayStars").GetComponent<RectTransform>().anchoredPosition;
	}

	/// <summary>
	/// Player 1 keeps the first matchLength slots and player 2 the last ones. For example, with 5
	/// stars and matchLength 3, player 1 shows placeholders 0 to 2 and hides 3 and 4, while player
	/// 2 hides 0 and 1 and shows 2 to 4. The player 2 cut-off is taken from player 1's star count.
	/// </summary>
	public void SetCorrectStarAmount()
	{
		bool hasFlawlessVictory = false;

		// Start may not have run yet when this is called, so the manager is fetched here too.
		if (_gman == null)
		{
			_gman = SingletonBase<GameManager>.Instance;
		}
		
		// When the star count equals matchLength, player 1's stars are left as they are.
		if (p1ScoreStars.Length > SingletonBase<GameManager>.Instance.matchLength)
		{
			for (int i = 0; i < p1ScoreStars.Length; i++)
			{
				if (i > SingletonBase<GameManager>.Instance.matchLength - 1)
				{
					p1ScoreStars[i].SetActive(false);
					p1BlancStars[i].SetActive(false);
				}
				else
				{
					p1BlancStars[i].SetActive(true);
				}	
			}
		}

        // A mission with a FootballFlawlessVictory end condition gives player 2 a single
        // placeholder in its last slot and skips the normal player 2 layout below.
        if (SingletonBase<GameManager>.Instance.matchSettings.gameMode == Utils.GameMode.FootballMission)
        {
            for (int i = 0; i < _gman.CurrentSportsMission.endConditions.Length; i++)
            {
                if (_gman.CurrentSportsMission.endConditions[i].type == EndConditionType.FootballFlawlessVictory)
                {
                    hasFlawlessVictory = true;
                    break;
                }
            }

            if (hasFlawlessVictory)
            {
                for (int i = 0; i < p2ScoreStars.Length - 1; i++)
                {
                    p2ScoreStars[i].SetActive(false);
                    p2BlancStars[i].SetActive(false);
                }

                //only the last star's placeholder stays visible
                p2ScoreStars[p2ScoreStars.Length - 1].SetActive(false);
                p2BlancStars[p2ScoreStars.Length - 1].SetActive(true);
            }
        }

		if (!hasFlawlessVictory)
		{
			for (int i = 0; i < p2ScoreStars.Length; i++)
			{
				if (i < p1ScoreStars.Length - SingletonBase<GameManager>.Instance.matchLength)
				{ 
					p2ScoreStars[i].SetActive(false);
					p2BlancStars[i].SetActive(false);
				}
				else
				{ 
					p2BlancStars[i].SetActive(true);
				}
			}
		}

	}
	
	void Start()
	{
		_lman = SingletonBase<LocalizationManager>.Instance;
		_gman = SingletonBase<GameManager>.Instance;
		_sceneScript = GameObject.Find(Loader.SCENE_MANAGER_NAME).GetComponent<BaseScene>();
	}

	public void hideRewardDronesAndShowEndGameMenu()
	{
		DroneMenuHandler droneMenuHandler = FindObjectOfType<DroneMenuHandler>();
		
		droneMenuHandler.HideAllMenuItems();

		// Phase 0 or 1 shows only the casino drone in layout 0. Later phases pick a layout by
		// aspect ratio, put Replay (when Everyplay is enabled) or IAP in slot 0, and put casino in
		// slot 1.
		if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase <= 1)
		{
			//remove the replay drone
			droneMenuHandler.SetLayoutIndex(0);
			droneMenuHandler.GetDroneObject(DroneMenuHandler.DroneType.Casino).GetComponent<DroneMenuItem>().hideDirection = DroneMenuItem.Direction.Right;
			droneMenuHandler.EnterMenuItem(DroneMenuHandler.DroneType.Casino, 0);
		}
		else
		{
			// The 1.34 cut-off separates 4:3 from wider screens: 1024x768 gives 1.333 and layout
			// 4, while 1920x1080 gives 1.78 and layout 1.
			if ((float)Screen.width / Screen.height > 1.34f)
			{
				//default layout
				droneMenuHandler.SetLayoutIndex(1);
			}
			else
			{
				//4:3 ratio
				droneMenuHandler.SetLayoutIndex(4);
			}


			if (SingletonBase<GameManager>.Instance.EveryplayManager.IsEnabled)
			{
				droneMenuHandler.GetDroneObject(DroneMenuHandler.DroneType.Replay).GetComponent<DroneMenuItem>().hideDirection = DroneMenuItem.Direction.Left;
				droneMenuHandler.EnterMenuItem(DroneMenuHandler.DroneType.Replay, 0);
			}
			else
			{
				droneMenuHandler.GetDroneObject(DroneMenuHandler.DroneType.IAP).GetComponent<DroneMenuItem>().hideDirection = DroneMenuItem.Direction.Left;
				droneMenuHandler.EnterMenuItem(DroneMenuHandler.DroneType.IAP, 0);
			}

			droneMenuHandler.GetDroneObject(DroneMenuHandler.DroneType.Casino).GetComponent<DroneMenuItem>().hideDirection = DroneMenuItem.Direction.Right;
			droneMenuHandler.EnterMenuItem(DroneMenuHandler.DroneType.Casino, 1);
		}



		// The bobble head created at match end is removed once the menu drones take over.
		Destroy(_BobbleHead);
	}

	/// <summary>
	/// The normal reward drone's button: pays its coins, then shows the end-of-match menu.
	/// </summary>
	public void OnNormalReward()
	{
		GameManager gman = SingletonBase<GameManager>.Instance;
		gman.PlayerData.coins += Utils.GlobalConstants.NormalRewardAmount;
		gman.GotIncomeFromSource(Utils.GlobalConstants.NormalRewardAmount, "match reward");
		gman.SaveGame();
		gman.AddCoins(Utils.GlobalConstants.NormalRewardAmount);
		// The analytics event type depends on whether the match was a mission or a normal match.
		SingletonBase<AnalyticsManager>.Instance.LogEventCustom(gman.matchSettings.gameMode == Utils.GameMode.FootballMission
			? AnalyticsManager.SportsCustomEventType.MissionModeNormalReward : AnalyticsManager.SportsCustomEventType.MatchModeNormalReward);
		hideRewardDronesAndShowEndGameMenu();
	}

	/// <summary>
	/// The big reward drone's button: its coins are paid for a watched ad, then the end-of-match
	/// menu shows.
	/// </summary>
	public void OnBigReward()
	{
		// The menu swap is passed as a callback instead of being called here, so it runs only when
		// AdsHelper invokes it.
		SingletonBase<AdsHelper>.Instance.ShowRewardedAd(Utils.AdRewardType.Coins, "Match Result", Utils.GlobalConstants.BigRewardAmount, hideRewardDronesAndShowEndGameMenu);
	}

	/// <summary>
	/// This shows the IAP drone in slot 0 and casino in slot 1 without changing the layout index,
	/// so whichever layout is already set stays in use.
	/// </summary>
	public void OnIAP()
	{

		DroneMenuHandler droneMenuHandler = FindObjectOfType<DroneMenuHandler>();
		
		droneMenuHandler.HideAllMenuItems();

		droneMenuHandler.GetDroneObject(DroneMenuHandler.DroneType.IAP).GetComponent<DroneMenuItem>().hideDirection = DroneMenuItem.Direction.Left;
		droneMenuHandler.EnterMenuItem(DroneMenuHandler.DroneType.IAP, 0);

		droneMenuHandler.GetDroneObject(DroneMenuHandler.DroneType.Casino).GetComponent<DroneMenuItem>().hideDirection = DroneMenuItem.Direction.Right;
		droneMenuHandler.EnterMenuItem(DroneMenuHandler.DroneType.Casino, 1);
	}
	
	void GameStateChanged(GameStateEvent gameStateEvent)
	{
		switch (gameStateEvent)
		{
			// Hides the end-of-match fade and any spinner left from the previous goal.
			case GameStateEvent.RoundStarted:
				fadeScreen.SetActive(false);
				redSpinner.SetActive(false);
				blueSpinner.SetActive(false);
				break;
			case GameStateEvent.RoundEnded:
				break;
			// A new match destroys the last match's bobble head, empties the filled stars, and
			// returns the star groups to the positions saved in Awake.
			case GameStateEvent.GameStarted:
				if (_BobbleHead != null)
				{
					Destroy(_BobbleHead);
				}

				ResetScores();

				fadeScreen.SetActive(false);
				_myAnimator.SetBool("MoveStars", false);

				GameObject.Find("P1GrayStars").GetComponent<RectTransform>().anchoredPosition = blueStarOrigAnchors;
				GameObject.Find("P2GrayStars").GetComponent<RectTransform>().anchoredPosition = redStarOrigAnchors;

				break;
			// WaitForSeconds counts scaled time, so each one-second delay below depends on
			// Time.timeScale.
			case GameStateEvent.GameEnded:
				fadeScreen.SetActive(true);
				_myAnimator.SetBool("MoveStars", true);

                if (SingletonBase<GameManager>.Instance.matchSettings.gameMode == Utils.GameMode.FootballMission)
                {
                    SingletonBase<GameManager>.Instance.PlayerData.challengesPlayedThisSeason++;

                    // A set waitingForNewLevel flag is taken as a won challenge: the win counter
                    // rises and the league status drone follows.
                    if (SingletonBase<GameManager>.Instance.PlayerData.waitingForNewLevel)
                    {
                        SingletonBase<GameManager>.Instance.PlayerData.challengesWonThisSeason++;
                        StartCoroutine(ShowLeagueStausWithDelay(1));
                        AnalyticsController.Event("Challenge ended", new[] {"Challenge name: " + SingletonBase<GameManager>.Instance.CurrentSportsMission.titleKey},
                                                    new Dictionary<string, string>(){
				                                    {"Challenge id", SingletonBase<GameManager>.Instance.CurrentSportsMission.id.ToString()},
				                                    {"Passed", "true"}
			                                    });

                        SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.MissionResult, -1, -1, "MissionWon");
                    }
                    else
                    {
                        Time.timeScale = 1f;

                        // If a star was removed, the lost-star drone shows it. If none was removed
                        // and the rank is 5 or more, the same drone shows with false. Otherwise
                        // the mission-failed screen and bobble head appear.
                        bool starRemoved = SingletonBase<LeagueManager>.Instance.RemoveStar();

                        if (starRemoved)
                        {
                            StartCoroutine(ShowLoseStarsWithDelay(1, true));
                        }
                        else if (SingletonBase<LeagueManager>.Instance.GetRank() >= 5)
                        {
                            StartCoroutine(ShowLoseStarsWithDelay(1, false));
                        }
                        else
                        {
                            StartCoroutine(LostMissionWithDelay(1));
                        }

                        AnalyticsController.Event("Challenge ended", new[] { "Challenge name: " + SingletonBase<GameManager>.Instance.CurrentSportsMission.titleKey },
                                                   new Dictionary<string, string>(){
				                                   { "Challenge id", SingletonBase<GameManager>.Instance.CurrentSportsMission.id.ToString() },
				                                   { "Passed", "false" }
			                                   });

                        SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.MissionResult, -1, -1, "MissionLost");

                    }

                    // Saves the season counters and league change from either branch.
                    SingletonBase<GameManager>.Instance.SaveGame();
                }
                else
                {
                    StartCoroutine(ShowChestDronesWithDelay(1));
                }

				Slider.BtnDelegate OnReplayButtonFunc = _sceneScript.PlayReplay;

				break;
		}
	}

	/// <summary>
	/// The lostStar flag is handed to the drone so it can show either a removed star or no change.
	/// </summary>
	public IEnumerator ShowLoseStarsWithDelay(float delay, bool lostStar)
	{
		yield return new WaitForSeconds(delay);
		DroneMenuHandler dh = FindObjectOfType<DroneMenuHandler>();
		GameObject drone = dh.EnterMenuItem(DroneMenuHandler.DroneType.LeagueStarLost, 0);
		drone.GetComponent<DroneLostStar>().Init(lostStar);
	}

	public IEnumerator LostMissionWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		FindObjectOfType<GameUI>().ShowMissionFailed();
        CreateBobbleHead(false);
	}

	/// <summary>
	/// Restores normal time after the delay, then shows league status and clears all stars.
	/// </summary>
	IEnumerator ShowLeagueStausWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Time.timeScale = 1f;

		DroneMenuHandler dh = FindObjectOfType<DroneMenuHandler>();
        
        dh.EnterMenuItem(DroneMenuHandler.DroneType.LeagueStatus, 0);
		HideStars();


	}

    /// <summary>
    /// Ad readiness decides the layout: with an ad ready, layout 2 holds both reward drones;
    /// without one, layout 3 holds only the normal reward.
    /// </summary>
    public IEnumerator ShowChestDronesWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        Time.timeScale = 1f;

        DroneMenuHandler dh = FindObjectOfType<DroneMenuHandler>();

        if (SingletonBase<AdsHelper>.Instance.IsAdReady())
        {
            //double drone
            dh.SetLayoutIndex(2);
        }
        else
        {
            //4:3 or not video
            dh.SetLayoutIndex(3);
        }

        dh.EnterMenuItem(DroneMenuHandler.DroneType.RewardNormal, 0);

        if (SingletonBase<AdsHelper>.Instance.IsAdReady())
        {
            dh.EnterMenuItem(DroneMenuHandler.DroneType.RewardBig, 1);
        }

        HideStars();

        CreateBobbleHead(true);
    }

    /// <summary>
    /// Hides both filled and placeholder stars. The placeholder arrays are indexed by the filled
    /// arrays' lengths.
    /// </summary>
    public void HideStars()
    {
        for (int i = 0; i < p1ScoreStars.Length; i++)
        {
            p1ScoreStars[i].SetActive(false);
            p1BlancStars[i].SetActive(false);
        }

        for (int i = 0; i < p2ScoreStars.Length; i++)
        {
            p2ScoreStars[i].SetActive(false);
            p2BlancStars[i].SetActive(false);
        }
    }

	/// <summary>
	/// The bobble head is parented under this HUD. Its scale is then reset because assigning
	/// transform.parent keeps the world scale. Sibling index 0 makes it draw first, behind the
	/// other HUD children. Its speech bubble is hidden at the end.
	/// </summary>
	void CreateBobbleHead(bool success)
	{
		_BobbleHead = SingletonBase<GameManager>.Instance.CreateBobbleHead();
		_BobbleHead.SetActive(true);
		
		// reparent
		_BobbleHead.transform.parent = transform;
		// reset scale
		_BobbleHead.transform.localScale = Vector3.one;
		_BobbleHead.transform.SetSiblingIndex(0);// Sibling Index of first item
		_BobbleHead.GetComponent<SportsBobbleHeadManager>().SetClothes(_sceneScript.mapScript.theme);
		
		if ((float)Screen.width / Screen.height > 1.34f)
		{
			_BobbleHead.GetComponent<SportsBobbleHeadManager>().SetBubble(SportsBobbleHeadBubble.SpeechBubble.Reward);
		}
		else
		{
			//4:3 ratio
			_BobbleHead.GetComponent<SportsBobbleHeadManager>().SetBubble(SportsBobbleHeadBubble.SpeechBubble.RewardIpad);
		}
		
		if (success)
		{
			// Random.Range with ints excludes the maximum, so this yields 0, 1 or 2: 2 gives
			// good_job, 1 gives awesome, 0 gives well_played.
			int randomPhrase = UnityEngine.Random.Range(0,3);
			string header = string.Empty;
			
			if (randomPhrase > 1)
			{
				header = "good_job";
			}
			else if (randomPhrase > 0)
			{
				header = "awesome";
			}
			else
			{
				header = "well_played";
			}
			
			_BobbleHead.GetComponent<SportsBobbleHeadManager>().SetMissionTexts(header, null, "choose_your_reward", null);
		}
		else
		{
			// This yields 0 or 1: 1 gives dont_give_up, 0 gives almost.
			int randomPhrase = UnityEngine.Random.Range(0,2);
			string header = string.Empty;
			
			if (randomPhrase > 0)
			{
				header = "dont_give_up";
			}
			else
			{
				header = "almost";
			}
			
			_BobbleHead.GetComponent<SportsBobbleHeadManager>().SetMissionTexts(header, null, "try_again", null);
		}
		
		// The position is zeroed after reparenting so the head sits at this HUD's origin.
		_BobbleHead.transform.localPosition = Vector3.zero;
		_BobbleHead.GetComponent<Animator>().SetInteger("State", 1);
		_BobbleHead.GetComponent<SportsBobbleHeadManager>().HideBubble();
	}
	
	/// <summary>
	/// Does nothing when no bobble head exists or it was already destroyed.
	/// </summary>
	public void HideBobbleHead(bool hide)
	{
		if (_BobbleHead != null)
		{
			_BobbleHead.SetActive(!hide);
		}
	}
	
	/// <summary>
	/// score is the player's goal count, so the first goal (score 1) lights star index 0. On a host
	/// or in local play, player 1 fills from the start and player 2 from the end. A client-only
	/// peer mirrors both. With 5 stars, a player 1 score of 2 lights star 1 on a host but star 3 on
	/// a client.
	/// </summary>
	void PlayerScored(int player, int score, bool playerWon)
	{
		int index = score - 1;

		Text scoreTxt = scoreText.GetComponent<Text>();
		Text winTxt = winText.GetComponent<Text>();

		if (player == 1)
		{
			if (playerWon)
			{
				winTxt.text = _lman.GetString(blueWinsText);
				winTxt.color = p1Color;
				winText.SetActive(true);
			}
			else
			{
				scoreTxt.text = _lman.GetString(blueScoresText);
				scoreTxt.color = p1Color;
				scoreText.SetActive(true);
			}

			if (index >= 0 && index < p1ScoreStars.Length)
			{
				// star index management
				int starIndex = !NetworkServer.active && NetworkClient.active ? p1BlancStars.Length - 1 - index : index;
				p1ScoreStars[starIndex].SetActive(true);
				p1ScoreStars[starIndex].GetComponent<Animator>().SetTrigger("Run");
			}
		}
		else if (player == 2)
		{
			GameManager gman = SingletonBase<GameManager>.Instance;
			
			if (playerWon)
			{
				winTxt.text = _lman.GetString(redWinsText);
				winTxt.color = p2Color;
				winText.SetActive(true);
			}
			else
			{
				scoreTxt.text = _lman.GetString(redScoresText);
				scoreTxt.color = p2Color;
				scoreText.SetActive(true);
			}
			
			// In mission mode, red stars stop filling once the game has ended.
			if (SingletonBase<GameManager>.Instance.matchSettings.gameMode != Utils.GameMode.FootballMission 
			    || (SingletonBase<GameManager>.Instance.matchSettings.gameMode == Utils.GameMode.FootballMission && !SingletonBase<GameManager>.Instance.gameEnded))
			{
				if (index >= 0 && index < p2ScoreStars.Length)
				{
					// star index management
					int starIndex = !NetworkServer.active && NetworkClient.active ? index : p2BlancStars.Length - 1 - index;
                    p2ScoreStars[starIndex].SetActive(true);
                    p2ScoreStars[starIndex].GetComponent<Animator>().SetTrigger("Run");
				}
			}

		}
		
		// Only the score text is hidden after 2.25 seconds; the win text stays up.
		Invoke("HideScoreText", 2.25f);
		
		// The spinner flashes only on non-winning goals that fill a star, and is skipped at quality
		// level 0.
		if (!playerWon)
		{
			if (player == 1)
			{
				// Uses the same mirrored index as the star fill above, so the spinner lands on the
				// star that was just lit.
				int starIndex = !NetworkServer.active && NetworkClient.active ? p1BlancStars.Length - 1 - index : index;

				if (index < p1ScoreStars.Length && SingletonBase<QualitySettingsManager>.Instance.GetQualityLevel() != 0)
				{
					ShowSpinnerAtPosition(blueSpinner, p1ScoreStars[starIndex].transform.position);
				}
			}
			else if (player == 2)
			{
				int starIndex = !NetworkServer.active && NetworkClient.active ? index : p2BlancStars.Length - 1 - index;
				if (index < p2ScoreStars.Length && SingletonBase<QualitySettingsManager>.Instance.GetQualityLevel() != 0)
				{
					ShowSpinnerAtPosition(redSpinner, p2ScoreStars[starIndex].transform.position);
				}
			}
		}

		if (playerWon)
		{
			string gameMode = string.Empty;
			
			// A server logs Wifi Soccer, and a non-networked game logs 1p or 2p by AI setting. A
			// client-only peer leaves the mode empty and logs nothing.
			if (NetworkServer.active)
			{
				gameMode = "Wifi Soccer";
			}
			else if (!NetworkClient.active)
			{
				gameMode = _gman.matchSettings.p2AIOn ? "1p Soccer" : "2p Soccer";
			}
			
			if (!gameMode.Equals(string.Empty))
			{
				string winner = player == 1 ? "p1" : "p2";
				AnalyticsController.Event(gameMode + " Completed", new[] { "Game" }, 
				                          new Dictionary<string, string>()
				                          {
					{ "winner", winner}
				});

			}
			
			// Wins are counted only for player 1. Two-player matches are counted on any win while
			// player 2's AI is off.
			if (player == 1)
			{
				SingletonBase<GameManager>.Instance.PlayerData.statistics.footballMatchesWon ++;
				SingletonBase<GameManager>.Instance.AchievementManager.SetAchievementValue(AchievementManager.AchievementType.WinSoccerGames, SingletonBase<GameManager>.Instance.PlayerData.statistics.footballMatchesWon);
			}

            if (!_gman.matchSettings.p2AIOn)
            {
                SingletonBase<GameManager>.Instance.PlayerData.statistics.football2PMatchesPlayed++;
                SingletonBase<GameManager>.Instance.AchievementManager.SetAchievementValue(AchievementManager.AchievementType.PlayMultiplayerMatches, SingletonBase<GameManager>.Instance.PlayerData.statistics.football2PMatchesPlayed);
            }
		}
	}
	
	/// <summary>
	/// Restores full alpha and makes this spinner the fade target, replacing any earlier one.
	/// </summary>
	void ShowSpinnerAtPosition(GameObject spinner, Vector3 position)
	{
		spinner.transform.position = position;
		spinner.SetActive(true);
		_activeSpinner = spinner;

		Image spinnerImage = _activeSpinner.GetComponent<Image>();
		spinnerImage.color = new Color(1f, 1f, 1f, 1f);
		_fadeOutSpinner = true;
	}
	
	void HideScoreText()
	{
		scoreText.SetActive(false);
	}
	
	void Update()
	{
		// fade based on update, instead of blend from animator because of feel wanting
		if (_fadeOutSpinner)
		{
			// Alpha drops by 0.005 each frame, so a full fade takes 200 frames, about 3.3 seconds
			// at 60 fps.
			Image spinnerImage = _activeSpinner.GetComponent<Image>();
			
			if (spinnerImage != null)
			{
				spinnerImage.color = new Color(1f, 1f, 1f, spinnerImage.color.a - 0.005f);

				if (spinnerImage.color.a <= 0f)
				{
					_activeSpinner.SetActive(false);
					_fadeOutSpinner = false;
				}
			}
		}
	}

	/// <summary>
	/// Only the filled stars are hidden; placeholders keep their state.
	/// </summary>
	void ResetScores()
	{
		foreach (GameObject starGo in p1ScoreStars)
		{
			starGo.SetActive(false);
		}

		foreach (GameObject starGo in p2ScoreStars)
		{
			starGo.SetActive(false);
		}
	}

	/// <summary>
	/// Player 1 lights stars from index 0 upward, so a score of 2 lights 0 and 1. Player 2 lights a
	/// star when its count from the end is at most the score: with 5 stars and a score of 2, stars
	/// 3 and 4 light. Stars beyond the score are not turned off.
	/// </summary>
	public void SetStarsBasedOnScore()
	{
		int current = 0;

		foreach (GameObject starGo in p1ScoreStars)
		{
			if (SingletonBase<GameManager>.Instance.footballScore1 > (current))
			{
				starGo.SetActive(true);
			}

			current++;
		}

		current = p2ScoreStars.Length;

		foreach (GameObject starGo in p2ScoreStars)
		{
			if (current <= SingletonBase<GameManager>.Instance.footballScore2)
			{
				starGo.SetActive(true);
			}

			current--;
		}

	}
}
