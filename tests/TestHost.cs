// Starts the game for a test the way the host does: a fresh engine, a new save folder, the Menu scene.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public static class TestHost
{
	/// <summary>Empties the world, points the save at a new folder (or dir, for a restart) and loads "Menu" as the host does.</summary>
	public static string Start (bool debug = false, string dir = null)
	{
		EngineLoop.Reset ();
		Firebase.Analytics.FirebaseAnalytics.Logged.Clear ();
		AppsFlyer.Logged.Clear ();
		dir = dir ?? Path.Combine (Path.GetTempPath (), "game-test-" + Path.GetRandomFileName ());
		Directory.CreateDirectory (dir);
		Application.persistentDataPath = dir;
		Debug.isDebugBuild = debug;
		Program.Start ();
		return dir;
	}

	/// <summary>Runs host command lines (tick, click, call, trigger, pref, show).</summary>
	public static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Program.Run (line);
	}

	public static GameObject Find (string path)
	{
		return Program.Find (path);
	}
}
