using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Questions only an Android device can answer.
	/// </summary>
	public static class AndroidSpecific
	{
		/// <summary>
		/// Whether an app with this package name is installed. The game does not run on Android
		/// here, so no package is ever installed and callers take their web fallback.
		/// </summary>
		public static bool IsAndroidPackageInstalled(string packageName)
		{
			Debug.Log("Not on Android: package " + packageName + " is not installed");
			return false;
		}
	}
}
