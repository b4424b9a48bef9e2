// The console host that plays Unity's part: it registers the scene builders (the objects the editor
// would hold), loads "Menu", runs the frame loop and takes typed commands from standard input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main (string[] args)
	{
		string data = "save";
		for (int i = 0; i < args.Length; i++) {
			if (args [i] == "--data" && i + 1 < args.Length)
				data = args [++i];
			else if (args [i] == "--debug")
				Debug.isDebugBuild = true;
		}
		Directory.CreateDirectory (data);
		Application.persistentDataPath = Path.GetFullPath (data);
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (!Run (line.Trim ()) || Application.quitRequested)
				break;
		}
		return 0;
	}

	/// <summary>Registers the scenes and loads "Menu", as the player does when the game starts.</summary>
	public static void Start ()
	{
		EngineLoop.RegisterScene ("Menu", MenuScene.Build);
		EngineLoop.RegisterScene ("Game", GameScene.Build);
		SceneManager.LoadScene ("Menu");
		EngineLoop.Frame (1f / 60f);
	}

	/// <summary>Runs one command line; false for quit.</summary>
	public static bool Run (string line)
	{
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		try {
			switch (w [0]) {
			case "quit":
				return false;
			case "tick":
				if (w.Length > 1)
					EngineLoop.Run (float.Parse (w [1], System.Globalization.CultureInfo.InvariantCulture));
				else
					EngineLoop.Frame (1f / 60f);
				break;
			case "click":
				Click (Find (w [1]));
				break;
			case "call":
				Call (Find (w [1]), w [2], w [3], w.Skip (4).ToArray ());
				break;
			case "trigger":
				string message = w [1] == "enter" ? "OnTriggerEnter2D" : w [1] == "stay" ? "OnTriggerStay2D" : "OnTriggerExit2D";
				GameObject target = Find (w [2]), other = Find (w [3]);
				// Unity's physics sends no trigger message to or from an inactive object.
				if (!target.activeInHierarchy || !other.activeInHierarchy)
					Console.WriteLine ("Not active: " + (target.activeInHierarchy ? other : target).name);
				else
					EngineLoop.Send (target, message, other.GetComponent<Collider2D> ());
				break;
			case "pref":
				PlayerPrefs.SetInt (w [1], int.Parse (w [2]));
				break;
			case "show":
				if (w.Length > 1)
					Show (Find (w [1]).transform, "");
				else
					foreach (GameObject root in EngineLoop.Roots.ToList ())
						if (root.activeSelf)
							Show (root.transform, "");
				break;
			default:
				Console.WriteLine ("Commands: tick [s], click PATH, call PATH Component Method [args], trigger enter|stay|exit PATH OTHER, pref KEY INT, show [PATH], quit");
				break;
			}
		} catch (Exception e) {
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.WriteLine ("Error: " + e.Message);
		}
		return true;
	}

	/// <summary>Finds an object by its scene path "Root/Child/…", inactive ones included.</summary>
	public static GameObject Find (string path)
	{
		string[] parts = path.Split ('/', 2);
		foreach (GameObject root in EngineLoop.Roots) {
			if (root.name != parts [0])
				continue;
			Transform t = parts.Length > 1 ? root.transform.Find (parts [1]) : root.transform;
			if (t != null)
				return t.gameObject;
		}
		throw new ArgumentException ("no object at " + path);
	}

	static void Click (GameObject go)
	{
		Button button = go.GetComponent<Button> ();
		if (button == null || !go.activeInHierarchy || !button.interactable || Covered (go.transform)) {
			Console.WriteLine ("Not clickable: " + go.name);
			return;
		}
		button.onClick.Invoke ();
	}

	/// <summary>
	/// True when an active image that fills the button's canvas is drawn above the button (under a
	/// Canvas of a higher sorting order, or later in the hierarchy): Unity's event system gives the
	/// click to that image. The host lays nothing else out, so smaller images cover nothing.
	/// </summary>
	static bool Covered (Transform button)
	{
		RectTransform screen = button.root.GetComponent<RectTransform> ();
		if (button.root.GetComponent<Canvas> () == null || screen == null)
			return false;
		Transform[] order = button.root.GetComponentsInChildren<Transform> ();
		Func<Transform, (int, int)> depth = t => (t.GetComponentInParent<Canvas> ().sortingOrder, Array.IndexOf (order, t));
		return button.root.GetComponentsInChildren<Image> ().Except (button.GetComponentsInChildren<Image> ()).Any (i =>
			i.rectTransform.sizeDelta.x >= screen.sizeDelta.x && i.rectTransform.sizeDelta.y >= screen.sizeDelta.y
			&& depth (i.transform).CompareTo (depth (button)) > 0);
	}

	static void Call (GameObject go, string component, string method, string[] args)
	{
		Component c = go.GetComponents<Component> ().First (x => x.GetType ().Name == component);
		MethodInfo m = c.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance)
			.First (x => x.Name == method && x.GetParameters ().Length == args.Length);
		ParameterInfo[] ps = m.GetParameters ();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++) {
			Type t = ps [i].ParameterType;
			values [i] = t.IsEnum ? Enum.Parse (t, args [i]) : Convert.ChangeType (args [i], t, System.Globalization.CultureInfo.InvariantCulture);
		}
		m.Invoke (c, values);
	}

	static void Show (Transform t, string indent)
	{
		string line = indent + t.name;
		Text text = t.GetComponent<Text> ();
		if (text != null)
			line += " \"" + text.text + "\"";
		Image image = t.GetComponent<Image> ();
		SpriteRenderer renderer = t.GetComponent<SpriteRenderer> ();
		Sprite sprite = image != null ? image.sprite : renderer != null ? renderer.sprite : null;
		if (sprite != null)
			line += " [" + sprite.name + "]";
		Button button = t.GetComponent<Button> ();
		if (button != null)
			line += button.interactable ? " (button)" : " (button, not interactable)";
		Console.WriteLine (line);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf)
				Show (child, indent + "  ");
	}
}
