// Builds the car selection screen (the three carousels, portraits, names with the buy button) under the menu handler of the "Menu" scene.
using UnityEngine;
using UnityEngine.UI;

public static class CarSelectionScreen
{
	public static void Build (Transform handler)
	{
	}
}
