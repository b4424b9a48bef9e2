// Builds the mission selection screen under the menu handler of the "Menu" scene: the challenge's
// title, its play button and the trophy button to the league ladder.
using UnityEngine;
using UnityEngine.UI;

public static class MissionScreen
{
	public static void Build (Transform handler)
	{
		MissionMenu menu = Ui.Add<MissionMenu> (handler, Utils.Menus.MissionSelection.ToString (), false);
		Transform t = menu.transform;
		menu.missionTitle = Ui.Label (t, "MissionTitle");
		Ui.Btn (t, "PlayButton", menu.OnClickPlay, "play");
		Ui.Btn (t, "TrophyButton", menu.OnClickTrophy);
		Ui.Btn (t, "BackButton", menu.TransitionToPreviousScreen);
	}
}
