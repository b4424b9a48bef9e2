// Stand-in for the Unity Ads package (UnityEngine.Advertisements.Advertisement, 2.x/3.x API).
// Treated as initialised: an ad is ready unless a test sets Unavailable. Show plays the ad and
// reports a full view on the next frame, after Show has returned.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>A test sets this to make Unity Ads not ready.</summary>
		public static bool Unavailable;

		public static bool IsReady()
		{
			return !Unavailable;
		}

		/// <summary>A null placement id means the default placement.</summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = IsReady() ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("Unity Ads: show " + (placementId ?? "default placement") + ": " + result);
			if (showOptions != null && showOptions.resultCallback != null)
				EngineLoop.NextFrame(() => showOptions.resultCallback(result));
		}
	}
}
