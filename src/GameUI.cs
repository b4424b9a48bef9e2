using UnityEngine;

/// <summary>
/// The match's screen: the scoreboard panel, the goal menu, the control panels (one layout for a
/// game against the AI, one for two players on one device), the mission failed menu and the pause
/// menu. It shows the controls while a round is played.
/// </summary>
public class GameUI : MonoBehaviour
{
	public GameObject panelFootballModeUI;
	public GameObject GoalMenu;
	public GameObject panel1PControls;
	public GameObject panel2PControls;
	public GameObject missionFailedMenu;
	public GameObject pauseMenu;

	void OnEnable()
	{
		BaseScene.GameStateChanged += GameStateChanged;
	}

	void OnDisable()
	{
		BaseScene.GameStateChanged -= GameStateChanged;
	}

	void GameStateChanged(GameStateEvent gameStateEvent)
	{
		switch (gameStateEvent)
		{
			case GameStateEvent.GameStarted:
				GoalMenu.SetActive(false);
				missionFailedMenu.SetActive(false);
				panelFootballModeUI.GetComponent<FootballModeUI>().SetCorrectStarAmount();
				break;
			case GameStateEvent.RoundStarted:
				bool againstAI = GameManager.Instance.matchSettings.p2AIOn;
				panel1PControls.SetActive(againstAI);
				panel2PControls.SetActive(!againstAI);
				break;
			case GameStateEvent.GameEnded:
				panel1PControls.SetActive(false);
				panel2PControls.SetActive(false);
				break;
		}
	}

	public void ShowMissionFailed()
	{
		missionFailedMenu.SetActive(true);
	}

	/// <summary>
	/// Plays the match again, two cars a side when value is set (the ad reward).
	/// </summary>
	public void StartTwoVsTwo(bool value)
	{
		FootballScene scene = FindObjectOfType<FootballScene>();
		scene.Retry();
		if (value)
		{
			scene.CreateCarDoubles();
		}
	}

	/// <summary>
	/// Accepts the 2 vs 2 offer: its ad plays, and the match is played again two cars a side once it
	/// has been watched.
	/// </summary>
	public void AcceptTwoVsTwo()
	{
		AdsHelper.Instance.ShowRewardedAd(Utils.AdRewardType.TwoVsTwo, "Game");
	}

	/// <summary>
	/// Declines the 2 vs 2 offer: the match is played again one car a side.
	/// </summary>
	public void DeclineTwoVsTwo()
	{
		AnalyticsManager.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.TwoVsTwoDismissed);
		StartTwoVsTwo(false);
	}
}
