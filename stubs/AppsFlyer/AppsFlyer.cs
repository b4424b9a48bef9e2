// Stand-in for the AppsFlyer Unity plugin's static AppsFlyer API: records each event in Logged
// and prints it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppsFlyer
{
	/// <summary>Every tracked event, oldest first.</summary>
	public static readonly List<(string name, Dictionary<string, string> parameters)> Logged = new List<(string name, Dictionary<string, string> parameters)>();

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		var parameters = new Dictionary<string, string>(eventValues);
		Logged.Add((eventName, parameters));
		Debug.Log("AppsFlyer event " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
	}
}
