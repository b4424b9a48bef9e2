/*
 * Exercises the main menu across game phases. Each test starts a fresh host, either as a debug
 * build or on an existing save directory to check that data persists. It sets PlayerData.gamePhase
 * and reloads the Menu scene so the menu reads it again. It then clicks buttons or calls MainMenu
 * handlers directly. Checks cover which controls show in each phase, where each button leads, save
 * flags, the quit prompt, the update offer read from server.json, debug-only handlers and
 * localization.
 */
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Xunit;

public class MainMenuTests
{
	const string M = "Canvas/MenuHandler/Main";
	const string P = "Canvas/MenuHandler/Popups/";
	static GameManager G => GameManager.Instance;
	static PlayerData D => GameManager.Instance.PlayerData;
	/// <summary>
	/// activeInHierarchy also counts an object as off when a parent is inactive.
	/// </summary>
	static bool On (string path) => TestHost.Find (path).activeInHierarchy;
	static string Txt (string path) => TestHost.Find (path).GetComponent<Text> ().text;
	static string Str (string key) => LocalizationManager.Instance.GetString (key);
	/// <summary>
	/// The menu reads the phase when it loads, so a change to gamePhase shows only after this
	/// reload.
	/// </summary>
	static void Reload () { SceneManager.LoadScene ("Menu"); TestHost.Run ("tick 1"); }
	/// <summary>
	/// Calls the handler directly rather than through a button, so handlers without a visible
	/// button can be reached.
	/// </summary>
	static void Call (string method) { TestHost.Run ("call " + M + " MainMenu " + method); }

	[Fact]
	public void NewPlayerStartsFirstMatchFromMenu ()
	{
		TestHost.Start ();
		Assert.True (On (M + "/Logo") && On (M + "/PlayButton"));
		// A new player sees only the logo and Play.
		Assert.False (On (M + "/CoinButton") || On (M + "/MissionsButton"));
		Assert.Equal (0f, TestHost.Find (M + "/PlayButton").transform.localPosition.x);
		// The two-player button does nothing at this stage; the menu stays on Main.
		TestHost.Run ("click " + M + "/AnimatedFromBottom/TwoPlayerButton", "tick 0.5");
		Assert.Equal ("Main", TestHost.Find ("Canvas/MenuHandler").GetComponent<MenuHandler> ().GetCurrentMenu ().name);
		TestHost.Run ("click " + M + "/PlayButton", "tick", "tick");
		MatchSettings s = G.matchSettings;
		Assert.NotNull (TestHost.Find ("GameUI"));
		Assert.Equal ((5, 5, 116, GameMode.Football), (s.p1Car, s.p2Car, s.level, s.gameMode));
		Assert.Equal ((1f, 1f, 1f), (s.ballScale, s.p1Scale, s.p2Scale));
		var logged = FirebaseAnalytics.Logged.Select (e => e.name).ToList ();
		Assert.Contains ("Car Selection P1", logged);
		Assert.Contains ("Level Selection", logged);
	}

	[Fact]
	public void LayoutFollowsGamePhase ()
	{
		TestHost.Start ();
		// Phase 1 shows only the coin button over a black screen.
		D.gamePhase = 1;
		Reload ();
		Assert.True (On (M + "/CoinButton") && On (M + "/BlackScreen"));
		Assert.False (On (M + "/PlayButton") || On (M + "/MissionsButton") || On (M + "/Logo"));
		D.gamePhase = 2;
		Reload ();
		// In phase 2 every control is shown and Play moves to x 58.5.
		Assert.True (On (M + "/PlayButton") && On (M + "/MissionsButton") && On (M + "/CoinButton") && On (M + "/BobbleHead(Clone)"));
		Assert.Equal (58.5f, TestHost.Find (M + "/PlayButton").transform.localPosition.x);
		Assert.False (On (M + "/Logo") || On (M + "/BlackScreen"));
		// Loading the menu at phase 2 advances the phase to 3.
		Assert.Equal (3, D.gamePhase);
	}

