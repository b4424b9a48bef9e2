using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The mission (daily challenge) screen: shows the current challenge and starts it.
/// </summary>
public class MissionMenu : MenuScreenBase
{
	public Text missionTitle;

	public override void WillEnterMenu()
	{
		base.WillEnterMenu();
		_gman.UpdateDailySportsChallenge(false);
		if (missionTitle != null && _gman.CurrentSportsMission != null)
		{
			missionTitle.text = LocalizationManager.Instance.GetString(_gman.CurrentSportsMission.titleKey);
		}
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
	}

	/// <summary>Trophy button: opens the league ladder.</summary>
	public void OnClickTrophy()
	{
		MenuHandlerScript.TransitionToNextScreen(Utils.Menus.SuperstarStadium);
	}
}
