// Stand-in for the Google Mobile Ads Unity plugin's GoogleMobileAds.Api.RewardBasedVideoAd
// (the shared rewarded-video singleton of plugins before v5). An ad is loaded once LoadAd has run
// (unless a test sets Unavailable); Show spends it and on the next frame reports OnAdRewarded, then
// OnAdClosed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		/// <summary>A test sets this to make AdMob not ready.</summary>
		public static bool Unavailable;

		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

		public static RewardBasedVideoAd Instance
		{
			get { return instance; }
		}

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		bool loaded;

		RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
			Debug.Log("AdMob: loaded rewarded video " + adUnitId);
		}

		public bool IsLoaded()
		{
			return loaded && !Unavailable;
		}

		public void Show()
		{
			if (!IsLoaded())
			{
				Debug.Log("AdMob: no rewarded video loaded");
				return;
			}
			loaded = false;
			Debug.Log("AdMob: showing rewarded video");
			EngineLoop.NextFrame(() => {
				if (OnAdRewarded != null)
					OnAdRewarded(this, new Reward(1));
				if (OnAdClosed != null)
					OnAdClosed(this, EventArgs.Empty);
			});
		}
	}
}
