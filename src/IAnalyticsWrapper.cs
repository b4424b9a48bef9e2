/// <summary>
/// One analytics backend that AnalyticsManager fans its logging calls out to.
/// </summary>
public interface IAnalyticsWrapper
{
	void LogEvent(string name);
	void LogEvent(string name, string[,] parameters);
	void LogEvent(string name, string paramName, double param);
	void LogEvent(string name, string paramName, float param);
	void LogEvent(string name, string paramName, long param);
	void LogEvent(string name, string paramName, int param);
	void LogEventMenuEntered(string menu);
	void LogEventSeasonEnd(string rank);
	/// <summary>
	/// The defaults reach each backend as plain values, so a backend can't tell an omitted
	/// parameter from one passed equal to its default.
	/// </summary>
	void LogEventCustom(AnalyticsManager.SportsCustomEventType type, int paramInt = -1, float paramFloat = -1, string paramString = "");
	void LogEventCoinsSpent(string eventName, int value);
	void LogEventTicketsSpent(string eventName, int value);
}
