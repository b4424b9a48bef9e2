// Stand-in for the Google Mobile Ads Unity plugin's GoogleMobileAds.Api.Reward.
using System;

namespace GoogleMobileAds.Api
{
	public class Reward : EventArgs
	{
		public double Amount { get; private set; }

		public Reward(double amount)
		{
			Amount = amount;
		}
	}
}
