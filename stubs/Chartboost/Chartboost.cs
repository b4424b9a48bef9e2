// Stand-in for the Chartboost Unity plugin's ChartboostSDK.Chartboost (static API).
// A rewarded video is ready at a location once cached there (unless a test sets Unavailable);
// showing it spends the cached video and reports a completed view on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost : MonoBehaviour
	{
		/// <summary>A test sets this to make Chartboost not ready.</summary>
		public static bool Unavailable;

		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static bool hasRewardedVideo(CBLocation location)
		{
			return !Unavailable && cached.Contains(location);
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			cached.Add(location);
			Debug.Log("Chartboost: cached rewarded video at " + location);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (!hasRewardedVideo(location))
			{
				Debug.Log("Chartboost: no rewarded video at " + location);
				return;
			}
			cached.Remove(location);
			Debug.Log("Chartboost: showing rewarded video at " + location);
			EngineLoop.NextFrame(() => {
				if (didCompleteRewardedVideo != null)
					didCompleteRewardedVideo(location, 1);
			});
		}
	}
}
