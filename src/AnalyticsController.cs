using System.Collections.Generic;

/// <summary>
/// Game events with categories and named parameters. Each event goes to AnalyticsManager as an
/// event with parameter rows, so it reaches every analytics wrapper (Firebase).
/// </summary>
public static class AnalyticsController
{
	/// <summary>
	/// The categories are sent joined with commas as the parameter "categories", followed by one
	/// parameter per entry of parameters. An event with neither is sent bare.
	/// </summary>
	public static void Event(string eventName, string[] categories, Dictionary<string, string> parameters = null)
	{
		bool hasCategories = categories != null && categories.Length > 0;
		int count = (hasCategories ? 1 : 0) + (parameters != null ? parameters.Count : 0);
		if (count == 0)
		{
			SingletonBase<AnalyticsManager>.Instance.LogEvent(eventName);
			return;
		}

		string[,] rows = new string[count, 2];
		int row = 0;
		if (hasCategories)
		{
			rows[row, 0] = "categories";
			rows[row, 1] = string.Join(",", categories);
			row++;
		}
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> p in parameters)
			{
				rows[row, 0] = p.Key;
				rows[row, 1] = p.Value;
				row++;
			}
		}
		SingletonBase<AnalyticsManager>.Instance.LogEvent(eventName, rows);
	}
}
