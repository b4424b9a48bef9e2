using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The mission (daily challenge) screen: shows the current challenge and starts it. A won challenge
/// waits for the next one: Play is not offered then, but the skip with an ad is, once its cooldown
/// has passed.
/// </summary>
public class MissionMenu : MenuScreenBase
{
	public Text missionTitle;
	public Text missionDescription;
	public GameObject playButton;
	public GameObject adSkipButton;

	public override void WillEnterMenu()
	{
		base.WillEnterMenu();
		_gman.UpdateDailySportsChallenge(false);
		UpdateView();
	}

	void UpdateView()
	{
		if (missionTitle != null && _gman.CurrentSportsMission != null)
		{
			missionTitle.text = LocalizationManager.Instance.GetString(_gman.CurrentSportsMission.titleKey);
			missionDescription.text = LocalizationManager.Instance.GetString(_gman.CurrentSportsMission.descriptionKey);
		}
		bool waiting = _gman.PlayerData.waitingForNewLevel;
		playButton.SetActive(!waiting);
		adSkipButton.SetActive(waiting && _gman.GetServerOrDeviceTime() >= _gman.PlayerData.resetAdSkip);
	}

	/// <summary>
	/// Play button: sets up a FootballMission match from the current challenge and loads the Game
	/// scene.
	/// </summary>
	public void OnClickPlay()
	{
		_gman.selectedGameMode = Utils.GameMode.FootballMission;
		_gman.matchSettings.gameMode = Utils.GameMode.FootballMission;
		_gman.currentMission = _gman.CurrentSportsMission;
		SportsMissionManager.Instance.SetupMissionParameters();
		AudioManager.Instance.ChangeMusic(AudioManager.Instance.basicMusicFile);

		SceneManager.LoadScene("Game");
		_gman.activeScene = Utils.Scenes.Main;

		AnalyticsController.Event("Challenge started", new[] { "Challenge name: " + _gman.CurrentSportsMission.titleKey });
		AnalyticsManager.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.StartMission);
	}

	/// <summary>
	/// Skip button: the SkipMission ad opens the next challenge (GameManager.RemoveAdSkip), and the
	/// screen then offers it.
	/// </summary>
	public void OnClickAdSkip()
	{
		AdsHelper.Instance.ShowRewardedAd(Utils.AdRewardType.SkipMission, "Mission", 0, UpdateView);
	}

	/// <summary>Trophy button: opens the league ladder.</summary>
	public void OnClickTrophy()
	{
		MenuHandlerScript.TransitionToNextScreen(Utils.Menus.SuperstarStadium);
	}
}
