// Stand-in for the Firebase Unity SDK's Firebase.Analytics.FirebaseAnalytics: records each event
// with its parameters in Logged (values as invariant-culture text) and prints it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public sealed class FirebaseAnalytics
	{
		public static string EventSelectContent { get { return "select_content"; } }
		public static string EventSpendVirtualCurrency { get { return "spend_virtual_currency"; } }
		public static string ParameterContentType { get { return "content_type"; } }
		public static string ParameterItemId { get { return "item_id"; } }
		public static string ParameterItemName { get { return "item_name"; } }
		public static string ParameterValue { get { return "value"; } }
		public static string ParameterVirtualCurrencyName { get { return "virtual_currency_name"; } }

		/// <summary>Every logged event, oldest first.</summary>
		public static readonly List<(string name, Dictionary<string, string> parameters)> Logged = new List<(string name, Dictionary<string, string> parameters)>();

		public static void LogEvent(string name)
		{
			LogEvent(name, new Parameter[0]);
		}

		public static void LogEvent(string name, string parameterName, double parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture)));
		}

		public static void LogEvent(string name, string parameterName, long parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			var values = new Dictionary<string, string>();
			foreach (Parameter parameter in parameters)
				values[parameter.name] = parameter.value;
			// The real SDK sends the event to Firebase and keeps no list. Here it only lands in
			// Logged and the log, and a repeated parameter name keeps its last value.
			Logged.Add((name, values));
			Debug.Log("Firebase event " + name + " {" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
