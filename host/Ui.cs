// Small helpers for the scene builders: they make the objects and components the editor would hold.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Ui
{
	/// <summary>An empty object under parent (a root when parent is null).</summary>
	public static GameObject Obj (Transform parent, string name, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent, false);
		go.SetActive (active);
		return go;
	}

	/// <summary>An object under parent with a component of type T.</summary>
	public static T Add<T> (Transform parent, string name, bool active = true) where T : Component
	{
		return Obj (parent, name, active).AddComponent<T> ();
	}

	public static Text Label (Transform parent, string name, string text = "")
	{
		Text t = Add<Text> (parent, name);
		t.text = text;
		return t;
	}

	public static Image Img (Transform parent, string name, string sprite = null)
	{
		Image i = Add<Image> (parent, name);
		if (sprite != null)
			i.sprite = Resources.Load<Sprite> ("Sprites/" + sprite);
		return i;
	}

	/// <summary>A button with an image and a "Text" child, calling onClick when pressed.</summary>
	public static Button Btn (Transform parent, string name, UnityAction onClick = null, string text = null)
	{
		GameObject go = Obj (parent, name);
		go.AddComponent<Image> ();
		Button b = go.AddComponent<Button> ();
		if (onClick != null)
			b.onClick.AddListener (onClick);
		if (text != null)
			Label (go.transform, "Text", text);
		return b;
	}
}
