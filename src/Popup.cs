using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog of the Menu scene, handed out by MenuHandler.GetPopup, filled with Init and shown with
/// MenuHandler.ShowPopup. Button 1 is the cancel/close button, button 2 the action button; a button
/// whose delegate is null is hidden. button2Obj's child 0 is a Text for its label (a price) and
/// child 1 the icon beside it (a coin); both show only with a label.
/// </summary>
public class Popup : MonoBehaviour
{
	public delegate void BtnDelegate();

	public GameObject titleObj;
	public GameObject descriptionObj;
	public GameObject itemNameObj;
	public GameObject imageObj;
	public GameObject button1Obj;
	public GameObject button2Obj;
	public GameObject uiParticleEffect;

	// Button 2's own look, restored by Init after SetButtonImage restyled it.
	bool _defaultsKept;
	Sprite _button2Sprite;
	SpriteState _button2SpriteState;

	float _autoHideDelay = -1f;
	Coroutine _autoHide;

	/// <summary>
	/// Fills the popup. button2Text labels button 2 (e.g. a price), itemName names the pictured item,
	/// button1Text labels button 1; empty strings leave those labels out. image is shown at imageSize,
	/// or at the sprite's own size for default(Vector2); a null image hides the picture. With
	/// autoHideDelay above zero the popup closes by itself that many seconds after it is shown.
	/// </summary>
	public void Init(string title, string description, string button2Text, string itemName, string button1Text,
		Sprite image, Vector2 imageSize, BtnDelegate button1, BtnDelegate button2, float autoHideDelay = -1f)
	{
		KeepDefaults();

		SetText(titleObj, title);
		SetText(descriptionObj, description);
		SetText(itemNameObj, itemName);

		if (imageObj != null)
		{
			imageObj.SetActive(image != null);
			if (image != null)
			{
				Image img = imageObj.GetComponent<Image>();
				img.sprite = image;
				img.rectTransform.sizeDelta = (imageSize.x != 0f || imageSize.y != 0f)
					? imageSize
					: new Vector2(image.rect.width, image.rect.height);
			}
		}

		SetupButton(button1Obj, button1, button1Text, false);
		SetupButton(button2Obj, button2, button2Text, true);
		if (button2Obj != null)
		{
			SetButtonImage(button2Obj, _button2Sprite, _button2SpriteState.pressedSprite);
		}

		if (uiParticleEffect != null)
		{
			uiParticleEffect.SetActive(false);
		}

		_autoHideDelay = autoHideDelay;
	}

	/// <summary>Gives a button the sprite it shows normally (up) and when pressed (down).</summary>
	public void SetButtonImage(GameObject button, Sprite up, Sprite down)
	{
		Image img = button.GetComponent<Image>();
		if (img != null)
		{
			img.sprite = up;
		}
		Button btn = button.GetComponent<Button>();
		if (btn != null)
		{
			SpriteState state = btn.spriteState;
			state.pressedSprite = down;
			btn.spriteState = state;
		}
	}

	/// <summary>Called by MenuHandler.ShowPopup: puts the popup on top and plays its show animation.</summary>
	public void Show()
	{
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
		Animator animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.SetTrigger("Show");
		}
		if (_autoHide != null)
		{
			StopCoroutine(_autoHide);
			_autoHide = null;
		}
		if (_autoHideDelay > 0f)
		{
			_autoHide = StartCoroutine(HideAfter(_autoHideDelay));
		}
	}

	public void Hide()
	{
		if (_autoHide != null)
		{
			StopCoroutine(_autoHide);
			_autoHide = null;
		}
		Animator animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.SetTrigger("Hide");
		}
		if (uiParticleEffect != null)
		{
			uiParticleEffect.SetActive(false);
		}
		gameObject.SetActive(false);
	}

	IEnumerator HideAfter(float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		_autoHide = null;
		Hide();
	}

	void KeepDefaults()
	{
		if (_defaultsKept || button2Obj == null)
		{
			return;
		}
		_defaultsKept = true;
		Image img = button2Obj.GetComponent<Image>();
		_button2Sprite = img != null ? img.sprite : null;
		Button btn = button2Obj.GetComponent<Button>();
		if (btn != null)
		{
			_button2SpriteState = btn.spriteState;
		}
	}

	static void SetText(GameObject obj, string text)
	{
		if (obj == null)
		{
			return;
		}
		obj.GetComponent<Text>().text = text;
		obj.SetActive(!string.IsNullOrEmpty(text));
	}

	/// <summary>
	/// Wires a button to its delegate and sets its label (child 0). The label's companion icon
	/// (child 1 of button 2) shows with the label.
	/// </summary>
	static void SetupButton(GameObject button, BtnDelegate action, string label, bool hasIcon)
	{
		if (button == null)
		{
			return;
		}
		button.SetActive(action != null);
		Button btn = button.GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		if (action != null)
		{
			btn.onClick.AddListener(() => action());
		}

		bool hasLabel = !string.IsNullOrEmpty(label);
		if (button.transform.childCount > 0)
		{
			Transform labelObj = button.transform.GetChild(0);
			labelObj.gameObject.SetActive(hasLabel);
			if (hasLabel && labelObj.GetComponent<Text>() != null)
			{
				labelObj.GetComponent<Text>().text = label;
			}
		}
		if (hasIcon && button.transform.childCount > 1)
		{
			button.transform.GetChild(1).gameObject.SetActive(hasLabel);
		}
	}
}
