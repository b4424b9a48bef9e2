using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sport icon beside the arena carousel; its Image shows the sprite "theme_icon_" + the theme
/// in lower case (e.g. theme_icon_football, theme_icon_locked, theme_icon_random).
/// </summary>
public class SportThemeIconScript : MonoBehaviour
{
	public void ChangeImage(Utils.LevelTheme theme)
	{
		GetComponent<Image>().sprite = AssetManager.Instance.GetSprite("theme_icon_" + theme.ToString().ToLowerInvariant());
	}
}
