/*
 * Exercises the in-app shop and the rewarded-ad helper: building the shop's entries, paying out
 * coins, tickets and other rewards, choosing and falling back among four ad networks, and the
 * one-second click guard. The chosen network is read from the line each ad SDK class writes to the
 * console, captured by Output. Rewards are checked through player data, the save file and the
 * analytics log. The ad SDK classes' unavailability flags are static, so the network test turns
 * them all back on in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	const string Shop = "Canvas/MenuHandler/IAPShop";
	const string Content = Shop + "/AnimateFromTop/IAP/ScrollView/Content";

	/// <summary>
	/// Swaps Console.Out for a StringWriter while act runs; the finally puts the old writer back
	/// even if act throws.
	/// </summary>
	static string Output (Action act)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter ();
		Console.SetOut (w);
		try {
			act ();
		} finally {
			Console.SetOut (old);
		}
		return w.ToString ();
	}

	/// <summary>
	/// A null itemId matches any event with that name; otherwise the event's item_id parameter must
	/// equal it.
	/// </summary>
	static bool Logged (string name, string itemId = null)
	{
		return Firebase.Analytics.FirebaseAnalytics.Logged.Any (e => e.name == name && (itemId == null || e.parameters ["item_id"] == itemId));
	}

	/// <summary>
	/// Gives one mute flag per AudioSource on the audio manager. The tests expect two sources, and
	/// the second follows SoundFXEnabled, as the last check of RewardPerType shows.
	/// </summary>
	static bool[] Muted ()
	{
		return AudioManager.Instance.GetComponents<AudioSource> ().Select (s => s.mute).ToArray ();
	}

	[Fact]
	public void ShopBuildsBuysWatchesAdAndClears ()
	{
		string dir = TestHost.Start ();
		// Unity Ads first: its result comes through the show call, not an SDK event earlier tests subscribed to.
		GameManager.Instance.PlayerData.adNetworkId = 1;
		GameManager.Instance.PlayerData.gamePhase = 3;
		// The black layer is switched on so the check below can see the shop transition turn it
		// off.
		TestHost.Find ("Canvas/BlackLayer").SetActive (true);
		TestHost.Run ("call Canvas/MenuHandler MenuHandler TransitionToNextScreen IAPShop", "tick 1.1");
		Transform content = TestHost.Find (Content).transform;
		// The entry texts give the expected nine rows in order; child 2 shows its price and child
		// 4 uses the current localized font.
		Assert.Equal (new[] { "40", "50", "10", "50", "850", "2800", "7500", "17000", "30000" },
			content.Cast<Transform> ().Select (c => c.Find ("Text").GetComponent<Text> ().text));
		Assert.Equal ("$0.99", content.GetChild (2).Find ("Button/Text").GetComponent<Text> ().text);
		Assert.Same (LocalizationManager.Instance.GetCurrentFontFamily (), content.GetChild (4).Find ("Button/Text").GetComponent<Text> ().font);
		Assert.True (Logged ("Enter IAP Shop"));
		Assert.False (TestHost.Find ("Canvas/BlackLayer").activeSelf);

		PlayerData p = GameManager.Instance.PlayerData;
		// The first IapButton plays a rewarded ad: audio is muted while it plays, and one tick
		// later 40 coins are paid, the watch is logged and sound is restored.
		TestHost.Run ("click " + Content + "/IapButton(Clone)/Button");
		Assert.Equal (new[] { true, true }, Muted ());
		TestHost.Run ("tick");
		Assert.Equal (40, p.coins);
		Assert.True (Logged ("Ad Finished"));
		Assert.Contains (AppsFlyer.Logged, e => e.name == "af_sports_ad_watched");
		Assert.Equal (new[] { false, false }, Muted ());

		// Each click first waits 1.1 s to get past the one-second click guard. An unpaid purchase
		// gives no tickets; after MakeNextPurchasePaid the same click gives 10.
		TestHost.Run ("tick 1.1", "click " + Content + "/TicketButton(Clone)/Button");
		Assert.Equal (0, p.tickets);
		Billing.Store.MakeNextPurchasePaid ();
		TestHost.Run ("tick 1.1", "click " + Content + "/TicketButton(Clone)/Button");
		Assert.Equal (10, p.tickets);

		// Liking gives 50 more coins (40 + 50 = 90) and hides child 1; the coins and tickets are
		// both written to save.json.
		TestHost.Run ("tick 1.1", "click " + Content + "/FacebookButton(Clone)/Button");
		Assert.Equal (90, p.coins);
		Assert.False (content.GetChild (1).gameObject.activeSelf);
		Assert.True (Logged ("Like On Facebook Clicked"));
		JsonElement save = JsonDocument.Parse (File.ReadAllText (Path.Combine (dir, "save.json"))).RootElement;
		Assert.Equal (90, save.GetProperty ("coins").GetInt32 ());
		Assert.Equal (10, save.GetProperty ("tickets").GetInt32 ());

		// Leaving the menu switches the drones' buttons off; the shop empties and rebuilds once.
		TestHost.Run ("click " + Shop + "/ReturnButton");
		Assert.All (TestHost.Find (Shop + "/AnimateFromTop").GetComponentsInChildren<Button> (), b => Assert.False (b.interactable));
		// Reopening builds the list once and without that hidden entry, so 9 - 1 = 8 children.
		TestHost.Run ("tick 0.5", "call Canvas/MenuHandler MenuHandler TransitionToNextScreen IAPShop", "tick");
		Assert.Equal (8, content.childCount);
	}

	[Fact]
	public void AdNetworkOrderAndFallback ()
	{
		string dir = TestHost.Start ();
		AdsHelper ads = AdsHelper.Instance;
		PlayerData p = GameManager.Instance.PlayerData;
		// Start picks a network id from 1 to 4 and saves it.
		Assert.True (ads.IsAdReady ());
		Assert.InRange (p.adNetworkId, 1, 4);
		Assert.Equal (p.adNetworkId, JsonDocument.Parse (File.ReadAllText (Path.Combine (dir, "save.json"))).RootElement.GetProperty ("adNetworkId").GetInt32 ());

		string[] shows = { "Unity Ads: show", "Vungle: playing", "Chartboost: showing", "AdMob: showing" };
		// network id, the network switched off, the network shown
		int[,] cases = { { 1, 0, 0 }, { 2, 0, 1 }, { 3, 0, 2 }, { 4, 0, 3 }, { 1, 1, 3 }, { 2, 2, 2 }, { 3, 3, 0 }, { 4, 4, 1 } };
		try {
			// Each case sets the switched-off network and the id, reorders, and shows an ad;
			// exactly one network's line must appear. For example, id 1 with network 1 off shows
			// index 3, the AdMob line. The zero-second frame advances the loop before the next
			// case.
			for (int i = 0; i < cases.GetLength (0); i++) {
				SetUnavailable (cases [i, 1]);
				p.adNetworkId = cases [i, 0];
				ads.UpdateNetworkOrder ();
				ads.IsAdReady ();
				string output = Output (() => ads.ShowRewardedAd (Utils.AdRewardType.None, "Test"));
				Assert.Equal (shows [cases [i, 2]], shows.Single (output.Contains));
				EngineLoop.Frame (0f);
			}
			// With all four networks off, the show prints Ad not available and no network line,
			// logs nothing, and pays none of the 40 coins.
			SetUnavailable (1, 2, 3, 4);
			int events = Firebase.Analytics.FirebaseAnalytics.Logged.Count;
			string none = Output (() => ads.ShowRewardedAd (Utils.AdRewardType.Coins, "IAP Menu", 40));
			Assert.Contains ("Ad not available", none);
			Assert.DoesNotContain (shows, none.Contains);
			Assert.Equal (events, Firebase.Analytics.FirebaseAnalytics.Logged.Count);
			Assert.Equal (0, p.coins);
		} finally {
			SetUnavailable ();
		}
	}

	/// <summary>
	/// Ids 1 to 4 map to the four SDK classes in the order of the shows table; calling with no
	/// argument turns every network back on.
	/// </summary>
	static void SetUnavailable (params int[] ids)
	{
		UnityEngine.Advertisements.Advertisement.Unavailable = ids.Contains (1);
		Vungle.Unavailable = ids.Contains (2);
		ChartboostSDK.Chartboost.Unavailable = ids.Contains (3);
		GoogleMobileAds.Api.RewardBasedVideoAd.Unavailable = ids.Contains (4);
	}

	[Fact]
	public void RewardPerType ()
	{
		TestHost.Start ();
		GameManager gm = GameManager.Instance;
		AdsHelper ads = AdsHelper.Instance;
		ads.IsAdReady ();
		gm.PlayerData.adNetworkId = 1;
		ads.UpdateNetworkOrder ();

		bool called = false;
		// The callback already sees 40 coins, so the reward is paid before it runs; the IAP Menu
		// placement logs no match-reward event.
		ads.ShowRewardedAd (Utils.AdRewardType.Coins, "IAP Menu", 40, () => called = gm.PlayerData.coins == 40);
		EngineLoop.Frame (0f);
		Assert.True (called);
		Assert.False (Logged ("select_content", "MatchRewardAd"));
		// The reward event follows the game mode: a mission gives ChallengeRewardAd and plain
		// football gives MatchRewardAd, for 40 + 25 + 25 = 90 coins.
		gm.matchSettings.gameMode = Utils.GameMode.FootballMission;
		ads.ShowRewardedAd (Utils.AdRewardType.Coins, "Mission Result", 25);
		EngineLoop.Frame (0f);
		Assert.True (Logged ("select_content", "ChallengeRewardAd"));
		gm.matchSettings.gameMode = Utils.GameMode.Football;
		ads.ShowRewardedAd (Utils.AdRewardType.Coins, "Match Result", 25);
		EngineLoop.Frame (0f);
		Assert.True (Logged ("select_content", "MatchRewardAd"));
		Assert.Equal (90, gm.PlayerData.coins);
		// A plain ad after a rewarded one pays nothing.
		ads.ShowAd ();
		EngineLoop.Frame (0f);
		Assert.Equal (90, gm.PlayerData.coins);

		// A SkipMission reward moves resetAdSkip later and pays no coins.
		DateTime before = gm.PlayerData.resetAdSkip;
		ads.ShowRewardedAd (Utils.AdRewardType.SkipMission, "Mission");
		EngineLoop.Frame (0f);
		Assert.True (gm.PlayerData.resetAdSkip > before);
		Assert.Equal (90, gm.PlayerData.coins);

		// Sound comes back only on the channels whose preference is on.
		PlayerPrefs.SetInt ("SoundFXEnabled", -1);
		// With SoundFXEnabled at -1, the second source stays muted after the ad.
		ads.ShowRewardedAd (Utils.AdRewardType.None, "Test");
		EngineLoop.Frame (0f);
		Assert.Equal (new[] { false, true }, Muted ());
	}

	[Fact]
	public void ClicksWithinOneSecondAreIgnored ()
	{
		TestHost.Start ();
		TestHost.Run ("call Canvas/MenuHandler MenuHandler TransitionToNextScreen IAPShop", "tick 1.1");
		// Clicks come at 0, 0.5 and 1.2 s, then again at 1.2 s. The second falls within a second
		// of the first and the fourth has no gap, so only the first and third print Clicked 6.
		IAPShopMenu shop = TestHost.Find (Shop + "/AnimateFromTop/IAP").GetComponent<IAPShopMenu> ();
		string output = Output (() => {
			shop.OnButtonClick (6);
			EngineLoop.Run (0.5f);
			shop.OnButtonClick (6);
			EngineLoop.Run (0.7f);
			shop.OnButtonClick (6);
			shop.OnButtonClick (6);
		});
		Assert.Equal (2, output.Split ("Clicked 6").Length - 1);
	}
}
