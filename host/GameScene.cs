// Builds the "Game" scene as the editor holds it: the camera, the arena background with its crowd and
// big screen, the scene manager object with the match script, the match UI (score panel with its star
// rows, goal menu, control panels, pause menu, drones) and the ball prefabs the match loads.
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Stars per row: StarRow builds this many and spaces them 60 units apart, so Star0 sits at x 0
	/// and Star4 at x 240.
	/// </summary>
	public const int Stars = 5;

	public static void Build ()
	{
		// The project's physics layers, in the order of its tag manager.
		foreach (string layer in new[] { "Cars", "Helmets", "FloatingVehicle", "Football", "Level" })
			LayerMask.NameToLayer (layer);
		// Both ball prefabs are registered as resources before any scene object exists, so
		// anything that loads a ball by its path finds it.
		Ball ("Classic");
		Ball ("SuddenDeath");

		Camera camera = Ui.Add<Camera> (null, "Main Camera");
		camera.orthographicSize = 5f;
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<CameraResizer> ();
		Background ();
		Effects.Arenas ();

		// The UI root starts inactive and is switched on only at the end, after every GameUI field
		// is set. Unity runs Awake and OnEnable of an inactive object's components only when it
		// turns active, so they find the wiring already done.
		GameObject ui = Ui.Obj (null, "GameUI", false);
		ui.AddComponent<Canvas> ();
		Ui.Add<FpsCounter> (ui.transform, "FpsCounter");
		GameUI gameUI = ui.AddComponent<GameUI> ();
		gameUI.panelFootballModeUI = ScorePanel (ui.transform);
		gameUI.GoalMenu = GoalMenu (ui.transform);
		gameUI.panel1PControls = Controls (ui.transform, "Controls1P");
		gameUI.panel2PControls = Controls (ui.transform, "Controls2P");
		gameUI.missionFailedMenu = Ui.Obj (ui.transform, "MissionFailedMenu", false);
		// Button actions call Scene() when clicked, not now. The FootballScene they reach is added
		// only at the end of Build, after the UI exists.
		Ui.Btn (gameUI.missionFailedMenu.transform, "Retry", () => Scene ().Retry (), "Retry");
		Ui.Btn (gameUI.missionFailedMenu.transform, "Menu", () => Scene ().BackToMenu (), "Menu");
		gameUI.pauseMenu = Ui.Obj (ui.transform, "PauseMenu", false);
		Ui.Btn (gameUI.pauseMenu.transform, "Resume", () => Scene ().Unpause (), "Resume");
		Ui.Btn (gameUI.pauseMenu.transform, "Retry", () => Scene ().Retry (), "Retry");
		Ui.Btn (gameUI.pauseMenu.transform, "Menu", () => Scene ().BackToMenu (), "Menu");
		// Needs the score panel built above for its FootballModeUI. It also needs the GameUI
		// already on ui, which Drones fetches from its parent for the 2 vs 2 buttons.
		Drones (ui.transform, gameUI.panelFootballModeUI.GetComponent<FootballModeUI> ());
		ui.SetActive (true);

		// The scene manager is built last and inactive, so the components on it start only once
		// the camera, background and UI already stand.
		GameObject sceneManager = Ui.Obj (null, Loader.SCENE_MANAGER_NAME, false);
		sceneManager.AddComponent<ScoreCounter> ();
		sceneManager.AddComponent<FootballScene> ();
		sceneManager.SetActive (true);
	}

	static FootballScene Scene ()
	{
		return Object.FindObjectOfType<FootballScene> ();
	}

	static void Ball (string type)
	{
		// A prefab stays out of the scene and gets no messages, and live copies come from
		// Instantiate. For "Classic" the sprite path is "Sprites/ball_Classic" and the resource
		// path is "Balls/Classic".
		GameObject ball = EngineLoop.NewPrefab ("Ball" + type);
		ball.layer = LayerMask.NameToLayer ("Football");
		ball.tag = "Football";
		ball.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/ball_" + type);
		ball.AddComponent<Rigidbody2D> ();
		ball.AddComponent<CircleCollider2D> ();
		ball.AddComponent<Football> ();
		ball.AddComponent<BallExplosion> ();
		EngineLoop.RegisterResource ("Balls/" + type, ball);
	}

	/// <summary>The crowd behind the arena with its camera flashes, and the big screen showing the match.</summary>
	static void Background ()
	{
		GameObject bgObj = Ui.Obj (null, "ArenaBackground", false);
		ArenaBackground bg = bgObj.AddComponent<ArenaBackground> ();
		// The flash is a prefab, so ArenaBackground receives an asset to copy rather than an
		// object already in the scene.
		bg.cameraFlash = EngineLoop.NewPrefab ("CameraFlash");
		bg.cameraFlash.AddComponent<SpriteRenderer> ();
		bg.cameraFlash.AddComponent<Animator> ();
		bg.crowd = Ui.Obj (bgObj.transform, "Crowd");
		for (int i = 0; i < 3; i++)
			Ui.Add<SpriteRenderer> (bg.crowd.transform, "CrowdRow" + i);
		bg.crowdOpacity = bg.crowd.AddComponent<ChildOpacity> ();
		bg.parallaxChild = Ui.Obj (bgObj.transform, "Parallax");
		bg.skyBoxChild = Ui.Obj (bgObj.transform, "SkyBox");
		bg.screenPlaceHolder = Ui.Obj (bgObj.transform, "Screen");

		// The screen camera is created inactive and switched on at the end of this method, once
		// every BgScreen field below is set.
		BgScreen screen = Ui.Add<Camera> (bgObj.transform, "ScreenCamera", false).gameObject.AddComponent<BgScreen> ();
		screen.screenCamera = screen.GetComponent<Camera> ();
		screen.recordCamera = Ui.Add<Camera> (screen.transform, "RecordCamera");
		screen.bgScreenQuad = Ui.Obj (bg.screenPlaceHolder.transform, "Quad").transform;
		screen.closeUpCameraSize = 60f;
		screen.farAwayCameraSize = 200f;
		screen.replayCameraSize = 200f;
		// Two 118 x 50 buffers with no depth buffer (depth 0). The record texture is 15 of their
		// widths by 20 of their heights, 1770 x 1000.
		screen.bufferRtx1 = new RenderTexture (118, 50, 0);
		screen.bufferRtx2 = new RenderTexture (118, 50, 0);
		screen.recordTexture = new RenderTexture (118 * 15, 50 * 20, 0);
		screen.recordScreenMaterial = new Material ();
		screen.canvasPrefab = EngineLoop.NewPrefab ("ScreenCanvas");
		screen.canvasPrefab.AddComponent<Canvas> ();
		screen.gameObject.SetActive (true);
		bgObj.SetActive (true);
	}

	static GameObject ScorePanel (Transform parent)
	{
		// Built inactive and activated just before it is returned, after all its stars, texts and
		// spinners are in place.
		FootballModeUI panel = Ui.Add<FootballModeUI> (parent, "FootballModeUI", false);
		panel.gameObject.AddComponent<Animator> ();
		Transform t = panel.transform;
		panel.p1BlancStars = StarRow (t, "P1GrayStars", "star_gray");
		panel.p1ScoreStars = StarRow (t, "P1Stars", "star_blue");
		panel.p2BlancStars = StarRow (t, "P2GrayStars", "star_gray");
		panel.p2ScoreStars = StarRow (t, "P2Stars", "star_red");
		panel.scoreText = ZoomText (t, "ScoreText");
		panel.winText = ZoomText (t, "WinText");
		// The two spinners turn in opposite directions, red at -200 and blue at 200, and start
		// hidden.
		panel.redSpinner = Spinner (t, "RedSpinner", -200f);
		panel.blueSpinner = Spinner (t, "BlueSpinner", 200f);
		panel.fadeScreen = Ui.Img (t, "FadeScreen").gameObject;
		panel.sliderPanel = Ui.Obj (t, "SliderPanel", false);
		panel.coinMeter = Ui.Add<CoinCounterAnimation> (t, "CoinMeter").gameObject;
		panel.coinMeter.AddComponent<Text> ();
		panel.gameObject.SetActive (true);
		return panel.gameObject;
	}

	static GameObject[] StarRow (Transform parent, string name, string sprite)
	{
		Transform row = Ui.Add<RectTransform> (parent, name);
		GameObject[] stars = new GameObject[Stars];
		for (int i = 0; i < Stars; i++) {
			stars [i] = Ui.Img (row, "Star" + i, sprite).gameObject;
			stars [i].AddComponent<Animator> ();
			stars [i].transform.localPosition = new Vector3 (i * 60f, 0f, 0f);
		}
		return stars;
	}

	static GameObject ZoomText (Transform parent, string name)
	{
		GameObject go = Ui.Label (parent, name).gameObject;
		ZoomInText zoom = go.AddComponent<ZoomInText> ();
		// The scale rises from 0 to 1.2 by time 0.2 and settles at 1 by 0.3, a short overshoot.
		// The alternative shares this very curve object, and the single-key offset curve stays at
		// 0 throughout.
		zoom.scaleEasing = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (0.2f, 1.2f), new Keyframe (0.3f, 1f));
		zoom.scaleEasingAlternative = zoom.scaleEasing;
		zoom.horizontalOffset = new AnimationCurve (new Keyframe (0f, 0f));
		zoom.scaleSpeed = 1f;
		return go;
	}

	static GameObject Spinner (Transform parent, string name, float speed)
	{
		Image image = Ui.Img (parent, name, "spinner");
		image.gameObject.AddComponent<Rigidbody2D> ();
		image.gameObject.AddComponent<Spinner> ().angularVelocity = speed;
		image.gameObject.SetActive (false);
		return image.gameObject;
	}

	static GameObject Controls (Transform parent, string name)
	{
		GameObject panel = Ui.Obj (parent, name, false);
		// Both control panels, 1P and 2P, hold just this Pause button.
		Ui.Btn (panel.transform, "Pause", () => Scene ().Pause ());
		return panel;
	}

	static GameObject GoalMenu (Transform parent)
	{
		GameObject menu = Ui.Obj (parent, "GoalMenu", false);
		// The goal title is localized by key, while the replay caption stays as fixed English
		// text.
		Ui.Label (menu.transform, "GoalText").gameObject.AddComponent<LocalizedLabel> ().localizationKey = "nice_goal";
		Ui.Label (menu.transform, "WatchReplayText", "Watch replay");
		Transform buttons = Ui.Obj (menu.transform, "Buttons").transform;
		Ui.Btn (buttons, "WatchReplay", () => Scene ().PlayReplay (), "Replay");
		Ui.Btn (buttons, "Continue", () => Scene ().ReloadGameAfterGoal (), "Continue");
		return menu;
	}

	/// <summary>The end-of-match drones, one child per DroneMenuHandler.DroneType, hidden until they fly in.</summary>
	static void Drones (Transform parent, FootballModeUI ui)
	{
		Transform drones = Ui.Add<DroneMenuHandler> (parent, "Drones").transform;
		// One child per enum value, named by its ToString, so DroneType.Casino gives the child
		// "Casino" that the Find calls below rely on.
		foreach (DroneMenuHandler.DroneType type in System.Enum.GetValues (typeof(DroneMenuHandler.DroneType))) {
			GameObject drone = Ui.Img (drones, type.ToString (), "drone").gameObject;
			drone.AddComponent<DroneMenuItem> ();
			Ui.Label (drone.transform, "Title", type.ToString ());
			if (type == DroneMenuHandler.DroneType.LeagueStarLost) {
				DroneLostStar lost = drone.AddComponent<DroneLostStar> ();
				lost.titleText = Ui.Label (drone.transform, "StarText");
				lost.starsText = Ui.Label (drone.transform, "Stars");
			}
			drone.SetActive (false);
		}
		Ui.Btn (drones.Find ("RewardNormal"), "Collect", ui.OnNormalReward, "Collect");
		Ui.Btn (drones.Find ("RewardBig"), "Watch", ui.OnBigReward, "Watch an ad");
		Ui.Btn (drones.Find ("IAP"), "Shop", ui.OnIAP, "Shop");
		Ui.Btn (drones.Find ("Replay"), "Replay", () => Scene ().PlayReplay (), "Replay");
		Ui.Btn (drones.Find ("Casino"), "Retry", () => Scene ().Retry (), "Retry");
		// parent is the GameUI object passed in from Build, so GetComponent finds the GameUI added
		// there.
		Ui.Btn (drones.Find ("Casino"), "TwoVsTwo", parent.GetComponent<GameUI> ().AcceptTwoVsTwo, "2 vs 2");
		Ui.Btn (drones.Find ("Casino"), "OneVsOne", parent.GetComponent<GameUI> ().DeclineTwoVsTwo, "No, 1 vs 1");
		Ui.Btn (drones.Find ("Casino"), "Menu", () => Scene ().BackToMenu (), "Menu");
		Ui.Btn (drones.Find ("LeagueStatus"), "Menu", () => Scene ().BackToMenu (), "Menu");
		// The LeagueStatus drone also carries the league panel that the Menu scene shows, built by
		// the same method.
		LeagueScreens.LeaguePanel (drones.Find ("LeagueStatus"));
		Ui.Btn (drones.Find ("LeagueStarLost"), "Menu", () => Scene ().BackToMenu (), "Menu");
	}
}
