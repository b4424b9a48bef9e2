using UnityEngine;

/// <summary>
/// The side menu. Its buttons call OnClick with the number of the Utils.Menus screen they open
/// (inspector events pass ints, not enums): 6 opens the casino.
/// </summary>
public class SidebarScript : MonoBehaviour
{
	public void OnClick(int index)
	{
		if (!System.Enum.IsDefined(typeof(Utils.Menus), index))
		{
			Debug.Log("Sidebar: no screen number " + index);
			return;
		}
		FindObjectOfType<MenuHandler>().TransitionToNextScreen((Utils.Menus)index);
	}
}
