using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the menu screens of the Menu scene and moves between them. Each screen is a child of this
/// object named after its Utils.Menus value (e.g. "Main", "CarSelection"); each popup is a child of
/// "Popups" named after its Utils.Popups value. Screens are shown and hidden with SetActive. The
/// screen on show at start is Main; every forward transition remembers the screen it left, so
/// TransitionToPreviousScreen walks back.
/// </summary>
public class MenuHandler : MonoBehaviour
{
	/// <summary>Seconds between the Will* and the Did* calls of a transition.</summary>
	public const float TransitionTime = 0.3f;

	public GameObject BlackLayer;
	public GameObject Sidebar;

	Utils.Menus _current = Utils.Menus.Main;
	readonly List<Utils.Menus> _history = new List<Utils.Menus>();

	// The transition under way: the screen being left and the one being entered.
	bool _transitioning;
	GameObject _leaving;
	GameObject _entering;
	Coroutine _transitionRoutine;

	void Awake()
	{
		// Only the main screen is on show at start.
		foreach (Utils.Menus menu in System.Enum.GetValues(typeof(Utils.Menus)))
		{
			GameObject obj = GetMenu(menu);
			if (obj != null && menu != Utils.Menus.Main && obj.activeSelf)
			{
				obj.SetActive(false);
			}
		}
	}

	void Start()
	{
		GameObject main = GetMenu(_current);
		if (main == null)
		{
			Debug.LogError("MenuHandler: no menu named " + _current);
			return;
		}
		ShowScreen(main);
		MenuScreenBase screen = main.GetComponent<MenuScreenBase>();
		if (screen != null)
		{
			screen.WillEnterMenu();
			screen.DidEnterMenu();
		}
	}

	/// <summary>The screen object for a menu, or null when the scene has none.</summary>
	public GameObject GetMenu(Utils.Menus menu)
	{
		Transform t = transform.Find(menu.ToString());
		return t == null ? null : t.gameObject;
	}

	public GameObject GetCurrentMenu()
	{
		return GetMenu(_current);
	}

	/// <summary>
	/// Goes forward to a menu. Going to a menu that is already in the back history returns to it
	/// instead, dropping the screens after it.
	/// </summary>
	public void TransitionToNextScreen(Utils.Menus menu)
	{
		if (GetMenu(menu) == null)
		{
			Debug.LogError("MenuHandler: no menu named " + menu);
			return;
		}
		int index = _history.LastIndexOf(menu);
		if (index >= 0)
		{
			_history.RemoveRange(index, _history.Count - index);
		}
		else if (menu != _current)
		{
			_history.Add(_current);
		}
		Transition(menu);
	}

	/// <summary>Goes back to the screen the current one was entered from, if any.</summary>
	public void TransitionToPreviousScreen()
	{
		if (_history.Count == 0)
		{
			return;
		}
		Utils.Menus menu = _history[_history.Count - 1];
		_history.RemoveAt(_history.Count - 1);
		Transition(menu);
	}

	void Transition(Utils.Menus menu)
	{
		FinishTransition();
		if (menu == _current)
		{
			return;
		}

		GameObject next = GetMenu(menu);
		if (next == null)
		{
			Debug.LogError("MenuHandler: no menu named " + menu);
			return;
		}
		GameObject previous = GetMenu(_current);

		MenuScreenBase leaving = previous != null ? previous.GetComponent<MenuScreenBase>() : null;
		if (leaving != null)
		{
			leaving.WillExitMenu();
			Animate(leaving, "Exit", leaving.ExitDir);
		}

		_current = menu;
		ShowScreen(next);
		MenuScreenBase entering = next.GetComponent<MenuScreenBase>();
		if (entering != null)
		{
			entering.WillEnterMenu();
			Animate(entering, "Enter", entering.EnterDir);
		}

		_leaving = previous;
		_entering = next;
		_transitioning = true;
		_transitionRoutine = StartCoroutine(CompleteTransition());
	}

	IEnumerator CompleteTransition()
	{
		yield return new WaitForSecondsRealtime(TransitionTime);
		_transitionRoutine = null;
		FinishTransition();
	}

	/// <summary>Runs the Did* half of a transition under way at once.</summary>
	void FinishTransition()
	{
		if (!_transitioning)
		{
			return;
		}
		_transitioning = false;
		if (_transitionRoutine != null)
		{
			StopCoroutine(_transitionRoutine);
			_transitionRoutine = null;
		}

		if (_leaving != null)
		{
			MenuScreenBase leaving = _leaving.GetComponent<MenuScreenBase>();
			if (leaving != null)
			{
				leaving.DidExitMenu();
				leaving.Hide();
			}
			else
			{
				_leaving.SetActive(false);
			}
		}
		if (_entering != null && _entering.GetComponent<MenuScreenBase>() != null)
		{
			_entering.GetComponent<MenuScreenBase>().DidEnterMenu();
		}
		_leaving = null;
		_entering = null;
	}

	/// <summary>Starts a screen's enter or exit animation in the direction it asks for.</summary>
	static void Animate(MenuScreenBase screen, string trigger, int direction)
	{
		Animator animator = screen.GetComponent<Animator>();
		if (animator != null)
		{
			animator.SetInteger("Direction", direction);
			animator.SetTrigger(trigger);
		}
	}

	static void ShowScreen(GameObject obj)
	{
		MenuScreenBase screen = obj.GetComponent<MenuScreenBase>();
		if (screen != null)
		{
			screen.Show();
		}
		else
		{
			obj.SetActive(true);
		}
	}

	/// <summary>The popup of that kind (inactive until ShowPopup), or null when the scene has none.</summary>
	public Popup GetPopup(Utils.Popups popup)
	{
		Transform t = transform.Find("Popups/" + popup);
		return t == null ? null : t.GetComponent<Popup>();
	}

	/// <summary>
	/// Shows a popup set up with Popup.Init above everything else. With closeOthers the popups
	/// already open are hidden first.
	/// </summary>
	public void ShowPopup(Popup popup, bool closeOthers)
	{
		if (closeOthers)
		{
			foreach (Utils.Popups kind in System.Enum.GetValues(typeof(Utils.Popups)))
			{
				Popup other = GetPopup(kind);
				if (other != null && other != popup && other.gameObject.activeSelf)
				{
					other.Hide();
				}
			}
		}
		popup.Show();
	}
}
