/*
 * Runs the main menu screen: it lays out its buttons according to the player's onboarding stage
 * (PlayerData.gamePhase), spawns a bobble-head, and turns button presses into match settings on
 * the GameManager singleton before moving to another screen or loading the Game scene.
 * WillEnterMenu builds the layout, and DidEnterMenu shows a pending update popup, logs analytics
 * and starts a short timer that Update counts down. WillExitMenu and DidExitMenu reparent and then
 * destroy the bobble-head and sync the askLogin flag with platform sign-in. Start creates a
 * testing menu only in debug builds, and Update refreshes it. The remaining public helpers change
 * PlayerData; some call SaveGame and others only change values in memory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;


public class MainMenu : MenuScreenBase
{
	/// <summary>
	/// Binds to a native function linked into the player binary itself rather than to a separate
	/// library.
	/// </summary>
	[DllImport("__Internal")]
	extern static public bool CanOpenFbURL ();

	public GameObject missionsButton;
	public GameObject socialMediaDropDownButton;
	public GameObject singlePlayerButton;
	public GameObject coinButton;
	public GameObject buttonOptions;
	public GameObject slidingPanel;
	public GameObject logo;
	/// <summary>
	/// Hidden once gamePhase reaches 3 or more.
	/// </summary>
	public GameObject blackSreen;
	public RectTransform animatedFromBottom;
	/// <summary>
	/// Holds the assigned prefab until Start, which in debug builds replaces it with an
	/// instantiated copy; in other builds WillEnterMenu deactivates whatever object is assigned.
	/// </summary>
	public GameObject testingMenu;
	public Button achievementButton;
	public Sprite achievementImageIOS;

	LocalizationManager _lman;
	/// <summary>
	/// Seconds left on the countdown that DidEnterMenu sets to 0.5 and Update decreases; 0 means no
	/// countdown is running.
	/// </summary>
	float delayedEvent;
	/// <summary>
	/// Starts true and is cleared the first time the countdown expires.
	/// </summary>
	bool delayedPop = true;
	/// <summary>
	/// Bobble-head instance, created by CreateBobbleHead only when gamePhase is above 1;
	/// WillExitMenu reparents it and DidExitMenu destroys it.
	/// </summary>
	GameObject BH;

	/// <summary>
	/// Gets called when the script instance is being loaded.
	/// When you override Awake, you must call this function from your own Awake function.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
	}

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods are called the first time.
	///
	/// When overridden, Start must also call the base version of this method.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();

		// Cached here, so TransitionToPreviousScreen depends on Start having already run.
		_lman = LocalizationManager.Instance;

		if (Debug.isDebugBuild)
		{
			// Instantiating replaces the field with a scene copy, so later SetActive calls act on
			// that copy and not on the prefab asset.
			testingMenu = Instantiate (testingMenu);
			testingMenu.transform.parent = transform;
			testingMenu.SetActive (true);
		}


		// Runs on every Start of this screen, so each reload of the Menu scene runs it again.
		GameManager.Instance.AppsflyerManager.Initialize ();
	}

	/// <summary>
	/// Update is called every frame.
	/// If overridden, Update must also call the base version of this method.
	/// </summary>
	protected override void Update ()
	{
		base.Update ();

		if (Debug.isDebugBuild && testingMenu.activeInHierarchy)
		{
			// Looks up the label by name every frame while the testing menu is visible; an object
			// named LanguageText must exist, because Find returning null makes GetComponent throw.
			var languageText = GameObject.Find ("LanguageText").GetComponent<Text> ();
			languageText.text = "Language: " + LocalizationManager.Instance.GetCurrentLanguage ();
		}

		// Worked example: 0.5 seconds at about 0.0167 seconds per frame reaches zero after roughly
		// 30 frames. Clamping to 0 then keeps this block from running again until DidEnterMenu
		// sets the timer once more.
		if (delayedEvent > 0.0f)
		{
			delayedEvent -= Time.deltaTime;
			if (delayedEvent <= 0f)
			{
				delayedEvent = 0.0f;

				if (delayedPop)
				{
					delayedPop = false;
				}

			}
		}

	}


	public override void WillExitMenu()
	{

		// BH is null unless the last entry created it, which requires gamePhase above 1.
		if (BH != null)
		{
			BH.GetComponent<SportsBobbleHeadManager> ().ShowBubble (0);

			Transform holder = transform.Find ("AnimatedFromRight");

			// Moves the bobble-head under the AnimatedFromRight child so it leaves with that
			// group. If the child is missing, Find returns null and the bobble-head is detached to
			// the scene root.
			BH.transform.parent = holder;
		}

		base.WillExitMenu ();
	}

	public override void WillEnterMenu()
	{
		base.WillEnterMenu ();

		// Each entry in a debug build stamps the test date with the current server-or-device time.
		if (Debug.isDebugBuild)
		{
			GameManager.Instance.dailyMissionTestDate = GameManager.Instance.GetServerOrDeviceTime();
			testingMenu.SetActive (true);
		}
		else
		{
			testingMenu.SetActive(false);
		}
		// Layout by phase. Phase 0 shows the logo and centres the single-player button at x 0.
		// Phase 1 hides the single-player and missions buttons and shows coins, leaving the button
		// position untouched. Any other value, negatives included, shows all buttons with
		// single-player moved to x 58.5.
		if (GameManager.Instance.PlayerData.gamePhase == 0) {

			singlePlayerButton.transform.localPosition = new Vector3 ( 0, -77, 0);
			coinButton.SetActive (false);
			logo.SetActive (true);
			missionsButton.SetActive (false);
		}
		else if (GameManager.Instance.PlayerData.gamePhase == 1) {
			coinButton.SetActive (true);
			logo.SetActive (false);
			singlePlayerButton.SetActive (false);
			missionsButton.SetActive (false);
		}
		else 
		{
			singlePlayerButton.transform.localPosition = new Vector3 ( 58.5f, -77, 0);
			singlePlayerButton.SetActive (true);
			missionsButton.SetActive (true);
			coinButton.SetActive (true);
			logo.SetActive (false);

		}
		// CreateBobbleHead may turn the logo back on if the bobble-head's Setup fails.
		if (GameManager.Instance.PlayerData.gamePhase > 1) {
			CreateBobbleHead ();
		}

		// Moving phase 2 to 3 here lets the check below hide the black screen on this same visit.
		// This method does not save the new phase.
		if (GameManager.Instance.PlayerData.gamePhase == 2) {
			GameManager.Instance.PlayerData.gamePhase = 3;
		}

		if (GameManager.Instance.PlayerData.gamePhase >= 3) {
			blackSreen.SetActive ( false );
		}


		// Updates the league achievement on every entry, from the rank of the player's highest
		// star count.
		GameManager.Instance.AchievementManager.SetAchievementValue(AchievementManager.AchievementType.LeagueReached, LeagueManager.Instance.GetRank(GameManager.Instance.PlayerData.statistics.highestStarAmount));
	}

	public override void Hide()
	{
		base.Hide ();
	}

	public override void DidExitMenu ()
	{
		base.DidExitMenu ();


		// askLogin follows the platform sign-in state. It is saved only when it flips: for
		// example, true before and signed out now gives false and a save, while an unchanged value
		// skips the save.
		bool askLogin = GameManager.Instance.PlayerData.askLogin;
		if (Social.localUser.authenticated)
			GameManager.Instance.PlayerData.askLogin = true;
		else
			GameManager.Instance.PlayerData.askLogin = false;

		if (askLogin != GameManager.Instance.PlayerData.askLogin)
			GameManager.Instance.SaveGame ();

		// Runs after WillExitMenu has reparented the bobble-head; the next entry creates a fresh
		// one.
		Destroy (BH);
	}

	void DetermineDevicePower()
	{
		QualitySettingsManager.Instance.DetermineDevicePower ();
	}

	public override void DidEnterMenu ()
	{
		base.DidEnterMenu ();
		// Invoke looks the method up by its string name, so renaming DetermineDevicePower silently
		// stops this delayed call, which fires 2 seconds after entry.
		Invoke ("DetermineDevicePower", 2.0f);

		// The first button closes the popup and the second opens the store page. Clearing the flag
		// shows the popup once per detected update instead of on every menu entry.
		if (_gman.daStoreInfo.updateAvailable)
		{
			Popup popup = MenuHandlerScript.GetPopup (Utils.Popups.UpdateAvailable);
			Popup.BtnDelegate b1 = () =>
			{
				popup.Hide ();
			};
			Popup.BtnDelegate b2 = () =>
			{
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.pribevik.driveaheadsports");
			};
			// Subtitle in the form "current → store version".
			string bundleVersion = CurrentBundleVersion.version + " → " + _gman.daStoreInfo.currentStoreVersion;
			popup.Init (LocalizationManager.Instance.GetString ("a_new_version_is_available_for_download"), bundleVersion, string.Empty, string.Empty, string.Empty, null, default(Vector2), b1, b2, -1f);
			MenuHandlerScript.ShowPopup (popup, false);
			_gman.daStoreInfo.updateAvailable = false;
		}


		AnalyticsController.Event ("Enter Main Menu", new string[] { "Menu" }, null);

		// Starts the countdown that Update runs.
		delayedEvent = 0.5f;

		_gman.UpdateDailySportsChallenge (false);
	}

	/// <summary>
	/// Transitions to previous screen. Gets called when a backbutton is hit
	/// on the mainmenu.
	/// </summary>
	public override void TransitionToPreviousScreen()
	{
		// Reuses the NoCoins popup as a quit confirmation: the first button closes it, the second
		// quits the application, and the second button's sprites are swapped for the quit art.
		Popup popup = MenuHandlerScript.GetPopup (Utils.Popups.NoCoins);
		Popup.BtnDelegate b1 = () =>
		{
			popup.Hide();
		};
		Popup.BtnDelegate b2 = () =>
		{
			Application.Quit();
		};
		popup.Init (_lman.GetString("prompt_exit"), _lman.GetString("exit_description"), string.Empty, string.Empty, string.Empty, null, default(Vector2), b1, b2, -1f);
		Sprite quitUp = SingletonBase<AssetManager>.Instance.GetSprite("button_quit_up");
		Sprite quitDown = SingletonBase<AssetManager>.Instance.GetSprite("button_quit_down");
		popup.SetButtonImage(popup.button2Obj, quitUp, quitDown);
		MenuHandlerScript.ShowPopup (popup, false);
	}

	/// <summary>
	/// Hook for superstar stadium button
	/// </summary>
	public void OnClickSuperstarStadium()
	{
		_gman.matchSettings.p1AIOn = false;
		_gman.matchSettings.p2AIOn = true;
        MenuHandlerScript.TransitionToNextScreen(Utils.Menus.SuperstarStadium);
	}

	/// <summary>
	/// Hook for multiplayer button
	/// </summary>
	public void OnClickMultiplayer()
	{
		_gman.selectedGameMode = Utils.GameMode.Multiplayer;
		_gman.matchSettings.p1AIOn = false;
		_gman.matchSettings.p2AIOn = false;
        TransitionToNextScreen(Utils.Menus.CarSelection);
	}

	/// <summary>
	/// Hook for missions button
	/// </summary>
	public void OnClickMissions()
	{
		TransitionToNextScreen(Utils.Menus.MissionSelection);
	}

	/// <summary>
	/// Hook for 1p button
	/// </summary>
	public void OnClick1P()
	{
		// A player at phase 0 or below skips car selection and goes straight into a preset
		// single-player football match in the Game scene. Any later phase goes to car selection
		// with the second player under AI control.
		if (_gman.PlayerData.gamePhase <= 0) {
			bool askLogin = GameManager.Instance.PlayerData.askLogin;
			if (Social.localUser.authenticated)
				GameManager.Instance.PlayerData.askLogin = true;
			else
				GameManager.Instance.PlayerData.askLogin = false;

			if (askLogin != GameManager.Instance.PlayerData.askLogin)
				GameManager.Instance.SaveGame ();


			EnterDir = 2;
			ExitDir = 2;
			_gman.matchSettings.p1AIOn = false;
			_gman.matchSettings.p2AIOn = true;
			_gman.selectedGameMode = Utils.GameMode.Football;

			SingletonBase<AudioManager>.Instance.ChangeMusic(SingletonBase<AudioManager>.Instance.basicMusicFile);
			_gman.footballScore1 = 0;
			_gman.footballScore2 = 0;
			GameManager.Instance.currentMission = null;
			_gman.matchSettings.p1Helmet = -1;
			_gman.matchSettings.p2Helmet = -1;
			_gman.matchSettings.gameMode = Utils.GameMode.Football;
			// A non-additive LoadScene only finishes in a later frame, so the match settings
			// assigned after this call are still in place before the Game scene's objects start.
			SceneManager.LoadScene ("Game");
			GameManager.Instance.activeScene = Utils.Scenes.Main;

			_gman.matchSettings.p2Car = 5; _gman.matchSettings.p2Helmet = 5;
			_gman.matchSettings.p1Car = 5; _gman.matchSettings.p1Helmet = 5;
			_gman.matchSettings.level = 116;

			_gman.matchSettings.ballScale = 1.0f;
			_gman.matchSettings.p1Scale = 1.0f;
			_gman.matchSettings.p2Scale = 1.0f;

			// A car or level id of 0 is reported as "random". The preset values above are
			// non-zero, so these names come from GetCar and GetLevel.
			var carName =  _gman.matchSettings.p1Car == 0 ? "random" : _gman.GetCar(_gman.matchSettings.p1Car).nameKey;
			var carName2 =  _gman.matchSettings.p2Car == 0 ? "random" : _gman.GetCar(_gman.matchSettings.p2Car).nameKey;
			var levelName =  _gman.matchSettings.level == 0 ? "random" : _gman.GetLevel(_gman.matchSettings.level).nameKey;
			AnalyticsController.Event ("Car Selection P1", new string[] { "Game", "Start" }, new Dictionary<string, string> { {"Car", carName} });
			AnalyticsController.Event ("Level Selection", new string[] { "Game", "Start" }, new Dictionary<string, string> {{"Level", levelName} });
		} else {
			_gman.matchSettings.p1AIOn = false;
			_gman.matchSettings.p2AIOn = true;
			TransitionToNextScreen(Utils.Menus.CarSelection);
		}
	}

	/// <summary>
	/// Hook for 2p button
	/// </summary>
	public void OnClick2P()
	{
		_gman.matchSettings.p1AIOn = false;
		_gman.matchSettings.p2AIOn = false;
		MenuHandlerScript.TransitionToNextScreen (Utils.Menus.ModeSelection2P);

		_gman.PlayerData.seenGuideItems.Add ("Wifi2PGuide");
	}

	/// <summary>
	/// Hook for online button
	/// </summary>
	public void OnClickOnline()
	{
	}

	/// <summary>
	/// Hook for everyplay button
	/// </summary>
	public void OnClickEveryplay()
	{
		Debug.Log ("Everyplay selected");
		Everyplay.Show ();
	}
	/// <summary>
	/// Hook for facebook button
	/// </summary>
	public void OnClickFacebook()
	{
		Debug.Log ("Facebook selected");
		// Opens the page in the installed app through a deep link when the app package is found,
		// and otherwise in the browser.
		if (AndroidSpecific.IsAndroidPackageInstalled ("com.facebook.katana"))
			Application.OpenURL ("fb://facewebmodal/f?href=https://www.facebook.com/DriveAheadSports/");
		else
			Application.OpenURL ("https://www.facebook.com/page/100000000000001/");


	}
	/// <summary>
	/// Hook for More Games button
	/// </summary>
	public void OnClickMoreGames()
	{
		// Debug builds return without opening the store search.
		if (Debug.isDebugBuild)
			return;
		Debug.Log ("More Games selected");
		Application.OpenURL ("market://search?q=pub:Pribevik+Ltd.");
	}
	/// <summary>
	/// Hook for Achievements button
	/// </summary>
	public void OnClickAchievements()
	{
		// Achievements are initialised on first use. If the user is not signed in, sign-in runs
		// asynchronously: on success askLogin becomes true, the game is saved and the achievements
		// UI opens; on failure askLogin becomes false without a save and an info popup explains
		// it.
		if (!GameManager.Instance.achievementsInit)
		{
			GameManager.Instance.AchievementManager.Initialize ();
		}
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI ();
		}
		else
		{
			Social.localUser.Authenticate ((bool success) =>			
			{
			if (success)
			{
				GameManager.Instance.PlayerData.askLogin = true;
				GameManager.Instance.SaveGame ();
				Social.ShowAchievementsUI ();
			}		
			else
			{
				GameManager.Instance.PlayerData.askLogin = false;
				Popup popup = MenuHandlerScript.GetPopup (Utils.Popups.Info);
				Popup.BtnDelegate b1 = () =>
				{
					popup.Hide();
				};
				string titleText = LocalizationManager.Instance.GetString("sorry");
				string descriptionText = LocalizationManager.Instance.GetString("cannot_log_in");

				popup.Init (titleText, descriptionText, string.Empty, string.Empty, string.Empty, null, default(Vector2), b1, null, -1f);
				MenuHandlerScript.ShowPopup (popup, false);
			}		

			});
		}
	}

	/// <summary>
	/// Debug-only helper. It opens every car and level except those unlocked with US dollars and
	/// marks the first car, level and upgrade point as won.
	/// </summary>
	public void OpenAllCarsLevelsHelmets()
	{
		if (!Debug.isDebugBuild)
			return;

		foreach (var car in StaticDataObjects.Cars)
		{
			if (car.unlockedBy == Utils.UnlockedBy.USDollars)
				continue;
			GameManager.Instance.PlayerData.openCarIds.Add (car.id);
		}
		foreach (var level in StaticDataObjects.Levels)
		{
			if (level.unlockedBy == Utils.UnlockedBy.USDollars)
				continue;
			GameManager.Instance.PlayerData.openLevelIds.Add (level.id);
		}

		GameManager.Instance.PlayerData.firstUpgradePointWon = true;
		GameManager.Instance.PlayerData.firstCarWon = true;
		GameManager.Instance.PlayerData.firstLevelWon = true;

		GameManager.Instance.SaveGame ();
	}
	/// <summary>
	/// Gives 300 points to each of the first Cars.Length entries, so characterUpgradePoints must
	/// have at least that many elements.
	/// </summary>
	public void AddMaxUpgradePoints()
	{
		for (int i = 0; i < StaticDataObjects.Cars.Length; i++) {
			GameManager.Instance.PlayerData.characterUpgradePoints[i] = 300;
		}
		GameManager.Instance.SaveGame ();
	}
	/// <summary>
	/// Debug-only reset to a starting profile: one car and four levels are open, all stats are
	/// zeroed, every character gets 100 points and the first-won flags are cleared. The Menu scene
	/// is then reloaded so the screen is rebuilt from this data.
	/// </summary>
	public void OpenBasicCarsLevelsHelmets()
	{
		if (!Debug.isDebugBuild)
			return;

		GameManager.Instance.PlayerData.openCarIds.Clear();
		GameManager.Instance.PlayerData.openLevelIds.Clear();

		// The id collections accept UnionWith, so they are sets and any repeated id is ignored.
		GameManager.Instance.PlayerData.openCarIds.UnionWith (new int[]{5});
		GameManager.Instance.PlayerData.openLevelIds.UnionWith (new int[]{51,95,113,116});

		for(int i = 0; i < GameManager.Instance.PlayerData.handlingLevels.Count; i++)
			GameManager.Instance.PlayerData.handlingLevels[i] = 0;
		for(int i = 0; i < GameManager.Instance.PlayerData.massLevels.Count; i++)
			GameManager.Instance.PlayerData.massLevels[i] = 0;
		for(int i = 0; i < GameManager.Instance.PlayerData.accelerationLevels.Count; i++)
			GameManager.Instance.PlayerData.accelerationLevels[i] = 0;
		for(int i = 0; i < GameManager.Instance.PlayerData.characterUpgradePoints.Count; i++)
			GameManager.Instance.PlayerData.characterUpgradePoints[i] = 100;

		GameManager.Instance.PlayerData.firstUpgradePointWon = false;
		GameManager.Instance.PlayerData.firstCarWon = false;
		GameManager.Instance.PlayerData.firstLevelWon = false;

		GameManager.Instance.SaveGame ();
		ReloadScene ();
	}

	public void RemoveAllNonUsedUpgradePoints()
	{

		for(int i = 0; i < GameManager.Instance.PlayerData.characterUpgradePoints.Count; i++)
			GameManager.Instance.PlayerData.characterUpgradePoints[i] = 0;

		GameManager.Instance.SaveGame ();
	}

	/// <summary>
	/// Adds 1001 coins, saves, and plays the counter animation, which needs a CoinCounterAnimation
	/// somewhere in the scene.
	/// </summary>
	public void AddCoins()
	{
		if (!Debug.isDebugBuild)
			return;

		GameManager.Instance.PlayerData.coins += 1001;
		GameManager.Instance.SaveGame ();

		FindObjectOfType<CoinCounterAnimation> ().PlayCoins (1001, true);
	}

	public void DecreaseCoins()
	{
		if (!Debug.isDebugBuild)
			return;
		GameManager.Instance.PlayerData.coins = 0;
		GameManager.Instance.SaveGame ();
	}

	public void IncreaseOnBoarding()
	{
		GameManager.Instance.PlayerData.gamePhase += 1;
		Debug.Log ("OnBoardingPhase: " + GameManager.Instance.PlayerData.gamePhase);
		// Reloads only on the step from phase 0 to 1. Because LoadScene completes later, the
		// SaveGame below still runs in this frame.
		if (GameManager.Instance.PlayerData.gamePhase == 1)
		{
			ReloadScene ();
		}
		GameManager.Instance.SaveGame ();
	}

	public void ResetOnBoarding()
	{
		GameManager.Instance.PlayerData.gamePhase = 0;
		Debug.Log ("OnBoardingPhase: " + GameManager.Instance.PlayerData.gamePhase);
		GameManager.Instance.PlayerData.LadderOnboardingShown = false;
		GameManager.Instance.SaveGame ();

	}

	public void ReloadScene()
	{
		
		SceneManager.LoadScene ("Menu");
		Debug.Log ("OnBoardingPhase: " + GameManager.Instance.PlayerData.gamePhase);
	}

	public void HideDebugMenu()
	{
		if (!Debug.isDebugBuild)
			return;
		testingMenu.SetActive (false);
	}

	/// <summary>
	/// Switches to the next language, then reloads the Menu scene so every text is drawn again in
	/// that language.
	/// </summary>
	public void ChangeLanguage()
	{
		if (!Debug.isDebugBuild)
			return;

		LocalizationManager.Instance.LoadLanguage (LocalizationManager.Instance.GetNextLanguage().ToString());
		SceneManager.LoadScene ("Menu");
	}

	public void CreateNextDailyMission()
	{
		if (!Debug.isDebugBuild)
			return;
	}

	public void IncreaseOverride()
	{
		GameManager.Instance.overrideMatchLength += 1;
	}
	public void ResetOverride()
	{
		GameManager.Instance.overrideMatchLength = 0;
	}
	/// <summary>
	/// Whether the bobble-head is shown depends on Setup's result. BH stays assigned even when it
	/// is deactivated, so WillExitMenu still reparents it and DidExitMenu still destroys it.
	/// </summary>
	public void CreateBobbleHead()
	{
		BH = GameManager.Instance.CreateBobbleHead ();

		if (BH.GetComponent<SportsBobbleHeadManager> ().Setup ()) {
			BH.SetActive (true);

			BH.transform.parent = transform;
			// As the first sibling it is drawn before, and therefore behind, this screen's other
			// UI children.
			BH.transform.SetSiblingIndex ( 0 );
			BH.GetComponent<SportsBobbleHeadManager> ().ShowBubble (0);
			// Position and scale are reset after reparenting, because assigning parent keeps the
			// object's world transform.
			BH.transform.localPosition = Vector3.zero;
			BH.GetComponent<Animator> ().SetInteger ("State", 1);
			BH.transform.localScale = Vector3.one;

			logo.SetActive ( false );
		} else {
			BH.SetActive (false);
			logo.SetActive ( true );
		}
	}

	public void OnClickUpgrade(){
		
	}

	public void IAPOnClick() {
	}
	public void FacebookLikeClicked()
	{
		
		if (AndroidSpecific.IsAndroidPackageInstalled ("com.facebook.katana"))
			Application.OpenURL ("fb://facewebmodal/f?href=https://www.facebook.com/DriveAheadSports/");
		else
			Application.OpenURL ("https://www.facebook.com/100000000000001/");


		GameManager gman = GameManager.Instance;
		// The page opens on every click, but the coin reward is granted only once, guarded by
		// fbLikeRewardReclaimed.
		if ( gman.PlayerData.fbLikeRewardReclaimed)
			return;
		
		gman.PlayerData.fbLikeRewardReclaimed = true;
		gman.PlayerData.coins += GlobalConstants.FBLikeRewardAmount;
		GameManager.Instance.GotIncomeFromSource (GlobalConstants.FBLikeRewardAmount, "FB like reward");
		gman.SaveGame ();

		GameManager.Instance.AddCoins (GlobalConstants.FBLikeRewardAmount);

		AnalyticsController.Event ("Like On Facebook Clicked", new string[] { "Social" }, null);

		Dictionary<string, string> eventValue = new Dictionary<string, string> ();
		eventValue.Add ("af_currency", "USD");
		eventValue.Add ("af_revenue", "0.01");
		eventValue.Add ("af_quantity", "1"); 
		eventValue.Add ("af_content_type", "facebook_like");

		Debug.Log("Facebook like complete.");
	}

	void SetupCoins()
	{
		// Places the FlyingCoins child at world x 0, y 5, keeping the single-player button's z,
		// and registers coinButton as the active coin meter with no delay.
		var flyingCoinsPosition = singlePlayerButton.transform.position;
		flyingCoinsPosition.x = 0f;
		flyingCoinsPosition.y = 5;
		var flyingItem = coinButton.transform.Find ("FlyingCoins");
		flyingItem.position = flyingCoinsPosition;

		flyingItem.GetComponent<ParticleAttraction> ().RestoreDefaultPosition ();

		GameManager.Instance.activeCoinMeter = coinButton;

		GameManager.Instance.delayCoins = 0f;
	}

	public void IncreaseAI()
	{
		GameManager.Instance.PlayerData.AIDifficulty += 1;
	}
	public void ResetAI()
	{
		GameManager.Instance.PlayerData.AIDifficulty = 0;
	}

	public void ResetMissions()
	{
		// Clears the completion count and both challenge histories, then calls
		// UpdateDailySportsChallenge with true.
		GameManager.Instance.PlayerData.statistics.dailySportsChallengesCompleted = 0;
		GameManager.Instance.PlayerData.previousDailyChallengesWithId.Clear ();
		GameManager.Instance.PlayerData.previousDailyChallenges.Clear();
		GameManager.Instance.UpdateDailySportsChallenge (true);
	}
	public void GetNextMission()
	{
		// Counts one more completed challenge, then calls UpdateDailySportsChallenge with true.
		GameManager.Instance.PlayerData.statistics.dailySportsChallengesCompleted++;
		GameManager.Instance.UpdateDailySportsChallenge (true);
	}

	public void ResetAdSkip()
	{
		// Stamps resetAdSkip with the current server-or-device time.
		GameManager.Instance.PlayerData.resetAdSkip = GameManager.Instance.GetServerOrDeviceTime ();
		UnityEngine.Debug.Log (GameManager.Instance.PlayerData.resetAdSkip);
	}

	public void UpgradeAllCharactersToMax()
	{
		// Index i is used on StaticDataObjects.Cars as well, so each stat list has to follow Cars
		// order and be no longer than Cars.
		for(int i = 0; i < GameManager.Instance.PlayerData.handlingLevels.Count; i++)
			GameManager.Instance.PlayerData.handlingLevels[i] = StaticDataObjects.Cars[i].maxHandlingLevel;
		for(int i = 0; i < GameManager.Instance.PlayerData.massLevels.Count; i++)
			GameManager.Instance.PlayerData.massLevels[i] = StaticDataObjects.Cars[i].maxDensityLevel;
		for(int i = 0; i < GameManager.Instance.PlayerData.accelerationLevels.Count; i++)
			GameManager.Instance.PlayerData.accelerationLevels[i] = StaticDataObjects.Cars[i].maxVelocityLevel;
	}
	public void AddTenUpgradePointsToAll()
	{
		// Shifts every stat level by 10, in memory only; nothing in this method saves.
		for(int i = 0; i < GameManager.Instance.PlayerData.handlingLevels.Count; i++)
			GameManager.Instance.PlayerData.handlingLevels[i] += 10;
		for(int i = 0; i < GameManager.Instance.PlayerData.massLevels.Count; i++)
			GameManager.Instance.PlayerData.massLevels[i] += 10;
		for(int i = 0; i < GameManager.Instance.PlayerData.accelerationLevels.Count; i++)
			GameManager.Instance.PlayerData.accelerationLevels[i] += 10;
	}
	public void DecreaseTenUpgradePointsToAll()
	{
		for(int i = 0; i < GameManager.Instance.PlayerData.handlingLevels.Count; i++)
			GameManager.Instance.PlayerData.handlingLevels[i] -= 10;
		for(int i = 0; i < GameManager.Instance.PlayerData.massLevels.Count; i++)
			GameManager.Instance.PlayerData.massLevels[i] -= 10;
		for(int i = 0; i < GameManager.Instance.PlayerData.accelerationLevels.Count; i++)
			GameManager.Instance.PlayerData.accelerationLevels[i] -= 10;
	}

	public void ResetAllCharactersToMin()
	{
		// Zeroes every stat level in memory only; SaveGame is not called here.
		for(int i = 0; i < GameManager.Instance.PlayerData.handlingLevels.Count; i++)
			GameManager.Instance.PlayerData.handlingLevels[i] = 0;
		for(int i = 0; i < GameManager.Instance.PlayerData.massLevels.Count; i++)
			GameManager.Instance.PlayerData.massLevels[i] = 0;
		for(int i = 0; i < GameManager.Instance.PlayerData.accelerationLevels.Count; i++)
			GameManager.Instance.PlayerData.accelerationLevels[i] = 0;
	}
}