	[Fact]
	public void BackAsksBeforeQuittingAndUpdateIsOfferedOnce ()
	{
		string dir = TestHost.Start ();
		D.gamePhase = 3;
		Reload ();
		TestHost.Run ("click " + M + "/BackButton");
		// The back prompt reuses the NoCoins popup, showing the exit text and a quit sprite on
		// Button2.
		Assert.Equal (Str ("prompt_exit"), Txt (P + "NoCoins/Title"));
		Assert.Equal ("button_quit_up", TestHost.Find (P + "NoCoins/Button2").GetComponent<Image> ().sprite.name);
		// Button1 dismisses the prompt without quitting.
		TestHost.Run ("click " + P + "NoCoins/Button1");
		Assert.False (On (P + "NoCoins") || Application.quitRequested);
		// Going back from Main opens the same prompt, and Button2 quits.
		TestHost.Run ("call " + M + " MainMenu TransitionToPreviousScreen", "click " + P + "NoCoins/Button2");
		Assert.True (Application.quitRequested);

		// A newer store version is written into the existing save directory before the restart
		// reads it.
		File.WriteAllText (Path.Combine (dir, "server.json"), "{\"currentStoreVersion\": \"1.3\"}");
		TestHost.Start (false, dir);
		// The popup shows the installed version, an arrow, then the store version.
		Assert.Equal ("1.0 → 1.3", Txt (P + "UpdateAvailable/Description"));
		Assert.True (On (P + "UpdateAvailable/Button2"));
		// After a reload the offer is not shown again.
		Reload ();
		Assert.False (On (P + "UpdateAvailable"));
	}

	[Fact]
	public void FacebookLikePaysOnceAndSignInIsRefused ()
	{
		string dir = TestHost.Start ();
		D.gamePhase = 3;
		Reload ();
		// The second click pays nothing more.
		TestHost.Run ("click " + M + "/SlidingPanel/FacebookLikeButton", "click " + M + "/SlidingPanel/FacebookLikeButton");
		Assert.Equal (GlobalConstants.FBLikeRewardAmount, D.coins);
		Assert.Contains ("\"fbLikeRewardReclaimed\": true", File.ReadAllText (Path.Combine (dir, GameManager.SaveFileName)));
		D.askLogin = true;
		// With askLogin set, the achievements button shows the sign-in refusal and clears the
		// flag.
		TestHost.Run ("click " + M + "/AchievementButton");
		Assert.Equal (Str ("cannot_log_in"), Txt (P + "Info/Description"));
		Assert.False (D.askLogin);
	}

	[Fact]
	public void LaterPhasesGoThroughTheMenus ()
	{
		TestHost.Start ();
		D.gamePhase = 3;
		// Cleared so that only events from this reload are checked.
		FirebaseAnalytics.Logged.Clear ();
		Reload ();
		Assert.Contains (FirebaseAnalytics.Logged, e => e.name == "Enter Main Menu");

		MenuHandler mh = TestHost.Find ("Canvas/MenuHandler").GetComponent<MenuHandler> ();
		string b = "AnimatedFromBottom/";
		// Each button paired with the menu it should open.
		foreach (var (button, menu) in new[] { ("PlayButton", Menus.CarSelection), ("MissionsButton", Menus.MissionSelection),
			(b + "TwoPlayerButton", Menus.ModeSelection2P), (b + "MultiplayerButton", Menus.CarSelection),
			(b + "SuperstarStadiumButton", Menus.SuperstarStadium), ("CoinButton", Menus.IAPShop) }) {
			// Set again before every click, so each navigation has to clear it itself.
			D.askLogin = true;
			TestHost.Run ("click " + M + "/" + button, "tick 0.5");
			Assert.Equal (menu.ToString (), mh.GetCurrentMenu ().name);
			Assert.False (D.askLogin);
			// Returns to Main before the next button is tried.
			mh.TransitionToPreviousScreen ();
			TestHost.Run ("tick 0.5");
		}
		// One of these visits records Wifi2PGuide as seen.
		Assert.Contains ("Wifi2PGuide", D.seenGuideItems);
	}

	[Fact]
	public void DebugPanelSwitchesLanguage ()
	{
		// A debug build adds the TestingMenu clone to Main.
		TestHost.Start (true);
		string lang = M + "/TestingMenu(Clone)/LanguageText";
		TestHost.Run ("tick");
		Assert.Equal ("Language: English", Txt (lang));
		Call ("ChangeLanguage");
		// Two ticks let the language change reach every label.
		TestHost.Run ("tick", "tick");
		Assert.Equal ("Language: German", Txt (lang));
		foreach (LocalizedLabel l in Object.FindObjectsOfType<LocalizedLabel> ())
			Assert.Equal (Str (l.localizationKey), l.GetComponent<Text> ().text);
		foreach (LocalizedText t in Object.FindObjectsOfType<LocalizedText> ())
			Assert.Same (LocalizationManager.Instance.GetCurrentFontFamily (), t.font);
		// A second switch brings the language back to English.
		Call ("ChangeLanguage");
		TestHost.Run ("tick", "tick", "click " + M + "/TestingMenu(Clone)/HideDebugMenu");
		Assert.Equal ("English", LocalizationManager.Instance.GetCurrentLanguage ());
		Assert.False (On (M + "/TestingMenu(Clone)"));
	}

