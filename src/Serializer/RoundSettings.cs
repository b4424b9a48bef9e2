using System;
using System.Collections.Generic;

namespace Serializer
{
	/// <summary>
	/// Round settings a mission puts in place of the arena's own. suddenDeathTypes holds the names
	/// the arena knows: water, staticwater, asteroids, spikes, volcano, cows.
	/// </summary>
	[Serializable]
	public class RoundSettings
	{
		public List<string> suddenDeathTypes;
	}
}
