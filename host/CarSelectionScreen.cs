// Builds the car selection screen (the three carousels, portraits, names with the buy button) under the menu handler of the "Menu" scene,
// and the two-player mode screen that leads to it.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class CarSelectionScreen
{
	public static void Build (Transform handler)
	{
		GameObject screen = Ui.Obj (handler, "CarSelection", false);
		screen.AddComponent<Animator> ();
		CarSelectionMenu menu = screen.AddComponent<CarSelectionMenu> ();
		Transform t = screen.transform;
		menu.carSelectionScrollViewItemPrefab = ItemPrefab ();
		menu.caption = Ui.Label (t, "Caption", "choose_your_car").gameObject;

		Image p1Portrait = Ui.Img (t, "P1Portrait");
		Image p2Portrait = Ui.Img (t, "P2Portrait");
		CarScrollView blue = Carousel<CarScrollView> (t, "CarsBlue", "NameBlue");
		blue.scrollViewItemPrefab = menu.carSelectionScrollViewItemPrefab;
		menu.scrollViewCarsBlue = blue.gameObject;
		Arrows (t, "BlueArrows", blue);

		// The red side starts in its two-player look; 1P vs CPU turns it to the CPU look on entry.
		menu.scrollViewBgRed = Ui.Img (t, "BgRed", "bg_red");
		menu.bgRed = menu.scrollViewBgRed.sprite;
		menu.bgGray = Resources.Load<Sprite> ("Sprites/bg_gray");
		menu.cpuOrP2Text = Ui.Label (menu.scrollViewBgRed.transform, "CpuOrP2", "P2");
		CarScrollView red = Carousel<CarScrollView> (t, "CarsRed", "P2CarName");
		red.playerIndex = 2;
		red.scrollViewItemPrefab = menu.carSelectionScrollViewItemPrefab;
		menu.scrollViewCarsRed = red.gameObject;
		menu.P2CarName = red.currentItemName.gameObject;
		menu.scrollViewRedArrowsContainer = Arrows (t, "RedArrows", red);
		foreach (CarScrollView view in new[] { blue, red }) {
			view.p1Portrait = p1Portrait.gameObject;
			view.p2Portrait = p2Portrait.gameObject;
		}
		menu.tapToJoinButton = Ui.Btn (t, "TapToJoin", menu.OnClickTapToJoin, "tap_to_join").gameObject;
		menu.tapToJoinButton.SetActive (false);
		menu.useCPUButton = Ui.Btn (t, "UseCPU", menu.OnClickUseCPU, "use_cpu").gameObject;

		ArenaScrollView arenas = Carousel<ArenaScrollView> (t, "Arenas", "ArenaName");
		arenas.scrollViewItemPrefab = menu.carSelectionScrollViewItemPrefab;
		arenas.themeIconScript = Ui.Img (t, "ThemeIcon").gameObject.AddComponent<SportThemeIconScript> ();
		menu.scrollViewArenas = arenas.gameObject;
		menu.LeftArrowForLevels = Ui.Btn (t, "ArenaLeft", arenas.Previous);
		menu.RightArrowForLevels = Ui.Btn (t, "ArenaRight", arenas.Next);

		menu.helmetUpImage = Resources.Load<Sprite> ("Sprites/helmet_up");
		menu.helmetDownImage = Resources.Load<Sprite> ("Sprites/helmet_down");
		menu.carUpImage = Resources.Load<Sprite> ("Sprites/car_up");
		menu.carDownImage = Resources.Load<Sprite> ("Sprites/car_down");
		menu.chooseHelmetButton = SoundBtn (t, "HelmetButton", menu.SwapCarsToHelmets, menu.helmetUpImage);
		menu.startGameButton = SoundBtn (t, "StartButton", menu.OnClickPlay, null);
		Ui.Btn (t, "BackButton", menu.OnClickBack);

		// The tutorial popup darkens the screen behind it while it shows.
		menu.SportsTypePopUp = Ui.Obj (t, "SportsTypePopUp", false);
		menu.BlackScreen = Ui.Img (menu.SportsTypePopUp.transform, "BlackScreen").gameObject;
		menu.BlackScreen.SetActive (false);
		Ui.Label (menu.SportsTypePopUp.transform, "Text", "change_the_arena");

		// Two-player mode choice: football between two players on this device.
		GameObject mode = Ui.Obj (handler, "ModeSelection2P", false);
		MenuHandler mh = handler.GetComponent<MenuHandler> ();
		Ui.Btn (mode.transform, "Football", () => mh.TransitionToNextScreen (Utils.Menus.CarSelection), "football");
		Ui.Btn (mode.transform, "BackButton", mh.TransitionToPreviousScreen);
	}

	/// <summary>A carousel with its name label below; the label's child 0 is the buy button with the price text.</summary>
	static T Carousel<T> (Transform parent, string name, string label) where T : ScrollViewBehavior
	{
		T view = Ui.Add<T> (parent, name);
		view.currentItemName = Ui.Label (parent, label);
		Button buy = Ui.Btn (view.currentItemName.transform, "BuyButton", null, "");
		buy.gameObject.AddComponent<EmergeButtonScript> ();
		Ui.Img (buy.transform, "Coin", "coin");
		buy.gameObject.SetActive (false);
		return view;
	}

	static GameObject Arrows (Transform parent, string name, ScrollViewBehavior view)
	{
		GameObject box = Ui.Obj (parent, name);
		Ui.Btn (box.transform, "Left", view.Previous);
		Ui.Btn (box.transform, "Right", view.Next);
		return box;
	}

	static GameObject SoundBtn (Transform parent, string name, UnityAction onClick, Sprite sprite)
	{
		GameObject go = Ui.Obj (parent, name);
		go.AddComponent<Image> ().sprite = sprite;
		go.AddComponent<SoundButton> ().onClick.AddListener (onClick);
		return go;
	}

	/// <summary>The carousel entry prefab: picture, name, info button and question mark.</summary>
	static GameObject ItemPrefab ()
	{
		GameObject prefab = EngineLoop.NewPrefab ("CarSelectionScrollViewItem");
		CarSelectionScrollViewItem item = prefab.AddComponent<CarSelectionScrollViewItem> ();
		Transform t = prefab.transform;
		item.imageObj = Ui.Img (t, "Image").gameObject;
		item.nameObj = Ui.Label (t, "Name").gameObject;
		item.infobuttonObj = Ui.Btn (t, "InfoButton").gameObject;
		item.questionMark = Ui.Img (t, "QuestionMark", "question_mark").gameObject;
		return prefab;
	}
}
