/*
 * Checks that game actions and direct AnalyticsManager and AnalyticsController calls arrive in the
 * recording FirebaseAnalytics with the expected event names and string parameters. Each test
 * starts a fresh host and drives it with command strings ("click", "call", "tick"), then reads
 * FirebaseAnalytics.Logged, the list of name and parameter pairs in the order they were logged. It
 * covers how tables, single numbers and categories are flattened to strings, and how each custom
 * event type maps to a select_content pair.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using FA = Firebase.Analytics.FirebaseAnalytics;
using Type = AnalyticsManager.SportsCustomEventType;

public class AnalyticsTests
{
	/// <summary>
	/// Gives the newest event with this name. Enumerable.Last throws when there is none, so a
	/// missing event fails the test here rather than at a later assert.
	/// </summary>
	static Dictionary<string, string> Last (string name)
	{
		return FA.Logged.Last (e => e.name == name).parameters;
	}

	/// <summary>
	/// Reads the single newest event of any name, so it must run right after the call being
	/// checked; any event logged in between would be read instead.
	/// </summary>
	static void AssertSelect (string type, string item)
	{
		Dictionary<string, string> p = FA.Logged.Last ().parameters;
		Assert.Equal ("select_content", FA.Logged.Last ().name);
		Assert.Equal (type, p ["content_type"]);
		Assert.Equal (item, p ["item_id"]);
	}

	[Fact]
	public void MenuEntryMatchStartAndShopClickReachFirebase ()
	{
		TestHost.Start ();
		Assert.Equal ("Menu", Last ("Enter Main Menu") ["categories"]);

		// The "Enter IAP Shop" event asserted next shows that this sidebar call opens the shop;
		// the two ticks let the shop and its cloned buttons appear before one is clicked.
		TestHost.Run ("call Canvas/Sidebar SidebarScript OnClick 5", "tick 2");
		Assert.Equal ("Menu", Last ("Enter IAP Shop") ["categories"]);
		TestHost.Run ("click Canvas/MenuHandler/IAPShop/AnimateFromTop/IAP/ScrollView/Content/IapButton(Clone)/Button");
		Assert.Contains (FA.Logged, e => e.name == "select_content" && e.parameters ["item_id"] == "Ad" && e.parameters ["content_type"] == "IAP");

		GameManager.Instance.PlayerData.gamePhase = 3;
		TestHost.Run ("click Canvas/MenuHandler/IAPShop/ReturnButton", "tick 2", "call Canvas/MenuHandler/Main MainMenu OnClick1P", "tick 2", "click Canvas/MenuHandler/CarSelection/StartButton", "tick 1");
		Assert.Equal ("Game,Start", Last ("Car Selection P1") ["categories"]);
		Assert.Equal ("random", Last ("Level Selection") ["Level"]);
		Assert.Contains (FA.Logged, e => e.name == "select_content" && e.parameters ["item_id"] == "1PMatch" && e.parameters ["content_type"] == "GameType");
	}

	[Fact]
	public void TablesJoinAndSingleValuesGoUnderValue ()
	{
		TestHost.Start ();
		AnalyticsManager am = AnalyticsManager.Instance;
		// Each row's first cell is the key and the remaining cells are joined with commas.
		// Example: { "car", "5", "" } gives car = "5,", because the empty cell is still joined.
		am.LogEvent ("table", new string[,] { { "level", "3", "7" }, { "car", "5", "" } });
		Assert.Equal ("3,7", Last ("table") ["level"]);
		Assert.Equal ("5,", Last ("table") ["car"]);

		// A single number goes under "value" as text whatever key name is passed; 1.5f gives
		// "1.5", and the "points" key is not added (checked for the double case).
		am.LogEvent ("i", "points", 12);
		am.LogEvent ("l", "points", 12L);
		am.LogEvent ("f", "points", 1.5f);
		am.LogEvent ("d", "points", 2.25);
		Assert.Equal ("12", Last ("i") ["value"]);
		Assert.Equal ("12", Last ("l") ["value"]);
		Assert.Equal ("1.5", Last ("f") ["value"]);
		Assert.Equal ("2.25", Last ("d") ["value"]);
		Assert.False (Last ("d").ContainsKey ("points"));

		// Categories are joined with commas into "categories"; extra parameters sit beside them. A
		// null category array with no extra parameters gives an empty parameter set.
		AnalyticsController.Event ("two", new[] { "Game", "Start" });
		Assert.Equal ("Game,Start", Last ("two") ["categories"]);
		AnalyticsController.Event ("three", new[] { "Social" }, new Dictionary<string, string> { { "from", "menu" } });
		Assert.Equal ("Social", Last ("three") ["categories"]);
		Assert.Equal ("menu", Last ("three") ["from"]);
		AnalyticsController.Event ("bare", null);
		Assert.Empty (Last ("bare"));
	}

	[Fact]
	public void CustomAndNamedEventsMapToSelectContentAndSpend ()
	{
		TestHost.Start ();
		AnalyticsManager am = AnalyticsManager.Instance;
		var expected = new Dictionary<Type, (string, string)> {
			{ Type.StartMission, ("GameType", "Challenge") },
			{ Type.StartNormalMatchAI, ("GameType", "1PMatch") },
			{ Type.StartNormalMatch2P, ("GameType", "2PMatch") },
			{ Type.MissionModeRewardUpgraded, ("GameReward", "ChallengeRewardAd") },
			{ Type.MissionModeNormalReward, ("GameReward", "ChallengeReward") },
			{ Type.MatchModeRewardUpgraded, ("GameReward", "MatchRewardAd") },
			{ Type.MatchModeNormalReward, ("GameReward", "MatchReward") },
			{ Type.TwoVsTwoClicked, ("TwoVsTwo", "Started") },
			{ Type.TwoVsTwoDismissed, ("TwoVsTwo", "Dismissed") },
			{ Type.IAPClicked, ("IAP", "str") },
			{ Type.MissionSkipped, ("ChallengeSkipped", "str") },
			{ Type.MissionResult, ("ChallengeResult", "str") },
		};
		// Runs every member of the enum, so a member with no entry in expected throws
		// KeyNotFoundException and fails the test. For the last three types the item is the string
		// argument "str".
		foreach (Type t in System.Enum.GetValues (typeof(Type))) {
			am.LogEventCustom (t, 4, 4f, "str");
			AssertSelect (expected [t].Item1, expected [t].Item2);
		}

		am.LogEventMenuEntered ("Shop");
		AssertSelect ("MenuTransition", "Shop");
		am.LogEventSeasonEnd ("3");
		AssertSelect ("SeasonRewardClaimed", "3");

		// Both spend methods log spend_virtual_currency; only the currency name differs ("Coins"
		// or "Tickets"), and the amount is given as text.
		am.LogEventCoinsSpent ("Car 7", 900);
		Dictionary<string, string> p = Last ("spend_virtual_currency");
		Assert.Equal (("Car 7", "Coins", "900"), (p ["item_name"], p ["virtual_currency_name"], p ["value"]));
		am.LogEventTicketsSpent ("Skip", 2);
		p = Last ("spend_virtual_currency");
		Assert.Equal (("Skip", "Tickets", "2"), (p ["item_name"], p ["virtual_currency_name"], p ["value"]));
	}
}
