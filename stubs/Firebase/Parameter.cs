// Stand-in for the Firebase Unity SDK's Firebase.Analytics.Parameter (one named event parameter).
using System.Globalization;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string name;
		internal readonly string value;

		public Parameter(string parameterName, string parameterValue)
		{
			name = parameterName;
			value = parameterValue;
		}

		public Parameter(string parameterName, long parameterValue)
			: this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture))
		{
		}
	}
}
