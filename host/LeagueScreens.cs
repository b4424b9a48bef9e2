// Builds the ladder screen and the league panel under the menu handler of the "Menu" scene.
using UnityEngine;
using UnityEngine.UI;

public static class LeagueScreens
{
	/// <summary>
	/// Width of one league column. Column i is centred at 400 × (i + 0.5) − 640, so column 0 sits
	/// at −440 and column 1 at −40.
	/// </summary>
	const float ColumnWidth = 400f;

	public static void Build (Transform handler)
	{
		GameObject screen = Ui.Obj (handler, "SuperstarStadium", false);
		LadderMenu menu = screen.AddComponent<LadderMenu> ();
		Transform t = screen.transform;
		menu.Title = Ui.Label (t, "Title");
		menu.SeasonEndsIn = Ui.Label (t, "SeasonEndsIn");
		Ui.Btn (t, "BackButton", menu.TransitionToPreviousScreen);
		Ui.Btn (t, "SeasonRewardsButton", menu.OnClickSeasonRewards);

		menu.LadderView = Ui.Add<LadderScrollView> (t, "LadderView");
		Transform content = Ui.Add<RectTransform> (menu.LadderView.transform, "Content");
		menu.LadderView.content = (RectTransform)content;
		// Ranks are taken by their value 0 to n − 1, so each i casts to one rank, and Leagues,
		// Titles and the popup's chests share that index.
		int n = System.Enum.GetValues (typeof(LeagueManager.Ranks)).Length;
		menu.Leagues = new GameObject[n];
		menu.Titles = new GameObject[n];
		// Only ranks from Diamond on get a flag, stored at i − Diamond, so Diamond fills slot 0.
		// The three slots hold at most three such ranks.
		menu.Flags = new GameObject[3];
		for (int i = 0; i < n; i++) {
			string rank = ((LeagueManager.Ranks)i).ToString ();
			GameObject league = Ui.Img (content, rank, "league_" + rank.ToLower ()).gameObject;
			league.transform.localPosition = new Vector3 (ColumnWidth * (i + 0.5f) - 640f, 0, 0);
			menu.Titles [i] = Ui.Label (league.transform, "Title").gameObject;
			menu.Titles [i].AddComponent<LocalizedLabel> ().localizationKey = rank.ToLower ();
			// The car holder must stay the league's second child, after Title, because
			// LadderLayout takes GetChild(1) as the holder it stacks.
			Ui.Obj (league.transform, "Cars");
			if (i >= (int)LeagueManager.Ranks.Diamond)
				menu.Flags [i - (int)LeagueManager.Ranks.Diamond] = Ui.Img (league.transform, "Flag", "flag_" + rank.ToLower ()).gameObject;
			menu.Leagues [i] = league;
		}
		LadderLayout layout = menu.LadderView.gameObject.AddComponent<LadderLayout> ();
		layout.leagues = menu.Leagues;
		// How far the content can slide. With, say, 5 ranks the columns span 2000, and range is
		// 2000 − 1280 = 720.
		layout.range = ColumnWidth * n - 1280f;

		// The templates are prefabs, kept out of the scene for LadderMenu to copy.
		menu.CarObjectTemplate = CarTemplate ();
		menu.SelfTemplate = BoxTemplate ("SelfBox", LadderBox.LadderBoxType.Self);
		menu.RedRivalTemplate = BoxTemplate ("RedRivalBox", LadderBox.LadderBoxType.RedRival);
		menu.FriendTemplate = BoxTemplate ("FriendBox", LadderBox.LadderBoxType.Friend);

		menu.OnBoardingBubble1 = Bubble (t, "OnBoardingBubble1", "leagues_have_arrived");
		menu.OnBoardingBubble2 = Bubble (t, "OnBoardingBubble2", "red_rival_desc");
		// No click action is wired here, and the button starts hidden like the two bubbles.
		menu.OnBoardingOKButton = Ui.Btn (t, "OnBoardingOKButton", null, "OK");
		menu.OnBoardingOKButton.gameObject.SetActive (false);
		// The onboarding black layer of the menu serves the ladder walkthrough too.
		GameObject black = handler.GetComponent<MenuHandler> ().BlackLayer;
		// The component is added only when missing, so the menu's black layer keeps a single
		// OnboardingBlackLayer.
		if (black.GetComponent<OnboardingBlackLayer> () == null)
			black.AddComponent<OnboardingBlackLayer> ();
		// The OK button is drawn above the layer from the walkthrough's first step.
		black.GetComponent<OnboardingBlackLayer> ().onboardingPhase4ActiveObjects [0] = menu.OnBoardingOKButton.gameObject;
		menu.BlackScreen = black;

		menu.LeaguePopUp = Ui.Img (t, "LeaguePopUp").gameObject;
		Transform popup = menu.LeaguePopUp.transform;
		for (int i = 0; i < n; i++)
			Ui.Img (popup, "Chest" + i, "chest_" + ((LeagueManager.Ranks)i).ToString ().ToLower ());
		Ui.Btn (popup, "CloseButton", menu.OnClickClosePopUp);
		Ui.Btn (popup, "TrophyButton", menu.OnClickTrophy);
		menu.LeaguePopUp.SetActive (false);

		LeaguePanel (handler.Find (Utils.Menus.MissionSelection.ToString ()) ?? handler);
	}

