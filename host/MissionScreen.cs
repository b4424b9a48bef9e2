// Builds the mission selection screen under the menu handler of the "Menu" scene: the challenge's
// title and description, its play button (or the skip with an ad while a won challenge waits for the
// next one) and the trophy button to the league ladder.
using UnityEngine;
using UnityEngine.UI;

public static class MissionScreen
{
	public static void Build (Transform handler)
	{
		MissionMenu menu = Ui.Add<MissionMenu> (handler, Utils.Menus.MissionSelection.ToString (), false);
		Transform t = menu.transform;
		menu.missionTitle = Ui.Label (t, "MissionTitle");
		menu.missionDescription = Ui.Label (t, "MissionDescription");
		menu.playButton = Ui.Btn (t, "PlayButton", menu.OnClickPlay, "play").gameObject;
		menu.adSkipButton = Ui.Btn (t, "AdSkipButton", menu.OnClickAdSkip, "skip with ad").gameObject;
		Ui.Btn (t, "TrophyButton", menu.OnClickTrophy);
		Ui.Btn (t, "BackButton", menu.TransitionToPreviousScreen);
	}
}
