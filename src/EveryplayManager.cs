using UnityEngine;

/// <summary>
/// Match replays through Everyplay. Replays are enabled when the PlayerPrefs key "EveryplayEnabled"
/// is above 0, the rule the goal menu's replay button follows: then the result screen offers the
/// replay drone, otherwise the shop drone.
/// </summary>
public class EveryplayManager
{
	public bool IsEnabled
	{
		get { return PlayerPrefs.GetInt("EveryplayEnabled") > 0; }
	}

	public void StopRecording(float delay)
	{
		if (IsEnabled)
		{
			Debug.Log("Everyplay: recording stops in " + delay + " s");
		}
	}
}
