// The league: the ladder screen with its walkthrough and rewards popup, the league panel, and the rules
// they rest on (ranks by league stars, the player's place among the rivals).
using System.IO;
using System.Linq;
using System.Text.Json;
using Serializer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeagueTests
{
	/// <summary>
	/// The ladder screen; rank nodes sit under LadderView/Content.
	/// </summary>
	const string Ladder = "Canvas/MenuHandler/SuperstarStadium";
	const string Panel = "Canvas/MenuHandler/MissionSelection/LeaguePanel";

	static JsonElement Data (string name)
	{
		// Reparses the League resource on each call; values are read fresh from the asset.
		return JsonDocument.Parse (Resources.Load<TextAsset> ("League").text).RootElement.GetProperty (name);
	}

	static int[] RankStars ()
	{
		// r[i] is the league star count at which rank i begins, indexed by the Ranks enum value.
		return Data ("rankStars").EnumerateArray ().Select (e => e.GetInt32 ()).ToArray ();
	}

	static PlayerData Save (int stars, bool onboardingShown, params int[] rivalCarIdAndStars)
	{
		// Writes to the live PlayerData, so the running managers see the change at once; nothing
		// is saved here.
		PlayerData data = GameManager.Instance.PlayerData;
		data.currentLeagueStars = stars;
		data.LadderOnboardingShown = onboardingShown;
		// Values come in (carId, stars) pairs; an odd final value is dropped by the integer
		// division, so 5 values make 2 rivals.
		data.redRivals = new RedRival[rivalCarIdAndStars.Length / 2];
		for (int i = 0; i < data.redRivals.Length; i++)
			data.redRivals [i] = new RedRival { carId = rivalCarIdAndStars [2 * i], starAmount = rivalCarIdAndStars [2 * i + 1] };
		return data;
	}

	static string Text (string path)
	{
		return TestHost.Find (path).GetComponent<Text> ().text;
	}

	static Transform Cars (LeagueManager.Ranks rank)
	{
		// The second child of a rank node holds that rank's cars in ladder order.
		return TestHost.Find (Ladder + "/LadderView/Content/" + rank).transform.GetChild (1);
	}

	[Fact]
	public void LadderShowsRivalsWalksThroughAndOpensRewards ()
	{
		string dir = TestHost.Start ();
		int[] r = RankStars ();
		int gold = r [(int)LeagueManager.Ranks.Gold], superstar = r [(int)LeagueManager.Ranks.Superstar];
		// The player has gold + 3; car 2 is a rival with gold + 1 and car 9 a rival at the start
		// of Superstar.
		PlayerData data = Save (gold + 3, false, 2, gold + 1, 9, superstar);
		data.redRivals [0].defeated = true;
		data.showLeagueOnBoarding = true;
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClickSuperstarStadium", "tick 1");
		// Left and opened again before the walkthrough is done.
		TestHost.Run ("call " + Ladder + " LadderMenu TransitionToPreviousScreen", "tick 1", "call Canvas/MenuHandler/Main MainMenu OnClickSuperstarStadium", "tick 1");

		Transform goldCars = Cars (LeagueManager.Ranks.Gold);
		// The rival with fewer stars (gold + 1) comes first, and the player follows at index 1.
		GameObject self = goldCars.GetChild (1).gameObject;
		Assert.Equal ("police_red_built", goldCars.GetChild (0).GetComponent<LadderCar> ().CarImage.sprite.name);
		Assert.True (goldCars.GetChild (0).GetComponentInChildren<LadderBox> ().Defeated.gameObject.activeSelf);
		Assert.Equal ("formula_blue_built", self.GetComponent<LadderCar> ().CarImage.sprite.name);
		// Only car 9 reaches Superstar.
		Assert.Equal (1, Cars (LeagueManager.Ranks.Superstar).childCount);
		Assert.True (TestHost.Find (Ladder + "/LadderView/Content/Superstar/Flag").activeSelf);
		Assert.False (TestHost.Find (Ladder + "/LadderView/Content/Diamond/Flag").activeSelf);
		Assert.False (TestHost.Find (Ladder + "/LadderView/Content/Silver/Title").activeSelf);
		Assert.Equal ("Season " + LeagueManager.Instance.CurrentSeason + " placings", Text (Ladder + "/Title"));
		// Scrolled from the left end until the player's car is about the middle of the view.
		Assert.True (Mathf.Abs (self.transform.position.x) < 200f);

		// Walkthrough: the player, then the first rival, then scrolling is free and the flag saved.
		Assert.True (TestHost.Find ("Canvas/BlackLayer").activeSelf);
		Assert.True (self.transform.Find ("OnBoardingBubble1").gameObject.activeSelf);
		TestHost.Run ("click " + Ladder + "/OnBoardingOKButton", "tick 1");
		Assert.True (goldCars.GetChild (0).Find ("OnBoardingBubble2").gameObject.activeSelf);
		TestHost.Run ("click " + Ladder + "/OnBoardingOKButton", "tick");
		Assert.False (TestHost.Find ("Canvas/BlackLayer").activeSelf);
		Assert.True (TestHost.Find (Ladder + "/LadderView").GetComponent<LadderScrollView> ().horizontal);
		Assert.Contains ("\"LadderOnboardingShown\": true", File.ReadAllText (Path.Combine (dir, "save.json")));
		Assert.Contains ("\"showLeagueOnBoarding\": false", File.ReadAllText (Path.Combine (dir, "save.json")));

		// The countdown is rewritten each second while the ladder is on show.
		Text countdown = TestHost.Find (Ladder + "/SeasonEndsIn").GetComponent<Text> ();
		// Cleared so that the next tick shows whether the label is rewritten.
		countdown.text = "";
		TestHost.Run ("tick 1");
		Assert.StartsWith ("Ends in ", countdown.text);

		TestHost.Run ("click " + Ladder + "/SeasonRewardsButton");
		Assert.True (TestHost.Find ("Canvas/MenuHandler/LeaguePopUp").activeSelf);
		TestHost.Run ("click Canvas/MenuHandler/LeaguePopUp/TrophyButton", "tick 1");
		Assert.False (TestHost.Find (Ladder + "/LeaguePopUp").activeSelf);
		Assert.True (TestHost.Find ("Canvas/MenuHandler/MissionSelection").activeSelf);
		// Leaving the ladder empties its rank rows.
		Assert.Equal (0, goldCars.childCount);
		countdown.text = "";
		TestHost.Run ("tick 2");
		// Once the ladder is off screen, the countdown is no longer rewritten.
		Assert.Equal ("", countdown.text);
		Assert.Equal ("Current: Gold - Next: Platinum", Text (Panel + "/CurrentNext"));
		// Gold is index 2 and Platinum is 3, so progress reads 3 out of the stars between their
		// starts.
		Assert.Equal ("3/" + (r [3] - r [2]), Text (Panel + "/Progress"));
	}

	[Fact]
	public void RanksFollowLeagueStars ()
	{
		TestHost.Start ();
		int[] r = RankStars ();
		LeagueManager league = LeagueManager.Instance;
		// At r[i] the rank is i with 0 stars into it, one star more counts as 1, and one star
		// fewer drops to rank i − 1.
		for (int i = 0; i < r.Length; i++) {
			Assert.Equal (i, league.GetRank (r [i]));
			Assert.Equal (1, league.GetCurrentRankStars (r [i] + 1));
			if (i > 0)
				Assert.Equal (i - 1, league.GetRank (r [i] - 1));
		}
		// The stars needed in Silver are its width, r[2] − r[1]; the top rank needs none.
		Assert.Equal (r [2] - r [1], league.GetRequiredStars (LeagueManager.Ranks.Silver));
		Assert.Equal (0, league.GetRequiredStars (LeagueManager.Ranks.Superstar));

		// -1 (or nothing) is the player's own stars.
		Save (r [5] + 2, true);
		// With r[5] + 2 stars the player is rank 5, two stars in.
		Assert.Equal (5, league.GetRank ());
		Assert.Equal (2, league.GetCurrentRankStars (-1));
		Assert.Equal ("star", league.GetRankNameKey (-1));
		Assert.Equal ("superstar", league.GetNextRankNameKey ());
		// A star is taken from Star on, never below the start of the rank.
		Assert.True (league.RemoveStar ());
		// Two stars come off, and the third removal is refused because the player would fall to
		// r[5].
		Assert.True (league.RemoveStar ());
		Assert.False (league.RemoveStar ());
		Assert.Equal (r [5], GameManager.Instance.PlayerData.currentLeagueStars);
		// Rank 4 is below Star, so no star is taken there.
		Save (r [4] + 3, true);
		Assert.False (league.RemoveStar ());

		Assert.True (league.Active);
		// The days left in the season fall between 0 and the configured season length.
		double left = (league.CurrentSeasonEndDate - GameManager.Instance.GetServerOrDeviceTime ()).TotalDays;
		Assert.InRange (left, 0, Data ("seasonLengthDays").GetInt32 ());
	}

	[Fact]
	public void PlayerGoesBeforeRivalsWithAsManyStars ()
	{
		TestHost.Start ();
		int s = RankStars () [(int)LeagueManager.Ranks.Silver];
		// Rivals with 2, 4, 1 and 3 stars in Silver and one in Bronze; the player has 3.
		Save (s + 3, true, 1, s + 2, 2, s + 4, 3, s + 1, 4, s + 3, 7, 1);
		// In Silver the rivals hold s + 2, s + 4, s + 1 and s + 3; car 7 has 1 star, which puts it
		// in Bronze.
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClickSuperstarStadium", "tick 1");
		string[] order = Cars (LeagueManager.Ranks.Silver).Cast<Transform> ()
			.Select (c => c.GetComponentInChildren<LadderBox> ().BoxType == LadderBox.LadderBoxType.Self ? "me" : c.GetComponent<LadderCar> ().Stars.text)
			.ToArray ();
		// Stars labels count from the start of Silver; rivals with fewer stars than the player
		// come before it, and the player comes before the rival with the same 3.
		Assert.Equal (new[] { "2", "1", "me", "4", "3" }, order);
		Assert.Equal (1, Cars (LeagueManager.Ranks.Bronze).childCount);
		// The onboarding flag was saved as shown, so no walkthrough dims the screen.
		Assert.False (TestHost.Find ("Canvas/BlackLayer").activeSelf);
	}

	[Fact]
	public void LeaguePanelShowsTheRank ()
	{
		TestHost.Start ();
		int[] r = RankStars ();
		// A fresh save is in Bronze.
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClickMissions", "tick 1");
		Assert.Equal ("Current: Bronze - Next: Silver", Text (Panel + "/CurrentNext"));
		Assert.True (TestHost.Find (Panel + "/BronzeChestText").activeSelf);
		Assert.Equal ("Season " + LeagueManager.Instance.CurrentSeason, Text (Panel + "/SeasonName"));

		// r[6] + 7 puts the player 7 stars into Superstar, the top rank.
		Save (r [6] + 7, true);
		GameObject panel = TestHost.Find (Panel);
		// Turning the panel off and on makes it read the changed save again.
		panel.SetActive (false);
		panel.SetActive (true);
		// At the top rank no next rank is shown, and progress is just the star count.
		Assert.Equal ("Current: Superstar", Text (Panel + "/CurrentNext"));
		Assert.Equal ("7", Text (Panel + "/Progress"));
		Assert.Equal ("TrophySuperStar", panel.GetComponent<LeagueMenu> ().Trophy.sprite.name);
		Assert.Equal ("chest_superstar", panel.GetComponent<LeagueMenu> ().Chest.sprite.name);
		Assert.False (TestHost.Find (Panel + "/BronzeChestText").activeSelf);
	}
}
