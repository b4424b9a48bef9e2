// Builds the main IAP menu and the IAP shop under the menu handler of the "Menu" scene.
using UnityEngine;
using UnityEngine.UI;

public static class ShopScreens
{
	public static void Build (Transform handler)
	{
	}
}
