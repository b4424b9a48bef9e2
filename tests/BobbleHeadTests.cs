/*
 * Checks the bobble head's speech bubble: which promotion item it picks, the delays and conditions
 * that allow each item, its buttons and their pulse, and its clothes on the match-end screen.
 * Bobble heads are made through GameManager. Setup reports whether an item was chosen, and a shown
 * item is used up, so a second Setup right after gives false. Helpers zero the upgrade points so
 * the upgrade notice does not outrank the item under test, and read the bubble's localization key
 * to tell which item was chosen.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Xunit;

public class BobbleHeadTests
{
	const string Main = "Canvas/MenuHandler/Main";
	const string BH = Main + "/BobbleHead(Clone)";

	/// <summary>
	/// Copies the keys first, so no value is written while the dictionary's own key collection is
	/// being enumerated.
	/// </summary>
	static void ZeroUpgradePoints (PlayerData data)
	{
		foreach (int k in data.characterUpgradePoints.Keys.ToList ())
			data.characterUpgradePoints [k] = 0;
	}

	/// <summary>
	/// Each call makes a new bobble head, so Setup runs again against the current player data and
	/// promotion state.
	/// </summary>
	static SportsBobbleHeadManager NewBobbleHead ()
	{
		return GameManager.Instance.CreateBobbleHead ().GetComponent<SportsBobbleHeadManager> ();
	}

	static string Key (SportsBobbleHeadManager bh)
	{
		return bh.Bubble.Text1.GetComponent<LocalizedLabel> ().localizationKey;
	}

	static PromotionItem Item (int id)
	{
		return PromotionData.PromotionItems.First (i => i.id == id);
	}

	[Fact]
	public void MainMenuShowsCasinoNoticeWithPulsingButton ()
	{
		TestHost.Start ();
		PlayerData data = GameManager.Instance.PlayerData;
		ZeroUpgradePoints (data);
		data.coins = 500;
		data.gamePhase = 3;
		// Half a second after the menu loads, the logo is hidden and the bubble is not yet shown;
		// one more second brings the bubble, with Animator State 2.
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Menu");
		TestHost.Run ("tick 0.5");
		Assert.False (TestHost.Find (Main + "/Logo").activeSelf);
		SportsBobbleHeadManager bh = TestHost.Find (BH).GetComponent<SportsBobbleHeadManager> ();
		Assert.False (bh.Bubble.gameObject.activeSelf);

		TestHost.Run ("tick 1");
		Assert.True (bh.Bubble.gameObject.activeSelf);
		Assert.Equal (2, bh.GetComponent<Animator> ().GetInteger ("State"));
		Assert.Equal (LocalizationManager.Instance.GetString ("spend_coins_to_win_new_content"), bh.Bubble.Text1.text);
		Transform casino = bh.Bubble.ButtonCasino.transform;
		Assert.True (casino.gameObject.activeSelf);
		float min = 2, max = 0;
		// 120 frames of 1/60 s give two seconds of pulsing; the button's scale must swing to about
		// 0.95 and about 1.05 within that time.
		for (int i = 0; i < 120; i++) {
			EngineLoop.Frame (1f / 60f);
			min = Mathf.Min (min, casino.localScale.x);
			max = Mathf.Max (max, casino.localScale.x);
		}
		Assert.InRange (min, 0.93f, 0.96f);
		Assert.InRange (max, 1.04f, 1.07f);

		bh.ActivateButton (SportsBobbleHeadBubble.BubbleButton.Facebook);
		bh.ActivateButton (SportsBobbleHeadBubble.BubbleButton.Mission);
		Assert.True (bh.Bubble.ButtonFacebook.gameObject.activeSelf && bh.Bubble.ButtonMissions.gameObject.activeSelf);
		bh.Bubble.ResetButtons ();
		Assert.False (casino.gameObject.activeSelf || bh.Bubble.ButtonFacebook.gameObject.activeSelf || bh.Bubble.ButtonMissions.gameObject.activeSelf);

		// ShowBubble with 0 hides the bubble and sets State back to 0.
		TestHost.Run ("call " + BH + " SportsBobbleHeadManager ShowBubble 0");
		Assert.False (bh.Bubble.gameObject.activeSelf);
		Assert.Equal (0, bh.GetComponent<Animator> ().GetInteger ("State"));
	}

	[Fact]
	public void NextItemIsHighestPriorityAfterItsDelaysAndIsConsumed ()
	{
		TestHost.Start ();
		PlayerData data = GameManager.Instance.PlayerData;
		ZeroUpgradePoints (data);
		data.coins = 0;
		// With no coins and no upgrade points nothing is ready at start; after 2 s the Facebook
		// item is, and it can be shown only once.
		Assert.False (NewBobbleHead ().Setup ());

		EngineLoop.Run (2f);
		SportsBobbleHeadManager bh = NewBobbleHead ();
		Assert.True (bh.Setup ());
		Assert.Equal ("like_us_on_facebook", Key (bh));
		Assert.True (bh.Bubble.ButtonFacebook.gameObject.activeSelf);
		Assert.False (NewBobbleHead ().Setup ());

		// With 300 coins and 16 upgrade points, the upgrade notice wins over the casino notice;
		// once the points are gone the casino notice shows, then nothing is left.
		data.coins = 300;
		data.characterUpgradePoints [0] = 16;
		bh = NewBobbleHead ();
		Assert.True (bh.Setup ());
		Assert.Equal ("upgrade_vehicles_help_text", Key (bh));
		Assert.False (GameManager.Instance.PromotionManager.IsNextPromotionItemAvailable ());
		data.characterUpgradePoints [0] = 0;
		bh = NewBobbleHead ();
		Assert.True (bh.Setup ());
		Assert.Equal ("spend_coins_to_win_new_content", Key (bh));
		Assert.False (NewBobbleHead ().Setup ());

		// Three notices shown; after 6 seconds the cross-promotion outranks the rest.
		data.characterUpgradePoints [0] = 16;
		EngineLoop.Run (4f);
		// The log is cleared so the Crosspromo event found below can only come from this Setup.
		Firebase.Analytics.FirebaseAnalytics.Logged.Clear ();
		bh = NewBobbleHead ();
		Assert.True (bh.Setup ());
		Assert.Equal ("play_drive_ahead_and_smash_some_helmets", Key (bh));
		Assert.True (bh.Bubble.CrossPromoBubble.activeSelf && bh.Bubble.ButtonCrossPromo.gameObject.activeSelf);
		Assert.Contains (Firebase.Analytics.FirebaseAnalytics.Logged, e => e.name == "Crosspromo" && e.parameters ["MainMenuBobbleHead"] == "Shown");
	}

	[Fact]
	public void ItemsShowOnlyWhileTheirConditionsHold ()
	{
		string dir = TestHost.Start ();
		GameManager gm = GameManager.Instance;
		PlayerData data = gm.PlayerData;
		ZeroUpgradePoints (data);

		// Item 103 needs at least 300 coins (299 fails) and hides once every car and level is
		// open.
		data.coins = 299;
		Assert.False (Item (103).canShow ());
		data.coins = 300;
		Assert.True (Item (103).canShow ());
		data.openCarIds.UnionWith (StaticDataObjects.Cars.Select (c => c.id));
		data.openLevelIds.UnionWith (StaticDataObjects.Levels.Select (l => l.id));
		Assert.False (Item (103).canShow ());

		// With points of 8 and 7 on two characters, item 104 stays hidden; one point on a third
		// character makes it show.
		data.characterUpgradePoints [1] = 8;
		data.characterUpgradePoints [2] = 7;
		Assert.False (Item (104).canShow ());
		data.characterUpgradePoints [3] = 1;
		Assert.True (Item (104).canShow ());

		Assert.False (Item (99).canShow ());
		data.showLeagueOnBoarding = true;
		Assert.True (Item (99).canShow ());

		// Item 101 shows when newChallengePlayCount equals challengesPlayedThisSeason, and not
		// while waitingForNewLevel is set.
		data.newChallengePlayCount = data.challengesPlayedThisSeason;
		Assert.True (Item (101).canShow ());
		data.waitingForNewLevel = true;
		Assert.False (Item (101).canShow ());

		// Item 100 shows once these video entries are added. showLeagueOnBoarding is turned off so
		// item 99 does not win. Clicking the bubble's button records vid42, writes it to save.json
		// in the folder given by TestHost.Start, and the item hides again.
		Assert.False (Item (100).canShow ());
		gm.PlayfabManager.youtubeContent ["old"] = "";
		gm.PlayfabManager.youtubeContent ["vid42"] = "";
		Assert.True (Item (100).canShow ());
		data.showLeagueOnBoarding = false;
		SportsBobbleHeadManager bh = NewBobbleHead ();
		Assert.True (bh.Setup ());
		Assert.Equal ("check_out_whats_new", Key (bh));
		bh.Bubble.ButtonOut.onClick.Invoke ();
		Assert.Contains ("vid42", data.shownYoutubeVideos);
		Assert.Contains ("vid42", File.ReadAllText (Path.Combine (dir, "save.json")));
		Assert.False (Item (100).canShow ());
	}

	[Fact]
	public void MatchEndDressesForTheSportAndShowsIpadRewardBubble ()
	{
		TestHost.Start ();
		GameManager.Instance.PlayerData.gamePhase = 3;
		// A 1024 by 768 screen is set before the match; the iPad reward bubble asserted below is
		// the one shown for it.
		Screen.width = 1024;
		Screen.height = 768;
		TestHost.Run ("call " + Main + " MainMenu OnClick1P", "tick 2", "click Canvas/MenuHandler/CarSelection/StartButton", "tick 3");
		// Three goals, each followed by 8 s, bring the match to the screen where the bobble head
		// shows the reward bubble.
		for (int goal = 0; goal < 3; goal++)
			TestHost.Run ("trigger enter Arena/Goal1 Ball", "tick 8");
		SportsBobbleHeadManager bh = TestHost.Find ("GameUI/FootballModeUI/BobbleHead(Clone)").GetComponent<SportsBobbleHeadManager> ();
		Assert.Equal (2, bh.GetComponent<Animator> ().GetInteger ("State"));
		SportsBobbleHeadBubble bubble = bh.Bubble;
		Assert.True (bubble.RewardBubbleIpad.activeSelf);
		Assert.False (bubble.RewardBubble.activeSelf || bubble.NormalBubble.activeSelf);
		string[] keys = bubble.RewardBubbleIpad.GetComponentsInChildren<LocalizedLabel> ().Select (l => l.localizationKey).ToArray ();
		Assert.Contains (keys [0], new[] { "good_job", "awesome", "well_played" });
		Assert.Equal ("choose_your_reward", keys [1]);
		Assert.Equal (LocalizationManager.Instance.GetString ("choose_your_reward"), bubble.RewardBubbleIpad.transform.GetChild (1).GetComponent<Text> ().text);

		Transform helmet = bh.transform.Find ("BobbleHeadGraphics/Head/Helmet");
		// The helmet is on only when the arena chosen for the match is ice hockey; SetClothes then
		// switches it on with its hockey position and hands sprite, or off again for football.
		bool hockey = Object.FindObjectOfType<Arena> ().theme == LevelTheme.Icehockey;
		Assert.Equal (hockey, helmet.gameObject.activeSelf);
		bh.SetClothes (LevelTheme.Icehockey);
		Assert.True (helmet.gameObject.activeSelf);
		Assert.Equal (new Vector3 (-0.6f, 1.4f, 0), helmet.localPosition);
		Assert.Equal ("bobblehead_hands_hockey", bh.transform.Find ("BobbleHeadGraphics/Hands").GetComponent<Image> ().sprite.name);
		bh.SetClothes (LevelTheme.Football);
		Assert.False (helmet.gameObject.activeSelf);
		Assert.Equal ("bobblehead_hands", bh.transform.Find ("BobbleHeadGraphics/Hands").GetComponent<Image> ().sprite.name);
	}
}
