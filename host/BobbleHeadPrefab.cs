// Registers the bobble head prefab that GameManager.CreateBobbleHead instantiates: the graphics the
// sport outfits change, the speech bubble with its variants, text and buttons, and the Animator.
using UnityEngine;
using UnityEngine.UI;

public static class BobbleHeadPrefab
{
	public static void Register ()
	{
		GameObject root = EngineLoop.NewPrefab ("BobbleHead");
		root.AddComponent<RectTransform> ();
		root.AddComponent<Animator> ();
		SportsBobbleHeadManager manager = root.AddComponent<SportsBobbleHeadManager> ();
		root.AddComponent<EntryClipEvent> ();

		Transform graphics = Ui.Obj (root.transform, "BobbleHeadGraphics").transform;
		manager.Graphics = graphics.gameObject;
		Image head = Ui.Img (graphics, "Head");
		Ui.Add<RectTransform> (head.transform, "Helmet", false).gameObject.AddComponent<Image> ();
		Ui.Img (graphics, "Hands");
		Ui.Img (graphics, "Middle");
		Ui.Img (graphics, "Top");

		SportsBobbleHeadBubble bubble = Ui.Add<SportsBobbleHeadBubble> (root.transform, "Bubble", false);
		manager.Bubble = bubble;
		Transform b = bubble.transform;
		bubble.MissionBubble = Ui.Img (b, "MissionBubble").gameObject;
		bubble.NormalBubble = Ui.Img (b, "NormalBubble").gameObject;
		bubble.RewardBubble = RewardBubble (b, "RewardBubble");
		bubble.RewardBubbleIpad = RewardBubble (b, "RewardBubbleIpad");
		bubble.CrossPromoBubble = Ui.Img (b, "CrossPromoBubble").gameObject;
		bubble.Text1 = Text (b, "Text1");

		bubble.ButtonDailyChallenge = Button (b, "ButtonDailyChallenge");
		bubble.ButtonMissions = Button (b, "ButtonMissions");
		bubble.ButtonFacebook = Button (b, "ButtonFacebook");
		bubble.ButtonCasino = Button (b, "ButtonCasino");
		bubble.ButtonOut = Button (b, "ButtonOut");
		bubble.ButtonVideo = Button (b, "ButtonVideo");
		bubble.ButtonUpgrade = Button (b, "ButtonUpgrade");
		bubble.ButtonAdSkip = Button (b, "ButtonAdSkip");
		bubble.ButtonPlayMission = Button (b, "ButtonPlayMission");
		bubble.ButtonCrossPromo = Button (b, "ButtonCrossPromo");
		manager.playMissionButton = bubble.ButtonPlayMission.gameObject;

		EngineLoop.RegisterResource (GameManager.BobbleHeadPrefabPath, root);
	}

	/// <summary>A reward bubble: child 0 the title label, child 1 the description label.</summary>
	static GameObject RewardBubble (Transform parent, string name)
	{
		GameObject go = Ui.Img (parent, name).gameObject;
		Text (go.transform, "Title");
		Text (go.transform, "Description");
		return go;
	}

	static Text Text (Transform parent, string name)
	{
		Text t = Ui.Label (parent, name);
		t.gameObject.AddComponent<LocalizedLabel> ();
		return t;
	}

	static Button Button (Transform parent, string name)
	{
		Button button = Ui.Btn (parent, name);
		button.gameObject.SetActive (false);
		return button;
	}

	/// <summary>
	/// The entry clip's animation event, which the Animator stand-in does not play: once "State"
	/// becomes 1, the clip runs for its length and then calls ShowBubble (1).
	/// </summary>
	class EntryClipEvent : MonoBehaviour
	{
		const float ClipLength = 1f;
		float _eventAt = -1f;

		void Update ()
		{
			if (GetComponent<Animator> ().GetInteger ("State") != 1)
				_eventAt = -1f;
			else if (_eventAt < 0f)
				_eventAt = Time.time + ClipLength;
			else if (Time.time >= _eventAt)
				GetComponent<SportsBobbleHeadManager> ().ShowBubble (1);
		}
	}
}