	[Fact]
	public void GuardedHandlersWorkOnlyInDebugBuilds ()
	{
		TestHost.Start ();
		Assert.Null (TestHost.Find (M).transform.Find ("TestingMenu(Clone)"));
		// Outside a debug build these handlers change nothing.
		foreach (string m in new[] { "AddCoins", "ChangeLanguage", "OpenAllCarsLevelsHelmets" })
			Call (m);
		TestHost.Run ("tick", "tick");
		// One open car is the default starting set.
		Assert.Equal ((0, "English", 1), (D.coins, LocalizationManager.Instance.GetCurrentLanguage (), D.openCarIds.Count));

		TestHost.Start (true);
		D.gamePhase = 3;
		Reload ();
		Call ("AddCoins");
		TestHost.Run ("tick 2");
		// After two seconds the meter shows 1001 coins.
		Assert.Equal ("1001", Txt (M + "/CoinButton/CoinMeter"));
		Call ("DecreaseCoins");
		Assert.Equal (0, D.coins);
	}

	[Fact]
	public void StarterStateAndOnboardingReloadTheMenu ()
	{
		TestHost.Start (true);
		Call ("OpenAllCarsLevelsHelmets");
		// Every car except those unlocked with US dollars is opened.
		Assert.Equal (StaticDataObjects.Cars.Where (c => c.unlockedBy != UnlockedBy.USDollars).Select (c => c.id).OrderBy (i => i), D.openCarIds.OrderBy (i => i));
		Assert.DoesNotContain (88, D.openLevelIds);
		Assert.True (D.firstCarWon && D.firstLevelWon && D.firstUpgradePointWon);
		Call ("UpgradeAllCharactersToMax");
		Call ("AddMaxUpgradePoints");
		GameObject menu = TestHost.Find (M);
		Call ("OpenBasicCarsLevelsHelmets");
		TestHost.Run ("tick");
		// Unity's overloaded equality treats a destroyed object as null, so this shows the handler
		// reloaded the menu.
		Assert.True (menu == null);
		// The basic state keeps only car 5 and four arenas, and clears every upgrade level.
		Assert.Equal (new[] { 5 }, D.openCarIds);
		Assert.Equal (new[] { 51, 95, 113, 116 }, D.openLevelIds.OrderBy (i => i));
		Assert.True (D.handlingLevels.Concat (D.massLevels).Concat (D.accelerationLevels).All (v => v == 0));
		Assert.True (D.characterUpgradePoints.Values.All (v => v == 100) && !D.firstCarWon);

		// The first call gives the phase-1 layout with only the coin button.
		Call ("IncreaseOnBoarding");
		TestHost.Run ("tick", "tick");
		Assert.True (On (M + "/CoinButton") && !On (M + "/PlayButton"));
		menu = TestHost.Find (M);
		Call ("IncreaseOnBoarding");
		TestHost.Run ("tick");
		// The second call reaches phase 2 without reloading, so the old menu reference is still
		// alive.
		Assert.True (menu != null && D.gamePhase == 2);
	}

	[Fact]
	public void LabelsFollowLanguageWithArgumentsAndTheLanguageLasts ()
	{
		string dir = TestHost.Start ();
		LocalizedLabel label = Ui.Label (TestHost.Find (M).transform, "Season").gameObject.AddComponent<LocalizedLabel> ();
		// The "7" argument is inserted into the localized string for the key.
		label.SetKey ("season_x", new[] { "7" });
		TestHost.Run ("tick");
		Assert.Equal ("Season 7", label.GetComponent<Text> ().text);
		// The language after English is German, and the label updates straight away.
		LocalizationManager.Instance.LoadLanguage (LocalizationManager.Instance.GetNextLanguage ());
		Assert.Equal ("Saison 7", label.GetComponent<Text> ().text);
		// Restarting on the same directory keeps the saved language.
		TestHost.Start (false, dir);
		Assert.Equal ("German", LocalizationManager.Instance.GetCurrentLanguage ());

		G.overrideMatchLength = 0;
		// Two increments from 0 give an override of 2.
		Call ("IncreaseOverride");
		Call ("IncreaseOverride");
		SportsMissionManager.Instance.SetupMissionParameters ();
		// SetupMissionParameters applies the override to the match length and to every end
		// condition's required amount.
		Assert.Equal (2, G.matchLength);
		Assert.All (G.CurrentSportsMission.endConditions, c => Assert.Equal (2, c.amountRequired));
		Call ("ResetOverride");
		Assert.Equal (0, G.overrideMatchLength);
	}
}
