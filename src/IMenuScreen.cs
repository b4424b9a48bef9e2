using Utils;

/// <summary>
/// A menu screen that menu buttons (MenuButton) and promotion items talk to. MenuScreenBase
/// implements it; MenuButton finds it with GetComponentInParent.
/// </summary>
public interface IMenuScreen
{
	void TransitionToNextScreen(Menus menu);
	void TransitionToPreviousScreen();
}
