// Builds the "Menu" scene as the editor holds it: the canvas, the menu handler with its screens and
// popups, the black layer and the sidebar.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
	public static void Build ()
	{
		Canvas canvas = Ui.Add<Canvas> (null, "Canvas");
		canvas.gameObject.AddComponent<RectTransform> ().sizeDelta = new Vector2 (1280, 720);
		GameObject handlerObj = Ui.Obj (canvas.transform, "MenuHandler", false);
		MenuHandler handler = handlerObj.AddComponent<MenuHandler> ();
		handler.BlackLayer = Ui.Img (canvas.transform, "BlackLayer").gameObject;
		handler.BlackLayer.SetActive (false);
		handler.Sidebar = Ui.Add<SidebarScript> (canvas.transform, "Sidebar").gameObject;

		MainMenuScreen (handlerObj.transform);
		CarSelectionScreen.Build (handlerObj.transform);
		MissionScreen.Build (handlerObj.transform);
		LeagueScreens.Build (handlerObj.transform);
		ShopScreens.Build (handlerObj.transform);
		BobbleHeadPrefab.Register ();
		Transform popups = Ui.Obj (handlerObj.transform, "Popups").transform;
		foreach (Utils.Popups p in System.Enum.GetValues (typeof(Utils.Popups)))
			PopupObj (popups, p.ToString ());
		Effects.Menu (canvas.transform);
		handlerObj.SetActive (true);
	}

	static void MainMenuScreen (Transform handler)
	{
		GameObject main = Ui.Obj (handler, "Main", false);
		MainMenu menu = main.AddComponent<MainMenu> ();
		Transform t = main.transform;
		// In drawing order: the black screen of the first onboarding phases covers the buttons before
		// it; the logo, play and coins are drawn above it.
		Target (Ui.Btn (t, "BackButton"), Utils.Menus.Main, true);
		menu.socialMediaDropDownButton = Ui.Btn (t, "SocialMedia").gameObject;
		menu.buttonOptions = Ui.Btn (t, "Options").gameObject;
		menu.slidingPanel = Ui.Obj (t, "SlidingPanel");
		Transform panel = menu.slidingPanel.transform;
		Ui.Btn (panel, "FacebookButton", menu.OnClickFacebook);
		Button like = Ui.Btn (panel, "FacebookLikeButton", menu.FacebookLikeClicked);
		Ui.Add<LocalizedText> (like.transform, "Text").gameObject.AddComponent<LocalizedLabel> ().localizationKey = "like_us_on_facebook";
		Ui.Btn (panel, "MoreGamesButton", menu.OnClickMoreGames);
		Ui.Btn (panel, "EveryplayButton", menu.OnClickEveryplay);
		menu.animatedFromBottom = Ui.Add<RectTransform> (t, "AnimatedFromBottom");
		Ui.Btn (menu.animatedFromBottom, "TwoPlayerButton", menu.OnClick2P, "2P");
		Ui.Btn (menu.animatedFromBottom, "MultiplayerButton", menu.OnClickMultiplayer, "multiplayer");
		Ui.Btn (menu.animatedFromBottom, "SuperstarStadiumButton", menu.OnClickSuperstarStadium, "superstar");
		Ui.Add<RectTransform> (t, "AnimatedFromRight");
		menu.achievementButton = Ui.Btn (t, "AchievementButton", menu.OnClickAchievements);
		menu.missionsButton = Ui.Btn (t, "MissionsButton", menu.OnClickMissions, "missions").gameObject;
		Image black = Ui.Img (t, "BlackScreen");
		black.rectTransform.sizeDelta = new Vector2 (1280, 720);
		menu.blackSreen = black.gameObject;
		menu.logo = Ui.Img (t, "Logo", "logo").gameObject;
		menu.singlePlayerButton = Ui.Btn (t, "PlayButton", menu.OnClick1P, "play").gameObject;
		Button coins = Ui.Btn (t, "CoinButton", menu.IAPOnClick);
		menu.coinButton = coins.gameObject;
		Target (coins, Utils.Menus.IAPShop, false);
		Ui.Add<CoinCounterAnimation> (coins.transform, "CoinMeter").gameObject.AddComponent<Text> ();
		Ui.Add<ParticleAttraction> (coins.transform, "FlyingCoins");

		// The testing panel prefab: the language line and one button per debug handler.
		GameObject testing = EngineLoop.NewPrefab ("TestingMenu");
		Ui.Label (testing.transform, "LanguageText");
		foreach (string name in new[] { "OpenAllCarsLevelsHelmets", "OpenBasicCarsLevelsHelmets", "AddMaxUpgradePoints",
			"RemoveAllNonUsedUpgradePoints", "AddCoins", "DecreaseCoins", "IncreaseOnBoarding", "ResetOnBoarding",
			"ChangeLanguage", "IncreaseOverride", "ResetOverride", "IncreaseAI", "ResetAI", "ResetMissions", "GetNextMission",
			"ResetAdSkip", "UpgradeAllCharactersToMax", "AddTenUpgradePointsToAll", "DecreaseTenUpgradePointsToAll",
			"ResetAllCharactersToMin", "HideDebugMenu" })
			Ui.Btn (testing.transform, name, () => typeof(MainMenu).GetMethod (name).Invoke (menu, null), name);
		menu.testingMenu = testing;
	}

	/// <summary>Adds a MenuButton (a back button, or one going to target) that the button's click runs.</summary>
	static void Target (Button button, Utils.Menus target, bool back)
	{
		MenuButton mb = button.gameObject.AddComponent<MenuButton> ();
		mb.targetMenu = target;
		mb.isBackButton = back;
		button.onClick.AddListener (mb.Transition);
	}

	/// <summary>A popup: title, description, item name, image and two buttons (button 2 with a price text and a coin icon).</summary>
	public static Popup PopupObj (Transform parent, string name)
	{
		Popup p = Ui.Add<Popup> (parent, name, false);
		p.gameObject.AddComponent<Animator> ();
		Transform t = p.transform;
		p.titleObj = Ui.Add<LocalizedText> (t, "Title").gameObject;
		p.descriptionObj = Ui.Add<LocalizedText> (t, "Description").gameObject;
		p.itemNameObj = Ui.Label (t, "ItemName").gameObject;
		p.imageObj = Ui.Img (t, "Image").gameObject;
		p.button1Obj = Ui.Btn (t, "Button1", null, "").gameObject;
		p.button2Obj = Ui.Btn (t, "Button2", null, "").gameObject;
		Ui.Img (p.button2Obj.transform, "Coin", "coin");
		p.uiParticleEffect = Ui.Obj (t, "Particles", false);
		return p;
	}
}
