// Challenges (mission matches): the daily challenge played from the mission menu to a lost and a won
// end, and the rules they rest on (rival choice, match setup, the settings acting in the match,
// the flawless rule).
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Serializer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	const string Panel = "GameUI/FootballModeUI";

	/// <summary>
	/// IncludeFields makes System.Text.Json fill public fields as well as properties, which it
	/// skips by default; keys missing from the JSON keep the object's defaults.
	/// </summary>
	static DailySportsChallenge Challenge (string json)
	{
		return JsonSerializer.Deserialize<DailySportsChallenge> (json, new JsonSerializerOptions { IncludeFields = true });
	}

	/// <summary>
	/// End-condition fragment that is spliced into the endConditions array of each test's JSON.
	/// </summary>
	const string Win = "{\"type\":\"FootballWinMatches\"}";

	/// <summary>Sets up a player at game phase 3 with this challenge for today, and presses play in the mission menu.</summary>
	static void Play (DailySportsChallenge challenge, int stars = 0)
	{
		// All player fields are set before the mission menu opens: phase 3, the current season,
		// the given league stars, the challenge stamped with the current date, and the challenge
		// marked active.
		PlayerData p = GameManager.Instance.PlayerData;
		p.gamePhase = 3;
		p.season = LeagueManager.Instance.CurrentSeason;
		p.currentLeagueStars = stars;
		p.currentSportsChallenge = challenge;
		p.dailyChallengeDate = DateTime.Now;
		challenge.active = true;
		// The menu gets 0.5 s to come in before Play is clicked; the two ticks let the match scene
		// load and build.
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClickMissions", "tick 0.5",
			"click Canvas/MenuHandler/MissionSelection/PlayButton", "tick", "tick");
	}

	static bool Active (string path)
	{
		return TestHost.Find (path).activeInHierarchy;
	}

	/// <summary>
	/// Events that lack the key are skipped before their value is read, so unrelated events don't
	/// break the lookup.
	/// </summary>
	static bool Logged (string name, string key, string value)
	{
		return Firebase.Analytics.FirebaseAnalytics.Logged.Any (e => e.name == name && e.parameters.ContainsKey (key) && e.parameters [key] == value);
	}

	/// <summary>
	/// Reads Star0 to Star4 of one row under the score panel as five flags, left to right.
	/// </summary>
	static bool[] Slots (string row)
	{
		return Enumerable.Range (0, 5).Select (i => Active (Panel + "/" + row + "/Star" + i)).ToArray ();
	}

	[Fact]
	public void FlawlessChallengeIsLostOnTheFirstRedGoalThenWon ()
	{
		string dir = TestHost.Start ();
		// Requirement 2 plus a FootballFlawlessVictory condition: red's row shows a single gray
		// slot, at index 4, and the one red goal below ends the challenge.
		Play (Challenge ("{\"id\":2,\"titleKey\":\"challenge_flawless_title\",\"tags\":[\"Football\"],\"requirement\":2,\"endConditions\":[" + Win + ",{\"type\":\"FootballFlawlessVictory\"}]}"));
		GameManager g = GameManager.Instance;
		Assert.Equal (Utils.GameMode.FootballMission, g.matchSettings.gameMode);
		Assert.Equal (Utils.LevelTheme.Football, UnityEngine.Object.FindObjectOfType<Arena> ().theme);
		Assert.Equal (new[] { false, false, false, false, true }, Slots ("P2GrayStars"));

		// The first red goal ends the match as lost within 2 s, logs the failed end and shows the
		// failed menu.
		TestHost.Run ("trigger enter Arena/Goal2 Ball", "tick 2");
		Assert.True (g.gameEnded);
		Assert.True (Logged ("Challenge ended", "Passed", "false"));
		Assert.True (Logged ("select_content", "item_id", "MissionLost"));
		Assert.True (Active ("GameUI/MissionFailedMenu"));
		Assert.NotNull (TestHost.Find (Panel).GetComponentInChildren<SportsBobbleHeadManager> ());

		Assert.True (Logged ("select_content", "item_id", "Challenge"));
		// Retry, then two blue goals with Continue between them: in a mission the goal menu waits
		// for Continue after every goal that does not end the match.
		TestHost.Run ("click GameUI/MissionFailedMenu/Retry", "tick",
			"trigger enter Arena/Goal1 Ball", "tick 2", "click GameUI/GoalMenu/Buttons/Continue", "tick",
			"trigger enter Arena/Goal1 Ball", "tick 3");
		// The win counts as the second play and the first win of the season, raises league stars
		// from 0 to 1 (shown as 1/5), sets waitingForNewLevel and is written to save.json.
		Assert.True (g.PlayerData.waitingForNewLevel);
		Assert.Equal (1, g.PlayerData.currentLeagueStars);
		Assert.Equal (2, g.PlayerData.challengesPlayedThisSeason);
		Assert.Equal (1, g.PlayerData.challengesWonThisSeason);
		Assert.True (Active ("GameUI/Drones/LeagueStatus"));
		Assert.Equal ("1/5", TestHost.Find ("GameUI/Drones/LeagueStatus/LeaguePanel/Progress").GetComponent<Text> ().text);
		Assert.Contains ("\"challengesWonThisSeason\": 1", File.ReadAllText (Path.Combine (dir, "save.json")));
		Assert.True (Logged ("Challenge ended", "Passed", "true"));
		Assert.True (Logged ("select_content", "item_id", "MissionWon"));
	}

	[Fact]
	public void WonRivalIsBeatenAndTheNextChallengeWaitsForTheAdSkip ()
	{
		string dir = TestHost.Start ();
		PlayerData p = GameManager.Instance.PlayerData;
		p.redRivals = new[] { new RedRival { carId = 4, titleKey = "red_rival_title", descriptionKey = "red_rival_desc" } };
		// With one rival listed, GetNewChallenge returns that rival's challenge; a requirement of
		// 7 is more goals than the five-slot star row can show.
		DailySportsChallenge rival = SportsMissionManager.Instance.GetNewChallenge ();
		rival.requirement = 7;
		Play (rival);
		// A goal past the star row fills no star and breaks nothing.
		const string Goal = "trigger enter Arena/Goal1 Ball", Continue = "click GameUI/GoalMenu/Buttons/Continue";
		TestHost.Run (Goal, "tick 2");
		// The score jumps to 5, so the next goal, the sixth, lands past the last star slot.
		// Console output is captured around it and must contain no Error.
		GameManager.Instance.footballScore1 = 5;
		TextWriter output = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		TestHost.Run (Continue, "tick", Goal, "tick 2", Continue, "tick");
		Console.SetOut (output);
		Assert.DoesNotContain ("Error", log.ToString ());
		Assert.Equal (6, GameManager.Instance.footballScore1);
		// The seventh goal wins the match; leaving through the league status menu sets the league
		// onboarding flag and saves the rival as defeated.
		TestHost.Run ("trigger enter Arena/Goal1 Ball", "tick 3", "click GameUI/Drones/LeagueStatus/Menu", "tick");
		Assert.True (p.showLeagueOnBoarding);
		Assert.Contains ("\"defeated\": true", File.ReadAllText (Path.Combine (dir, "save.json")));

		const string Screen = "Canvas/MenuHandler/MissionSelection";
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClickMissions", "tick 0.5");
		// Back in the mission menu, the won challenge shows the rival text and no Play button,
		// only the ad skip.
		Assert.Equal ("Beat your red rival to move up the ladder!", TestHost.Find (Screen + "/MissionDescription").GetComponent<Text> ().text);
		Assert.False (Active (Screen + "/PlayButton"));
		// The ad skip clears waitingForNewLevel, logs the rival's title key and swaps the skip
		// button for Play.
		TestHost.Run ("click " + Screen + "/AdSkipButton", "tick", "tick");
		Assert.False (p.waitingForNewLevel);
		Assert.Contains (Firebase.Analytics.FirebaseAnalytics.Logged, e => e.name == "select_content" && e.parameters ["item_id"] == "red_rival_title");
		Assert.True (Active (Screen + "/PlayButton"));
		Assert.False (Active (Screen + "/AdSkipButton"));

		// Within the skip's cooldown a won challenge offers neither.
		p.waitingForNewLevel = true;
		// WillEnterMenu is called directly so the buttons are rebuilt from the flag that was just
		// set again.
		TestHost.Run ("call " + Screen + " MissionMenu WillEnterMenu");
		Assert.False (Active (Screen + "/PlayButton") || Active (Screen + "/AdSkipButton"));
	}

	[Fact]
	public void RivalOfTheLeagueStarsGivesTheChallenge ()
	{
		TestHost.Start ();
		PlayerData p = GameManager.Instance.PlayerData;
		// Of the three rivals, only the second is undefeated at the player's 2 stars. Its
		// challenge gets id 1004 for car 4, its title key, and a CertainCarForEnemy setting naming
		// car 4.
		p.currentLeagueStars = 2;
		p.redRivals = new[] {
			new RedRival { carId = 1, starAmount = 2, defeated = true },
			new RedRival { carId = 4, starAmount = 2, titleKey = "red_rival_title" },
			new RedRival { carId = 7, starAmount = 14 } };
		DailySportsChallenge rival = SportsMissionManager.Instance.GetNewChallenge ();
		Assert.Equal (1004, rival.id);
		Assert.Equal ("red_rival_title", rival.titleKey);
		Assert.Contains (rival.missionSettings, s => s.type == Mission.MissionSettingType.CertainCarForEnemy && s.param == "4");

		// Passing false gives a pool challenge with an id under 1000, and the listed star amounts
		// show the second rival moved from 2 to 1. With no undefeated rival left at 2 stars, the
		// next default call also comes from the pool.
		DailySportsChallenge pool = SportsMissionManager.Instance.GetNewChallenge (false);
		Assert.True (pool.id < 1000);
		Assert.Equal (new[] { 2, 1, 14 }, p.redRivals.Select (r => r.starAmount));
		Assert.True (SportsMissionManager.Instance.GetNewChallenge ().id < 1000);
	}

	[Fact]
	public void SetupTakesTheChallengesSettingsAndOverride ()
	{
		TestHost.Start ();
		GameManager g = GameManager.Instance;
		// P1's car is set to 6 beforehand; setup replaces it with 0.
		g.matchSettings.p1Car = 6;
		g.PlayerData.currentSportsChallenge = Challenge ("{\"tags\":[\"IceHockey\"],\"requirement\":4,\"endConditions\":[" + Win + "],\"missionSettings\":["
			+ "{\"type\":\"CertainCarForEnemy\",\"param\":\"3\"},{\"type\":\"ScaleCars\",\"param\":\"0.7\"},{\"type\":\"ScaleCarForEnemy\",\"param\":\"1.5\"},{\"type\":\"ScaleBalls\",\"param\":\"1.6\"}]}");
		// The settings read the same on a device with a decimal comma.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// The scale params 0.7, 1.5 and 1.6 must still parse to those values, and the previous
		// culture is restored right after setup.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo ("de-DE");
		SportsMissionManager.Instance.SetupMissionParameters ();
		System.Globalization.CultureInfo.CurrentCulture = culture;
		// Expected result: AI on only for P2, enemy car 3 from CertainCarForEnemy, both helmets 5,
		// ScaleCars 0.7 on P1, ScaleCarForEnemy 1.5 on P2, ball scale 1.6, level -3, and a match
		// length of 4 taken from the requirement.
		MatchSettings m = g.matchSettings;
		Assert.Equal (new object[] { false, true, 0, 3, 5, 5, 0.7f, 1.5f, 1.6f, -3, 4 },
			new object[] { m.p1AIOn, m.p2AIOn, m.p1Car, m.p2Car, m.p1Helmet, m.p2Helmet, m.p1Scale, m.p2Scale, m.ballScale, m.level, g.matchLength });

		// A non-zero override wins over requirement 4: the match length, the current mission's
		// requirement and its first end condition's required amount all become 2; the override is
		// set back to 0 afterwards.
		g.overrideMatchLength = 2;
		SportsMissionManager.Instance.SetupMissionParameters ();
		Assert.Equal (2, g.matchLength);
		Assert.Equal (2, g.CurrentSportsMission.requirement);
		Assert.Equal (2, g.CurrentSportsMission.endConditions [0].amountRequired);
		g.overrideMatchLength = 0;
	}

	[Fact]
	public void MatchActsOnXVsYSpecialBallAndImmediateSuddenDeath ()
	{
		TestHost.Start ();
		// XVsY 2-3 fields two blue and three red cars. The starting ball is the sudden-death type,
		// and sudden death is on from the start, with two extra balls thrown within 5.5 s.
		Play (Challenge ("{\"tags\":[\"AmericanFootball\"],\"endConditions\":[" + Win + "],\"missionSettings\":["
			+ "{\"type\":\"XVsY\",\"param\":\"2-3\"},{\"type\":\"SpecialBall\",\"param\":\"1\"},{\"type\":\"SuddenDeathImmediately\"}]}"));
		Assert.Equal (Utils.LevelTheme.AmericanFootball, UnityEngine.Object.FindObjectOfType<Arena> ().theme);
		// Counts the cars that belong to the given player number.
		Func<int, int> cars = player => UnityEngine.Object.FindObjectsOfType<CarBehavior> ().Count (c => c.player == player);
		Assert.Equal (2, cars (1));
		Assert.Equal (3, cars (2));
		Assert.Equal (Football.BallType.SuddenDeath, TestHost.Find ("Ball").GetComponent<Football> ().type);
		Assert.True (UnityEngine.Object.FindObjectOfType<ScoreCounter> ().suddenDeathNow);
		TestHost.Run ("tick 5.5");
		Assert.Equal (2, UnityEngine.Object.FindObjectOfType<ScoreCounter> ().spawnedSuddenDeathBalls.Count);

		// A red goal of a challenge without the flawless condition does not end it; the round is set up again.
		Assert.Equal (new[] { false, false, true, true, true }, Slots ("P2GrayStars"));
		// Without the flawless condition red has three slots, and one red goal only brings up the
		// goal menu; after Continue red again has three cars.
		TestHost.Run ("trigger enter Arena/Goal2 Ball", "tick 2");
		Assert.False (GameManager.Instance.gameEnded);
		Assert.True (Active ("GameUI/GoalMenu"));
		TestHost.Run ("click GameUI/GoalMenu/Buttons/Continue", "tick");
		Assert.Equal (3, cars (2));
	}
}
