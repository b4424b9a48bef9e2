using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The casino drone's panel. Its buttons are switched off while the menu holding it leaves the
/// screen, and on again whenever the panel is shown.
/// </summary>
public class CasinoMenu : MonoBehaviour
{
	void OnEnable()
	{
		MakeButtonsInteractable(true);
	}

	/// <summary>Affects every Button under this object.</summary>
	public void MakeButtonsInteractable(bool isInteractable)
	{
		foreach (Button button in gameObject.GetComponentsInChildren<Button>())
		{
			button.interactable = isInteractable;
		}
	}
}
