using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attribution through AppsFlyer: Initialize reports the launch once per run.
/// </summary>
public class AppsflyerManager
{
	bool _initialized;

	public void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		_initialized = true;
		AppsFlyer.trackRichEvent("af_app_opened", new Dictionary<string, string> { { "version", CurrentBundleVersion.version } });
	}
}
