using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the menu screens held by MenuHandler. MenuHandler shows a screen with Show(), then calls
/// WillEnterMenu, and when the transition is over DidEnterMenu; the screen it leaves gets
/// WillExitMenu, then DidExitMenu and Hide(). Overrides must call the base versions.
/// </summary>
public abstract class MenuScreenBase : MonoBehaviour, IMenuScreen
{
	/// <summary>Direction of the enter and exit animations (2 = the alternative direction).</summary>
	public int EnterDir;
	public int ExitDir;

	/// <summary>Selected by the event system when the screen is entered (controller focus).</summary>
	public GameObject firstSelectedButton;

	protected GameManager _gman;

	MenuHandler _menuHandler;

	/// <summary>The MenuHandler above this screen, or the one in the scene.</summary>
	protected MenuHandler MenuHandlerScript
	{
		get
		{
			if (_menuHandler == null)
			{
				_menuHandler = GetComponentInParent<MenuHandler>();
			}
			if (_menuHandler == null)
			{
				_menuHandler = FindObjectOfType<MenuHandler>();
			}
			return _menuHandler;
		}
	}

	protected virtual void Awake()
	{
		_gman = GameManager.Instance;
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
		_gman = GameManager.Instance;
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void Update()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void WillEnterMenu()
	{
		if (firstSelectedButton != null && EventSystem.current != null)
		{
			EventSystem.current.SetSelectedGameObject(firstSelectedButton);
		}
	}

	public virtual void DidEnterMenu()
	{
	}

	public virtual void WillExitMenu()
	{
	}

	public virtual void DidExitMenu()
	{
	}

	public void TransitionToNextScreen(Utils.Menus menu)
	{
		MenuHandlerScript.TransitionToNextScreen(menu);
	}

	public virtual void TransitionToPreviousScreen()
	{
		MenuHandlerScript.TransitionToPreviousScreen();
	}

	/// <summary>The remote's back button: leaves the screen.</summary>
	protected virtual void OnAppleTVBackButtonClick()
	{
		TransitionToPreviousScreen();
	}
}
