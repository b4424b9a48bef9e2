// Builds the mission selection screen under the menu handler of the "Menu" scene.
using UnityEngine;
using UnityEngine.UI;

public static class MissionScreen
{
	public static void Build (Transform handler)
	{
	}
}
