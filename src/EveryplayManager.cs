using UnityEngine;

/// <summary>
/// Match replays through Everyplay. Everyplay records nothing on this platform, so IsEnabled is
/// false: the result screen offers the shop drone instead of the replay drone.
/// </summary>
public class EveryplayManager
{
	public bool IsEnabled
	{
		get { return false; }
	}

	public void StopRecording(float delay)
	{
		if (IsEnabled)
		{
			Debug.Log("Everyplay: recording stops in " + delay + " s");
		}
	}
}
