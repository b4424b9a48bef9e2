/*
 * Drives the car-selection menu end to end through TestHost. Enter starts a fresh host, writes the
 * save's game phase, coins and extra owned cars, and then opens the menu through the main menu's
 * 1P handler. Move steps the blue, red or arena carousel, and the tests read back labels, buttons,
 * MatchSettings and the saved JSON. Many expected ids depend on the carousel order shown in the
 * second test, so changing the static cars or arenas shifts the expected values across all tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarSelectionTests
{
	/// <summary>
	/// Every lookup and click inside the menu builds on this prefix.
	/// </summary>
	const string S = "Canvas/MenuHandler/CarSelection";
	/// <summary>
	/// Ends in a slash so a popup name can be appended directly.
	/// </summary>
	const string Pop = "Canvas/MenuHandler/Popups/";

	/// <summary>
	/// Read through the singleton on every access, so it always reflects the GameManager created by
	/// the latest TestHost.Start.
	/// </summary>
	static MatchSettings Settings { get { return GameManager.Instance.matchSettings; } }

	/// <summary>Starts at the given phase and opens car selection from the main menu's 1P button.</summary>
	static string Enter (int phase, int coins = 0, params int[] cars)
	{
		// The save directory is returned so a test can open save.json afterwards.
		string dir = TestHost.Start ();
		PlayerData data = GameManager.Instance.PlayerData;
		data.gamePhase = phase;
		data.coins = coins;
		// UnionWith adds to the cars a fresh save already owns, so passing none keeps the default
		// set and duplicates have no effect.
		data.openCarIds.UnionWith (cars);
		// The save is edited before the 1P call so the menu builds its carousels from these
		// values; the half-second tick lets the transition finish.
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClick1P", "tick 0.5");
		return dir;
	}

	static void Move (string view, int steps)
	{
		// Only the arena carousel has its own component type; any other view name is treated as a
		// car carousel.
		string type = view == "Arenas" ? "ArenaScrollView" : "CarScrollView";
		// Each step is a separate Next call, so steps = 3 advances three items.
		for (int i = 0; i < steps; i++)
			TestHost.Run ("call " + S + "/" + view + " " + type + " Next");
		// One tick after all steps lets the selection reach MatchSettings and the labels.
		TestHost.Run ("tick");
	}

	static string Text (string path)
	{
		return TestHost.Find (path).GetComponent<Text> ().text;
	}

	static bool StartEnabled ()
	{
		return TestHost.Find (S + "/StartButton").GetComponent<Button> ().interactable;
	}

	static bool Logged (string name)
	{
		return Firebase.Analytics.FirebaseAnalytics.Logged.Any (e => e.name == name);
	}

	[Fact]
	public void TwoPlayersPickCarsAndArenaAndStartTheMatch ()
	{
		Enter (4);
		// TapToJoin brings in the second player; until then the red carousel stays hidden.
		TestHost.Run ("click " + S + "/TapToJoin");
		Move ("CarsBlue", 1);
		Move ("CarsRed", 1);
		Move ("Arenas", 1);
		Assert.Equal ("Formula racer", Text (S + "/NameBlue"));
		Assert.Equal ("Frozen lake", Text (S + "/ArenaName"));
		// Two ticks after the click are needed before the match scene's arena and cars can be
		// found.
		TestHost.Run ("click " + S + "/StartButton", "tick", "tick");

		Assert.Equal (51, Object.FindObjectOfType<Arena> ().id);
		Assert.Equal (new[] { 5, 5 }, Object.FindObjectsOfType<CarBehavior> ().Select (c => c.id));
		// Helmets were never changed, so both stay at -1.
		Assert.Equal (new[] { 5, 5, 51, -1, -1 }, new[] { Settings.p1Car, Settings.p2Car, Settings.level, Settings.p1Helmet, Settings.p2Helmet });
		Assert.Equal (0, GameManager.Instance.footballScore1 + GameManager.Instance.footballScore2);
		Assert.True (Logged ("Car Selection P1") && Logged ("Level Selection") && Logged ("Car Selection P2") && Logged ("select_content"));
	}

	[Fact]
	public void CarouselsListRandomThenOwnedThenByThemeAndShowTheItem ()
	{
		// Car 7 is owned in addition to the default car 5, which places it in the owned group
		// right after 5.
		Enter (4, 0, 7);
		List<int> cars = new List<int> (), levels = new List<int> ();
		// Ids are read before each step, so both lists begin with the starting item and record ten
		// consecutive positions.
		for (int i = 0; i < 10; i++) {
			cars.Add (Settings.p1Car);
			levels.Add (Settings.level);
			Move ("CarsBlue", 1);
			Move ("Arenas", 1);
		}
		// Cars ascending by theme, arenas descending; owned ones first in both.
		Assert.Equal (new[] { 0, 5, 7, 1, 2, 8, 4, 6, 3, 9 }, cars);
		Assert.Equal (new[] { 0, 51, 95, 113, 116, 34, 120, 67, 20, 88 }, levels);

		// Ten steps wrap the ten-item carousel back to the start, so three more land on car 1,
		// which is not owned.
		Move ("CarsBlue", 3);
		Image portrait = TestHost.Find (S + "/P1Portrait").GetComponent<Image> ();
		Assert.Equal ("character_portrait_1_blue", portrait.sprite.name);
		Assert.Equal (Color.black, portrait.color);
		// A locked car shows no name, and its price appears on the buy button instead.
		Assert.Equal ("", Text (S + "/NameBlue"));
		Assert.Equal ("1500", Text (S + "/NameBlue/BuyButton/Text"));
		// Five more steps reach car 3, which has no price to show.
		Move ("CarsBlue", 5);
		Assert.Equal ("No Price Found", Text (S + "/NameBlue/BuyButton/Text"));
		// After wrapping back to the start, one step reaches arena 51.
		Move ("Arenas", 1);
		Assert.Equal ("theme_icon_icehockey", TestHost.Find (S + "/ThemeIcon").GetComponent<Image> ().sprite.name);
	}

	[Fact]
	public void BuyingTakesCoinsOpensAndSavesOrOffersTheShop ()
	{
		// 900 coins covers the 500-coin car, and the remaining 400 then covers the arena below.
		string dir = Enter (4, 900);
		TestHost.Run ("click " + S + "/TapToJoin");
		// Car 7 is not owned here, and three steps reach car 2, the Police car.
		Move ("CarsBlue", 3);
		TestHost.Run ("click " + S + "/NameBlue/BuyButton");
		Assert.Equal ("Use 500 coins to buy Police car?", Text (Pop + "DirectBuy/Title"));
		// Button2 confirms the purchase; the same popup then shows the result.
		TestHost.Run ("click " + Pop + "DirectBuy/Button2");
		Assert.Equal ("New car!", Text (Pop + "DirectBuy/Title"));
		Assert.Equal (2, Settings.p1Car);
		Assert.Equal ("Police car", Text (S + "/NameBlue"));
		JsonElement saved = JsonDocument.Parse (File.ReadAllText (Path.Combine (dir, "save.json"))).RootElement;
		// The saved ids are sorted before comparing, so only the set of owned cars matters.
		Assert.Equal (new[] { 2, 5 }, saved.GetProperty ("openCarIds").EnumerateArray ().Select (id => id.GetInt32 ()).Order ());
		Move ("CarsRed", 1);
		Assert.Equal (2, Settings.p2Car);
		// Dismisses the popup that is still open.
		TestHost.Run ("click " + Pop + "DirectBuy/Button2");

		// Eight steps reach arena 20, whose price uses up the remaining 400 coins (900 − 500 − 400
		// = 0).
		Move ("Arenas", 8);
		TestHost.Run ("click " + S + "/ArenaName/BuyButton", "click " + Pop + "DirectBuy/Button2");
		Assert.Equal ("New arena!", Text (Pop + "DirectBuy/Title"));
		Assert.Equal (0, GameManager.Instance.PlayerData.coins);
		Assert.Contains (20, GameManager.Instance.PlayerData.openLevelIds);
		TestHost.Run ("click " + Pop + "DirectBuy/Button2");

		// With no coins left, buying any locked car opens the out-of-coins popup, and its Button2
		// leads to the shop.
		Move ("CarsBlue", 2);
		TestHost.Run ("click " + S + "/NameBlue/BuyButton");
		Assert.Equal ("Not enough coins", Text (Pop + "OutOfCoins/Title"));
		TestHost.Run ("click " + Pop + "OutOfCoins/Button2");
		Assert.Equal ("IAPShop", TestHost.Find ("Canvas/MenuHandler").GetComponent<MenuHandler> ().GetCurrentMenu ().name);
	}

	[Fact]
	public void StartNeedsUnlockedItemsAndCpuHandsBackTheRedSide ()
	{
		Enter (4);
		// The red carousel stays hidden until a second player joins.
		Assert.False (TestHost.Find (S + "/CarsRed").activeSelf);
		TestHost.Run ("click " + S + "/TapToJoin");
		// Two steps leave the red side on a locked car, so Start is disabled.
		Move ("CarsRed", 2);
		Assert.False (StartEnabled ());
		// Nine more steps make eleven in total, which wraps the ten cars around to the owned car
		// 5.
		Move ("CarsRed", 9);
		Assert.True (StartEnabled ());
		// A locked arena disables Start; five more steps make ten and wrap back to the first
		// arena.
		Move ("Arenas", 5);
		Assert.False (StartEnabled ());
		Move ("Arenas", 5);
		TestHost.Run ("click " + S + "/UseCPU", "tick");
		Assert.Equal ("CPU", Text (S + "/BgRed/CpuOrP2"));
		Assert.Equal (0, Settings.p2Car);
		// Choosing the CPU puts red on car 0 and turns on p2AIOn, and Start stays available.
		Assert.True (Settings.p2AIOn && StartEnabled ());
		// After the helmet button is clicked twice, the red carousel is still hidden while the CPU
		// holds red.
		TestHost.Run ("click " + S + "/HelmetButton", "click " + S + "/HelmetButton");
		Assert.False (TestHost.Find (S + "/CarsRed").activeSelf);
	}

	[Fact]
	public void TutorialLocksCarsUntilTheArenaChanges ()
	{
		// Phase 3 opens the menu in its tutorial state.
		Enter (3);
		Assert.True (TestHost.Find (S + "/SportsTypePopUp/BlackScreen").activeInHierarchy);
		Assert.False (TestHost.Find (S + "/ArenaLeft").GetComponent<Button> ().interactable);
		// In the tutorial the car carousel does not move, so p1Car stays 0.
		Move ("CarsBlue", 1);
		Assert.Equal (0, Settings.p1Car);
		// Jumping the arena carousel to item 2 counts as changing the arena, which moves the phase
		// to 4 and closes the popup.
		TestHost.Run ("call " + S + "/Arenas ArenaScrollView GoToItem 2 true", "tick");
		Assert.Equal (4, GameManager.Instance.PlayerData.gamePhase);
		Assert.False (TestHost.Find (S + "/SportsTypePopUp").activeSelf);
		Move ("CarsBlue", 1);
		Assert.Equal (5, Settings.p1Car);
		// Past the tutorial the arrow leaves the phase alone.
		GameManager.Instance.PlayerData.gamePhase = 5;
		TestHost.Run ("click " + S + "/ArenaRight");
		Assert.Equal (5, GameManager.Instance.PlayerData.gamePhase);
	}
}
