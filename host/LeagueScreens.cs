// Builds the ladder screen and the league panel under the menu handler of the "Menu" scene.
using UnityEngine;
using UnityEngine.UI;

public static class LeagueScreens
{
	public static void Build (Transform handler)
	{
	}
}
