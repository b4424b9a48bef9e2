// Stand-in for the Unity Ads package's UnityEngine.Advertisements.ShowResult.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
