// Builds the "Game" scene as the editor holds it: the camera, the scene manager object with the match
// script, and the match UI (score panel with its star rows, goal menu, control panels).
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	public const int Stars = 5;

	public static void Build ()
	{
		Ui.Add<Camera> (null, "Main Camera").orthographicSize = 5f;
		GameObject ui = Ui.Obj (null, "GameUI", false);
		ui.AddComponent<Canvas> ();
		GameUI gameUI = ui.AddComponent<GameUI> ();
		gameUI.panelFootballModeUI = ScorePanel (ui.transform);
		gameUI.GoalMenu = GoalMenu (ui.transform);
		gameUI.panel1PControls = Ui.Obj (ui.transform, "Controls1P", false);
		gameUI.panel2PControls = Ui.Obj (ui.transform, "Controls2P", false);
		gameUI.missionFailedMenu = Ui.Obj (ui.transform, "MissionFailedMenu", false);
		ui.SetActive (true);

		GameObject sceneManager = Ui.Obj (null, Loader.SCENE_MANAGER_NAME, false);
		sceneManager.AddComponent<ScoreCounter> ();
		sceneManager.AddComponent<FootballScene> ();
		sceneManager.SetActive (true);
	}

	static GameObject ScorePanel (Transform parent)
	{
		FootballModeUI panel = Ui.Add<FootballModeUI> (parent, "FootballModeUI");
		Transform t = panel.transform;
		panel.p1BlancStars = StarRow (t, "P1GrayStars", "star_gray");
		panel.p1ScoreStars = StarRow (t, "P1Stars", "star_blue");
		panel.p2BlancStars = StarRow (t, "P2GrayStars", "star_gray");
		panel.p2ScoreStars = StarRow (t, "P2Stars", "star_red");
		panel.scoreText = Ui.Label (t, "ScoreText").gameObject;
		panel.scoreText.AddComponent<LocalizedLabel> ();
		panel.winText = Ui.Label (t, "WinText").gameObject;
		panel.winText.AddComponent<LocalizedLabel> ();
		panel.redSpinner = Ui.Obj (t, "RedSpinner", false);
		panel.blueSpinner = Ui.Obj (t, "BlueSpinner", false);
		panel.fadeScreen = Ui.Img (t, "FadeScreen").gameObject;
		panel.sliderPanel = Ui.Obj (t, "SliderPanel", false);
		panel.coinMeter = Ui.Add<CoinCounterAnimation> (t, "CoinMeter").gameObject;
		panel.coinMeter.AddComponent<Text> ();
		return panel.gameObject;
	}

	static GameObject[] StarRow (Transform parent, string name, string sprite)
	{
		Transform row = Ui.Add<RectTransform> (parent, name);
		GameObject[] stars = new GameObject[Stars];
		for (int i = 0; i < Stars; i++)
			stars [i] = Ui.Img (row, "Star" + i, sprite).gameObject;
		return stars;
	}

	static GameObject GoalMenu (Transform parent)
	{
		GameObject menu = Ui.Obj (parent, "GoalMenu", false);
		Ui.Label (menu.transform, "GoalText").gameObject.AddComponent<LocalizedLabel> ();
		Ui.Label (menu.transform, "WatchReplayText");
		Transform buttons = Ui.Obj (menu.transform, "Buttons").transform;
		Ui.Btn (buttons, "WatchReplay", () => Object.FindObjectOfType<FootballScene> ().PlayReplay ());
		Ui.Btn (buttons, "Continue", () => Object.FindObjectOfType<FootballScene> ().ReloadGameAfterGoal ());
		return menu;
	}
}
