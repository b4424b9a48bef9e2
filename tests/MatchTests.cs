/*
 * Drives whole single-player matches through TestHost's scripted commands (pref, call, click,
 * trigger, tick) and checks scores, star rows, UI panels, spawned cars and balls, player
 * statistics and the analytics log. Each test starts the host afresh, then either presses the main
 * menu's one-player button or loads the Game scene directly. Goals are made by firing a trigger
 * enter between an arena goal and the ball, and time passes only through tick commands. Entering
 * Goal2 scores for red (footballScore2) and Goal1 for blue, so each test body reads as a
 * goal-by-goal timeline.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
	/// <summary>
	/// Root of the football score panel; the star rows, spinners, score text and win text are
	/// looked up beneath it.
	/// </summary>
	const string Panel = "GameUI/FootballModeUI";

	/// <summary>
	/// Prefs are applied after the host starts but before the menu button is pressed, so the match
	/// is built with them; the two ticks let the scene load and set up.
	/// </summary>
	static void StartMatch (params string[] prefs)
	{
		TestHost.Start ();
		TestHost.Run (prefs);
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClick1P", "tick", "tick");
	}

	/// <summary>
	/// Uses activeInHierarchy, so an object counts as hidden when any of its parents is inactive.
	/// </summary>
	static bool Active (string path)
	{
		return TestHost.Find (path).activeInHierarchy;
	}

	static string Text (string path)
	{
		return TestHost.Find (path).GetComponent<Text> ().text;
	}

	[Fact]
	public void MatchIsPlayedGoalByGoalToItsEnd ()
	{
		StartMatch ();
		// One red goal gives player 2 a score of 1, and P2's stars fill from slot 4 downward, so
		// the first lit star is Star4.
		TestHost.Run ("trigger enter Arena/Goal2 Ball", "tick");
		Assert.Equal (1, GameManager.Instance.footballScore2);
		Assert.True (Active (Panel + "/P2Stars/Star4"));
		Assert.Equal ("Red scores!", Text (Panel + "/ScoreText"));
		Assert.True (Active (Panel + "/RedSpinner"));
		// Time runs at half speed right after a goal.
		Assert.Equal (0.5f, Time.timeScale);
		// At 0.7 s the ball has been removed; by 5.7 s the round is reset with the ball back and
		// the goal menu and score text hidden, so no button press is needed here.
		TestHost.Run ("tick 0.7");
		Assert.False (Active ("Ball"));
		TestHost.Run ("tick 5");
		Assert.True (Active ("Ball"));
		Assert.False (Active ("GameUI/GoalMenu"));
		Assert.False (Active (Panel + "/ScoreText"));

		// Three blue goals, each followed by a 6 s reset, end the match at 3-1, so the default
		// length ends a match on the third goal.
		for (int goal = 1; goal <= 3; goal++)
			TestHost.Run ("trigger enter Arena/Goal1 Ball", "tick 6");
		Assert.True (GameManager.Instance.gameEnded);
		Assert.Equal ("Blue wins!", Text (Panel + "/WinText"));
		Assert.True (Active ("GameUI/Drones/RewardNormal"));
		Assert.True (Active ("GameUI/Drones/RewardBig"));
		Assert.NotNull (TestHost.Find (Panel).GetComponentInChildren<SportsBobbleHeadManager> ());
		Assert.Equal (1, GameManager.Instance.PlayerData.statistics.footballMatchesWon);
		Assert.Contains (Firebase.Analytics.FirebaseAnalytics.Logged, e => e.name == "1p Soccer Completed" && e.parameters ["winner"] == "p1");
		Assert.Contains (Firebase.Analytics.FirebaseAnalytics.Logged, e => e.name == "RoundTime");

		// The reward drones take no press once one has been pressed.
		TestHost.Run ("click GameUI/Drones/RewardNormal/Collect", "click GameUI/Drones/RewardBig/Watch", "tick 0.1", "click GameUI/Drones/RewardNormal/Collect", "tick 1");
		// Coins equal exactly one normal reward: the later Watch press and the second Collect
		// press add nothing.
		Assert.Equal (Utils.GlobalConstants.NormalRewardAmount, GameManager.Instance.PlayerData.coins);
		Assert.Contains (Firebase.Analytics.FirebaseAnalytics.Logged, e => e.name == "select_content" && e.parameters ["item_id"] == "MatchReward");
		// Retry starts a new match from 0-0, with the win text gone and the ball in play.
		TestHost.Run ("click GameUI/Drones/Casino/Retry", "tick 1");
		Assert.Equal (0, GameManager.Instance.footballScore1);
		Assert.False (Active (Panel + "/WinText"));
		Assert.True (Active ("Ball"));
	}

	[Fact]
	public void RandomCarsAndArenasAreListedOnesAndTwoVsTwoLastsOneMatch ()
	{
		// Skips the menu and loads the Game scene directly after zeroing the car and arena
		// choices. The thirty loads sample the random picks, and each one must put the active P1
		// car in Car1 and use only cars and an arena whose unlock source is not None.
		TestHost.Start ();
		MatchSettings settings = GameManager.Instance.matchSettings;
		for (int i = 0; i < 30; i++) {
			settings.p1Car = settings.p2Car = settings.level = 0;
			SceneManager.LoadScene ("Game");
			TestHost.Run ("tick");
			Assert.Equal (GameManager.Instance.ActiveP1Car, TestHost.Find ("Car1").GetComponent<CarBehavior> ().id);
			Assert.DoesNotContain (Object.FindObjectsOfType<CarBehavior> (), car => car.unlockedBy == Utils.UnlockedBy.None);
			Assert.NotEqual (Utils.UnlockedBy.None, TestHost.Find ("Arena").GetComponent<Arena> ().unlockedBy);
		}

		// Counts every car in the scene at call time, both teams together.
		System.Func<int> cars = () => Object.FindObjectsOfType<CarBehavior> ().Length;
		// Each 2v2 answer is followed by a goal and a 6 s reset before counting: accepting gives
		// four cars, declining goes back to two and logs a Dismissed select_content event.
		TestHost.Run ("call GameUI GameUI AcceptTwoVsTwo", "tick", "trigger enter Arena/Goal1 Ball", "tick 6");
		Assert.Equal (4, cars ());
		TestHost.Run ("call GameUI GameUI DeclineTwoVsTwo", "tick", "trigger enter Arena/Goal1 Ball", "tick 6");
		Assert.Equal (2, cars ());
		Assert.Contains (Firebase.Analytics.FirebaseAnalytics.Logged, e => e.name == "select_content" && e.parameters ["item_id"] == "Dismissed");
		// Accepting and then leaving for the menu does not carry over: a freshly loaded match is
		// back to two cars after its first goal.
		TestHost.Run ("call GameUI GameUI AcceptTwoVsTwo", "tick", "call SceneManager FootballScene BackToMenu", "tick");
		SceneManager.LoadScene ("Game");
		TestHost.Run ("tick", "trigger enter Arena/Goal1 Ball", "tick 6");
		Assert.Equal (2, cars ());
	}

	[Fact]
	public void EndDronesOfferTheReplayWhenEveryplayIsEnabled ()
	{
		// With this pref and game phase 3, the end drones offer Replay rather than IAP once the
		// normal reward is collected.
		StartMatch ("pref EveryplayEnabled 1");
		GameManager.Instance.PlayerData.gamePhase = 3;
		for (int goal = 0; goal < 3; goal++)
			TestHost.Run ("trigger enter Arena/Goal1 Ball", "tick 6");
		TestHost.Run ("click GameUI/Drones/RewardNormal/Collect", "tick 1");
		Assert.True (Active ("GameUI/Drones/Replay"));
		Assert.False (Active ("GameUI/Drones/IAP"));
	}

	[Fact]
	public void StarSlotsFollowMatchLengthAndItsLastGoalEndsTheMatch ()
	{
		TestHost.Start ();
		// Match length is set before the menu button builds the match. With a length of 2, P1's
		// gray stars take slots 0-1 and P2's take slots 3-4, each row counting in from its own
		// side.
		GameManager.Instance.matchLength = 2;
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClick1P", "tick", "tick");
		bool[] p1 = Enumerable.Range (0, 5).Select (i => Active (Panel + "/P1GrayStars/Star" + i)).ToArray ();
		bool[] p2 = Enumerable.Range (0, 5).Select (i => Active (Panel + "/P2GrayStars/Star" + i)).ToArray ();
		Assert.Equal (new[] { true, true, false, false, false }, p1);
		Assert.Equal (new[] { false, false, false, true, true }, p2);

		// The first red goal leaves the match running; the second, at 2-0, ends it at once with a
		// red win.
		TestHost.Run ("trigger enter Arena/Goal2 Ball", "tick 6");
		Assert.False (GameManager.Instance.gameEnded);
		TestHost.Run ("trigger enter Arena/Goal2 Ball", "tick");
		Assert.True (GameManager.Instance.gameEnded);
		Assert.Equal ("Red wins!", Text (Panel + "/WinText"));
	}

	[Fact]
	public void GoalMenuWaitsForContinueWhenContinuousMatchesAreOff ()
	{
		// A value of -1 turns continuous matches off, so after a goal the game waits on the goal
		// menu.
		StartMatch ("pref ContinousMatchesEnabled -1", "pref EveryplayEnabled 1", "pref QualityLevel 0");
		// At 0.3 s after the goal the controls are already hidden but the goal menu is not yet up,
		// and the blue spinner stays off with these prefs.
		TestHost.Run ("trigger enter Arena/Goal1 Ball", "tick 0.3");
		Assert.False (Active ("GameUI/Controls1P"));
		Assert.False (Active ("GameUI/GoalMenu"));
		Assert.False (Active (Panel + "/BlueSpinner"));
		TestHost.Run ("tick 0.3");
		Assert.True (Active ("GameUI/GoalMenu/Buttons/WatchReplay"));
		// Even 8 s later the ball stays out, because nothing resumes until Continue is pressed.
		TestHost.Run ("tick 8");
		Assert.False (Active ("Ball"));

		TestHost.Run ("click GameUI/GoalMenu/Buttons/Continue", "tick");
		Assert.False (Active ("GameUI/GoalMenu"));
		Assert.True (Active ("Ball"));
		Assert.True (Active ("GameUI/Controls1P"));
		// Blue's first goal lights P1Stars Star0, since P1's row fills from the left.
		Assert.True (Active (Panel + "/P1Stars/Star0"));
	}

	[Fact]
	public void OutOfBoundsCarRespawnsAtFirstFreeProbeAndBallAtStart ()
	{
		StartMatch ();
		// Two blockers on the Cars layer sit on the P1 spawn and 45 units above it, so the car can
		// land on neither; the test expects it 30 units right of spawn and 21 units up.
		Vector3 spawn = TestHost.Find ("Arena").GetComponent<Arena> ().SpawnPositionP1;
		foreach (Vector3 at in new[] { spawn, spawn + new Vector3 (0f, 45f, 0f) }) {
			GameObject blocker = new GameObject ("Blocker");
			blocker.layer = LayerMask.NameToLayer ("Cars");
			blocker.AddComponent<BoxCollider2D> ();
			blocker.transform.position = at;
		}
		Vector3 ballStart = TestHost.Find ("Ball").transform.position;
		// Both objects are moved far below the arena before the bounds exit fires, so the
		// positions asserted afterwards can only come from a respawn.
		TestHost.Find ("Car1").transform.position = new Vector3 (0f, -5000f, 0f);
		TestHost.Find ("Ball").transform.position = new Vector3 (0f, -5000f, 0f);

		// The car's exit is fired from its TyreBack child collider.
		TestHost.Run ("trigger exit Arena/Bounds Car1/TyreBack", "trigger exit Arena/Bounds Ball", "tick");
		Assert.Equal (spawn + new Vector3 (30f, 21f, 0f), TestHost.Find ("Car1").transform.position);
		Assert.Equal (ballStart, TestHost.Find ("Ball").transform.position);
	}

	[Fact]
	public void SuddenDeathBallsComeFromTwelveSecondsUpToTenAndGoWithAGoal ()
	{
		// With special balls off, every sudden-death ball is expected to be Classic.
		StartMatch ("pref SpecialBallsEnabled -1");
		ScoreCounter counter = TestHost.Find ("SceneManager").GetComponent<ScoreCounter> ();
		// No sudden-death ball appears within 16.9 s of ticks; the first one appears before 17.1
		// s.
		TestHost.Run ("tick 16.9");
		Assert.Empty (counter.spawnedSuddenDeathBalls);
		TestHost.Run ("tick 0.2");
		// The launcher throws the queued balls in one a second.
		Assert.Single (counter.spawnedSuddenDeathBalls, b => b.activeSelf);
		Assert.Equal (Football.BallType.Classic, counter.spawnedSuddenDeathBalls [0].GetComponent<Football> ().type);
		TestHost.Run ("tick 1");
		Assert.Equal (2, counter.spawnedSuddenDeathBalls.Count (b => b.activeSelf));
		// Twenty more seconds never push the count past 10.
		TestHost.Run ("tick 20");
		Assert.Equal (10, counter.spawnedSuddenDeathBalls.Count (b => b != null));

		// One goal followed by 3 s destroys every spawned ball, leaving only null entries in the
		// list.
		TestHost.Run ("trigger enter Arena/Goal1 Ball", "tick 3");
		Assert.DoesNotContain (counter.spawnedSuddenDeathBalls, b => b != null);
	}
}
