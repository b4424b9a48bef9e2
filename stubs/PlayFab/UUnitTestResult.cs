// Stand-in for PlayFab's UUnit PlayFab.UUnit.UUnitTestResult: the counts and failures of a suite run.
using System.Collections.Generic;

namespace PlayFab.UUnit
{
	public class UUnitTestResult
	{
		int run;
		int passed;
		readonly List<string> failures = new List<string>();

		internal void Passed()
		{
			run++;
			passed++;
		}

		internal void Failed(string testName, string message)
		{
			run++;
			failures.Add(testName + ": " + message);
		}

		/// <summary>E.g. "3 tests run, 2 passed, 1 failed", then one line per failure.</summary>
		public string Summary()
		{
			string summary = run + " tests run, " + passed + " passed, " + failures.Count + " failed";
			foreach (string failure in failures)
				summary += "\n" + failure;
			return summary;
		}
	}
}
