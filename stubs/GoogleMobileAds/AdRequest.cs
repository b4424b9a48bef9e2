// Stand-in for the Google Mobile Ads Unity plugin's GoogleMobileAds.Api.AdRequest.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