	/// <summary>
	/// The league panel: in the mission selection screen (or on its own under the handler), and on
	/// the match's LeagueStatus drone.
	/// </summary>
	public static void LeaguePanel (Transform parent)
	{
		// Built inactive and switched on only after all seven fields are set.
		LeagueMenu panel = Ui.Add<LeagueMenu> (parent, "LeaguePanel", false);
		Transform t = panel.transform;
		panel.SeasonName = Ui.Label (t, "SeasonName");
		panel.SeasonEndsIn = Ui.Label (t, "SeasonEndsIn");
		panel.CurrentNext = Ui.Label (t, "CurrentNext");
		panel.Progress = Ui.Label (t, "Progress");
		panel.Trophy = Ui.Img (t, "Trophy");
		panel.Chest = Ui.Img (t, "Chest");
		panel.BronzeChestText = Ui.Label (t, "BronzeChestText");
		panel.gameObject.SetActive (true);
	}

	static GameObject CarTemplate ()
	{
		GameObject car = EngineLoop.NewPrefab ("LadderCar");
		LadderCar c = car.AddComponent<LadderCar> ();
		c.CarImage = Ui.Img (car.transform, "Car");
		c.Stars = Ui.Label (car.transform, "Stars");
		return car;
	}

	static GameObject BoxTemplate (string name, LadderBox.LadderBoxType type)
	{
		GameObject box = EngineLoop.NewPrefab (name);
		LadderBox b = box.AddComponent<LadderBox> ();
		Transform t = box.transform;
		b.BoxType = type;
		b.Portrait = Ui.Img (t, "Portrait");
		b.Chest = Ui.Img (t, "Chest");
		b.StarImage = Ui.Img (t, "StarImage");
		b.Stars = Ui.Label (t, "Stars");
		b.Title = Ui.Label (t, "Title");
		b.Defeated = Ui.Img (t, "Defeated", "defeated");
		b.Defeated.gameObject.SetActive (false);
		return box;
	}

	static GameObject Bubble (Transform parent, string name, string key)
	{
		GameObject bubble = Ui.Img (parent, name, "bubble").gameObject;
		Ui.Label (bubble.transform, "Text").gameObject.AddComponent<LocalizedLabel> ().localizationKey = key;
		bubble.SetActive (false);
		return bubble;
	}

	/// <summary>
	/// Unity's part for the ladder: the scroll view moves its content by its normalized position, and
	/// each league's car holder stacks its cars (the layout group).
	/// </summary>
	class LadderLayout : MonoBehaviour
	{
		public GameObject[] leagues;
		public float range;

		/// <summary>
		/// Runs every frame, so any position set elsewhere on the content or the cars is
		/// overwritten each time.
		/// </summary>
		void Update ()
		{
			ScrollRect view = GetComponent<ScrollRect> ();
			// A normalized x of 0 puts the content at 0 and an x of 1 at −range. Halfway, with a
			// range of 720, gives −360.
			view.content.localPosition = new Vector3 (-view.normalizedPosition.x * range, 0, 0);
			foreach (GameObject league in leagues) {
				// Child 1 is the Cars holder made in Build. Each car sits 150 above the one
				// before, starting at −200, so the third car is at 100.
				Transform cars = league.transform.GetChild (1);
				for (int i = 0; i < cars.childCount; i++)
					cars.GetChild (i).localPosition = new Vector3 (0, 150f * i - 200f, 0);
			}
		}
	}
}
