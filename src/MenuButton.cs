using Utils;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// MenuButton should only ever be attached to a UI component (preferably button or toggle)
/// </summary>


public class MenuButton : MonoBehaviour
{
    public bool isBackButton;
    public Menus targetMenu;
    IMenuScreen parentScreen;

	// Use this for initialization
	void Start ()
    {
        // Looks up the screen once at start. Transition assumes it was found.
        parentScreen = GetComponentInParent<IMenuScreen>();
        if (parentScreen == null)
            Debug.LogError("IMenuScreen was not found. One of the MenuButton parents needs to have an IMenuScreen component");
	}

    /// <summary>
    /// transitions to the menu specified by targetMenu in the inspector, or if isBackButton is specified, transitions to the previous menu specified
    /// by the current IMenuScreen.PreviousMenu
    /// </summary>
	public void Transition()
    {
        // Back buttons use the screen's own back handling, so on the main menu this means the exit
        // prompt.
        if (isBackButton)
            parentScreen.TransitionToPreviousScreen();
        else
            parentScreen.TransitionToNextScreen(targetMenu);
    }
}
