// Builds the main IAP menu and the IAP shop under the menu handler of the "Menu" scene.
using UnityEngine;
using UnityEngine.UI;

public static class ShopScreens
{
	public static void Build (Transform handler)
	{
		GameObject screen = Ui.Obj (handler, "IAPShop", false);
		MainIAPMenu menu = screen.AddComponent<MainIAPMenu> ();
		screen.AddComponent<DroneMenuHandler> ();
		Transform t = screen.transform;
		Ui.Add<RectTransform> (t, "AnimateFromTop");
		menu.returnButton = Ui.Btn (t, "ReturnButton", menu.TransitionToPreviousScreen, "back").gameObject;
		Button coins = Ui.Btn (t, "CoinButton");
		menu.CoinMeter = coins.gameObject;
		Ui.Add<CoinCounterAnimation> (coins.transform, "CoinMeter").gameObject.AddComponent<Text> ();
		Ui.Add<ParticleAttraction> (coins.transform, "FlyingCoins");
		menu.CoinTarget = Ui.Add<RectTransform> (coins.transform, "CoinTarget");

		// The shop drone: a scroll view whose content IAPShopMenu fills from the button prefabs.
		IAPShopMenu shop = Ui.Add<IAPShopMenu> (t, "IAP");
		shop.scrollViewContent = Ui.Add<RectTransform> (Ui.Obj (shop.transform, "ScrollView").transform, "Content");
		shop.IapButtonPrefab = ButtonPrefab ("IapButton", "coin");
		shop.IapButtonKingPrefab = ButtonPrefab ("IapButtonKing", "coin");
		shop.FacebookButton = ButtonPrefab ("FacebookButton", "facebook");
		shop.TicketButton = ButtonPrefab ("TicketButton", "ticket");
		shop.GoldenHelmetButton = ButtonPrefab ("GoldenHelmetButton", "helmet");

		// The casino drone with its button, which opens the casino screen. The slot machine itself is
		// not among these scripts: the screen holds only its back button.
		MenuHandler handlerScript = handler.GetComponent<MenuHandler> ();
		CasinoMenu casino = Ui.Add<CasinoMenu> (t, "Casino");
		Ui.Img (casino.transform, "Image", "casino");
		Ui.Btn (casino.transform, "Button", () => handlerScript.TransitionToNextScreen (Utils.Menus.Casino), "casino");
		GameObject casinoScreen = Ui.Obj (handler, "Casino", false);
		Ui.Btn (casinoScreen.transform, "ReturnButton", handlerScript.TransitionToPreviousScreen, "back");
	}

	/// <summary>A shop entry prefab: an icon, the amount in "Text" and the price in "Button/Text".</summary>
	static GameObject ButtonPrefab (string name, string icon)
	{
		GameObject prefab = EngineLoop.NewPrefab (name);
		prefab.AddComponent<RectTransform> ();
		Ui.Img (prefab.transform, "Icon", icon);
		Ui.Label (prefab.transform, "Text");
		Ui.Btn (prefab.transform, "Button", null, "");
		return prefab;
	}
}
