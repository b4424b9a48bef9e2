/*
 * Checks visual and physics effects in matches and menus. Match starts a fresh host with a given
 * screen width, opens a match from the main menu and overrides the level before the ticks that
 * build the scene, so the camera and props follow that level. Prop instantiates a copy straight
 * from a level's static prefab, so a prop can be tested without starting a match. The tests then
 * poke objects with trigger, tick and pref commands and read back materials, sprites, transforms
 * and BgScreen's replay state. The UUnit test captures Console.Out to read the debug build's
 * runner output and restores it before asserting.
 */
using System;
using System.IO;
using System.Linq;
using PlayFab.UUnit;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	/// <summary>
	/// The alpha of this crowd row's sprite shows the crowd's state: 0.3 before a goal and 1 after
	/// it.
	/// </summary>
	const string Row = "ArenaBackground/Crowd/CrowdRow0";

	static T Get<T> (string path) where T : Component => TestHost.Find (path).GetComponent<T> ();

	static Transform T (string path) => TestHost.Find (path).transform;

	/// <summary>
	/// The shared material's name is what the ice and puck effects swap.
	/// </summary>
	static string Material (string path) => Get<Collider2D> (path).sharedMaterial.name;

	// A new save goes straight to a match.
	static void Match (int level, int width = 1280)
	{
		TestHost.Start ();
		// The width is set before the match starts, so the camera size can be worked out from it.
		Screen.width = width;
		TestHost.Run ("call Canvas/MenuHandler/Main MainMenu OnClick1P");
		// The level is overridden after the 1P call but before the ticks that load the match
		// scene.
		GameManager.Instance.matchSettings.level = level;
		TestHost.Run ("tick", "tick");
	}

	static GameObject Prop (int level, string path)
	{
		Arena arena = StaticDataObjects.Levels.First (l => l.id == level);
		// Copies the prefab, so the prop's scripts run on the copy and leave the static level
		// untouched.
		return UnityEngine.Object.Instantiate (arena.transform.Find ("Props/" + path).gameObject);
	}

	[Fact]
	public void IceArenaCrowdAndGoalTextReactToTheMatch ()
	{
		Match (51);
		// At 1280×720 the size is 227 / 1.778 ≈ 127.69, checked to two decimal places.
		Assert.Equal (227f / (1280f / 720f), Get<Camera> ("Main Camera").orthographicSize, 2);
		TestHost.Run ("trigger stay Arena/Props/Ice Ball");
		// While the ball stays on ice it takes the IcePuck material, and on leaving the ice it
		// changes to SnowPuck.
		Assert.Equal ("IcePuck", Material ("Ball"));
		TestHost.Run ("trigger exit Arena/Props/Ice Ball");
		Assert.Equal ("SnowPuck", Material ("Ball"));
		Transform bg = T ("ArenaBackground");
		T ("Main Camera").position = new Vector3 (30f, 10f, -10f);
		TestHost.Run ("tick");
		// The background follows the camera at half speed on x and y and stays at z 0: (30, 10)
		// gives (15, 5).
		Assert.Equal (new Vector3 (15f, 5f, 0f), bg.position);
		Assert.Equal (0.3f, Get<SpriteRenderer> (Row).color.a);

		// With the goal menu on, no round starts by itself.
		TestHost.Run ("pref ContinousMatchesEnabled -1", "trigger enter Arena/Goal1 Ball", "tick 1");
		// One second after the goal, the score text is back at scale 1 and the crowd row is fully
		// opaque.
		Transform text = T ("GameUI/FootballModeUI/ScoreText");
		Assert.Equal (1f, text.localScale.x, 3);
		Assert.Equal (1f, Get<SpriteRenderer> (Row).color.a);
		// Counts only flash clones under the background that are currently active.
		Func<bool> flashing = () => bg.Cast<Transform> ().Any (t => t.name == "CameraFlash(Clone)" && t.gameObject.activeSelf);
		// That is 3.9 s after the goal, when a flash is showing; at 4.1 s none is.
		TestHost.Run ("tick 2.9");
		Assert.True (flashing ());
		TestHost.Run ("tick 0.2");
		Assert.False (flashing ());
		// The text is turned on first so that the reload can be seen hiding it.
		text.gameObject.SetActive (true);
		TestHost.Run ("call SceneManager FootballScene ReloadGameAfterGoal");
		Assert.Equal (0.3f, Get<SpriteRenderer> (Row).color.a);
		Assert.False (text.gameObject.activeSelf);
	}

	[Fact]
	public void CameraCapsAtLevelHeightAndBgScreenFollowsTheBallAndReplaysAGoalFromTheOldest ()
	{
		// At 960×720 the aspect formula would give 227 / (960 / 720) = 170.25, which is above the
		// level's cap of 307 / 2 = 153.5, so the cap applies.
		Match (116, 960);
		Assert.Equal (307f / 2, Get<Camera> ("Main Camera").orthographicSize);
		BgScreen screen = Get<BgScreen> ("ArenaBackground/ScreenCamera");
		Camera cam = screen.GetComponent<Camera> ();
		// Ending a playback empties the recording.
		screen.StartPlayback ();
		// Both calls come before any tick, so the recording that follows starts empty.
		screen.ViewWholeScene ();
		TestHost.Run ("tick 3.5");
		Assert.Equal (3f, screen.GetRecordingDuration ());
		TestHost.Run ("tick 6.5");
		// After ten seconds in total a recording can be shown, and the screen camera zooms to 60
		// and centres on the ball.
		Assert.True (screen.CanShowRecording ());
		Assert.Equal (60f, cam.orthographicSize);
		Assert.Equal ((Vector2)T ("Ball").position, (Vector2)cam.transform.position);

		// A goal plays the recording back: 301 frames recorded, cell 0 was written over, cell 1 holds the oldest.
		// The next round starts meanwhile; the screen follows the ball again only after the replay's last frame.
		TestHost.Run ("tick", "tick", "trigger enter Arena/Goal1 Ball", "tick");
		Assert.False (screen.CanShowRecording ());
		TestHost.Run ("tick");
		Assert.Equal (new Vector2 (826 - 118, -2500 + 25), (Vector2)cam.transform.position);
		// At 9.9 s the replay is still running while the ball is already back in play.
		TestHost.Run ("tick 9.9");
		Assert.True (T ("Ball").gameObject.activeSelf);
		Assert.False (screen.CanShowRecording ());
		// At 10 s the replay ends and the camera again follows the ball at size 60.
		TestHost.Run ("tick 0.1");
		Assert.Equal (60f, cam.orthographicSize);
		Assert.Equal ((Vector2)T ("Ball").position, (Vector2)cam.transform.position);
	}

	[Fact]
	public void ArenaPropsAct ()
	{
		Match (51);
		// A known original material is set so the exit below has something to restore.
		Get<TyreBehaviour> ("Car1/TyreBack").originalTyreMaterial = new PhysicsMaterial2D { name = "Rubber" };
		TestHost.Run ("trigger stay Arena/Props/Ice Car1/TyreBack");
		Assert.Equal ("IceRubber", Material ("Car1/TyreBack"));
		TestHost.Run ("trigger exit Arena/Props/Ice Car1/TyreBack");
		Assert.Equal ("Rubber", Material ("Car1/TyreBack"));

		// The lower face's frame shows, whichever face touches the ball; the puck is drawn above it.
		SpriteRenderer puck = Get<SpriteRenderer> ("Arena/Props/Puck");
		Sprite[] frames = puck.GetComponent<SimpleFrameAnimation> ().frames;
		// Order 3 lets the puck's sorting be checked as one above the ball.
		Get<SpriteRenderer> ("Ball").sortingOrder = 3;
		TestHost.Run ("trigger stay Arena/Props/Puck/Top Ball");
		Assert.Equal (frames [2], puck.sprite);
		TestHost.Run ("trigger stay Arena/Props/Puck/Bottom Ball");
		Assert.Equal (4, puck.sortingOrder);
		// A half turn swaps which face is lower, so Top now selects the first frame.
		puck.transform.Rotate (0f, 0f, 180f);
		TestHost.Run ("trigger stay Arena/Props/Puck/Top Ball");
		Assert.Equal (frames [0], puck.sprite);
		Rigidbody2D body = puck.GetComponent<Rigidbody2D> ();
		// At (300, 100) the frame holds for half a second; at (400, 0) it changes within 0.1 s.
		body.velocity = new Vector2 (300f, 100f);
		TestHost.Run ("tick 0.5");
		Assert.Equal (frames [0], puck.sprite);
		body.velocity = new Vector2 (400f, 0f);
		TestHost.Run ("tick 0.1");
		Assert.NotEqual (frames [0], puck.sprite);

		// City park's fire goes out when the sudden death water has risen.
		Match (113);
		SpriteRenderer fire = Get<SpriteRenderer> ("Arena/Props/Fire");
		TestHost.Run ("trigger enter Arena/Props/Fire Ball");
		Assert.Equal ("fire", fire.sprite.name);
		// The water enters the fire's trigger after 11 seconds of the match.
		TestHost.Run ("tick 11", "trigger enter Arena/Props/Fire Arena/SuddenDeathWater");
		Assert.Equal ("fire_out", fire.sprite.name);
		Assert.False (fire.GetComponentInChildren<ParticleSystem> ().enableEmission);

		// The spin is already set when read, right after Instantiate and without a tick.
		Assert.Equal (90f, Prop (130, "Windmill").GetComponent<Rigidbody2D> ().angularVelocity);

		// The fixed seed makes the planets' random rotations the same on every run.
		UnityEngine.Random.InitState (1);
		var planets = Enumerable.Range (0, 9).Select (i => Prop (88, "Planet").transform).ToList ();
		TestHost.Run ("tick", "tick");
		// Every planet's angle rounds to 10 or 350, that is, 10 degrees either way.
		Assert.Equal (new[] { 10.0, 350 }, planets.Select (p => Math.Round (p.eulerAngles.z)).Distinct ().Order ());
	}

	[Fact]
	public void MenuEffectsSlideZoomPulseShakeAndFill ()
	{
		TestHost.Start ();
		const string M = "Canvas/MenuHandler/Main";
		GameObject main = TestHost.Find (M);
		RectTransform bottom = Get<RectTransform> (M + "/AnimatedFromBottom");
		// Turning the menu off and on again starts the entrance effects from the position set
		// here.
		main.SetActive (false);
		bottom.anchoredPosition = new Vector2 (10f, 20f);
		main.SetActive (true);
		// On activation the bottom group drops 600 below its rest position and the logo starts at
		// scale 0.2.
		Assert.Equal (new Vector2 (10f, -580f), bottom.anchoredPosition);
		Assert.Equal (new Vector3 (0.2f, 0.2f, 0f), T (M + "/Logo").localScale);
		TestHost.Run ("tick");
		// One tick moves the group 50 back up.
		Assert.Equal (new Vector2 (10f, -530f), bottom.anchoredPosition);
		main.SetActive (false);
		// Deactivating the menu puts the group straight back at rest.
		Assert.Equal (new Vector2 (10f, 20f), bottom.anchoredPosition);
		main.SetActive (true);
		TestHost.Run ("tick 0.3");
		Assert.Equal (new Vector2 (10f, 20f), bottom.anchoredPosition);
		Assert.Equal (Vector3.one, T (M + "/Logo").localScale);

		// The pulse turns past its bounds; the shake swings 3 each way about its start.
		Transform shake = T (M + "/MissionsButton"), play = T (M + "/PlayButton");
		shake.gameObject.SetActive (true);
		TestHost.Run ("call " + M + "/PlayButton PulseButton Pulse");
		// Each sample is taken before its tick, so index 0 is the scale right after Pulse; it then
		// steps by 0.25 per tick.
		float[] scales = new float[12], xs = new float[12];
		for (int i = 0; i < xs.Length; i++) {
			scales [i] = play.localScale.x;
			xs [i] = shake.position.x;
			TestHost.Run ("tick");
		}
		Assert.Equal (new[] { 1.25f, 1.5f, 1.75f, 1.5f, 1.25f, 1f, 0.75f, 1f }, scales.Take (8));
		Assert.Equal (new[] { xs [0] - 3f, xs [0] + 3f }, new[] { xs.Min (), xs.Max () });
		// Pulsing again keeps one pulse at the same step.
		TestHost.Run ("call " + M + "/PlayButton PulseButton Pulse");
		// A second Pulse does not stack with the first, so one tick still changes the scale by
		// exactly 0.25.
		float scale = play.localScale.x;
		TestHost.Run ("tick");
		Assert.Equal (0.25f, Mathf.Abs (play.localScale.x - scale));

		TestHost.Find ("Canvas/BlackLayer").SetActive (true);
		Assert.Equal (new Vector2 (1280f, 720f), Get<RectTransform> ("Canvas/BlackLayer").sizeDelta);
	}

	/// <summary>
	/// The runner calls these Test methods; Ran counts how many have run so far.
	/// </summary>
	public class EffectsUUnitCase : UUnitTestCase
	{
		public static int Ran;

		public void TestPasses () => Ran++;

		/// <summary>
		/// Ran is incremented while the message is built, so the failing case is counted too.
		/// </summary>
		public void TestFails () => throw new Exception ("boom" + Ran++);
	}

	[Fact]
	public void DebugBuildRunsUUnitCasesOnePerFrameThenRemovesTheRunner ()
	{
		TextWriter console = Console.Out, log = new StringWriter ();
		// Captures the runner's output; it is restored before any assert, so a failing check
		// cannot leave the console redirected.
		Console.SetOut (log);
		EffectsUUnitCase.Ran = 0;
		// true starts a debug build, which runs the UUnit runner.
		TestHost.Start (true);
		TestHost.Run ("tick");
		int first = EffectsUUnitCase.Ran;
		TestHost.Run ("tick");
		Console.SetOut (console);
		// One case runs per tick: one after the first tick and two after the second.
		Assert.Equal (new[] { 1, 2 }, new[] { first, EffectsUUnitCase.Ran });
		Assert.Contains ("EffectsUUnitCase.TestFails: boom", log.ToString ());
		// Once all cases have run, the runner object is removed.
		Assert.Empty (UnityEngine.Object.FindObjectsOfType<UnityIncrementalTestRunner> ());
	}
}
