// Stand-in for the Unity Ads package's UnityEngine.Advertisements.ShowOptions.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}
}
