using System;

namespace Serializer
{
	/// <summary>
	/// A challenge from the sports mission pool (a daily challenge or a red rival). One of its tags
	/// picks the sport, and requirement is the number of goals that wins a match.
	/// </summary>
	[Serializable]
	public class DailySportsChallenge : Mission
	{
		public SportsMissionTags[] tags = new SportsMissionTags[] { SportsMissionTags.AnySport };
		public int requirement = 3;
	}
}
