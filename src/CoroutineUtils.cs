using System.Collections;
using UnityEngine;

public static class CoroutineUtils
{
	/// <summary>
	/// Waits the given seconds of real time, so the wait is the same in slow motion or pause.
	/// </summary>
	public static IEnumerator WaitForUnscaledSeconds(float seconds)
	{
		yield return new WaitForSecondsRealtime(seconds);
	}
}
