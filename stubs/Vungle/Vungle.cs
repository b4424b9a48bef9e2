// Stand-in for the Vungle Unity plugin's static Vungle API (5.x style, no placement ids).
// An ad is available once init has run (the SDK caches the next ad itself, so it stays available
// after a play) unless a test sets Unavailable. A play reports a completed view on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Vungle
{
	/// <summary>A test sets this to make Vungle not ready.</summary>
	public static bool Unavailable;

	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	static bool initialised;

	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
		initialised = true;
		Debug.Log("Vungle: init " + androidAppId);
	}

	public static bool isAdvertAvailable()
	{
		return initialised && !Unavailable;
	}

	public static void playAdWithOptions(Dictionary<string, object> options)
	{
		if (!isAdvertAvailable())
		{
			Debug.Log("Vungle: no ad available");
			return;
		}
		Debug.Log("Vungle: playing ad");
		const double duration = 30;
		EngineLoop.NextFrame(() => {
			if (onAdFinishedEvent != null)
				onAdFinishedEvent(new AdFinishedEventArgs { TimeWatched = duration, TotalDuration = duration, IsCompletedView = true });
		});
	}
}
