using UnityEngine.UI;

/// <summary>
/// A Button that plays the click sound when pressed. The sound is its own listener added at start,
/// so scripts that reset the button's listeners after that also drop the sound.
/// </summary>
public class SoundButton : Button
{
	public string clickSound = "button_click";

	protected override void Start()
	{
		base.Start();
		onClick.AddListener(() => AudioManager.Instance.FXPlayOneShot(clickSound));
	}
}
