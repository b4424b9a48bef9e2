using System;
using System.Text.Json.Serialization;

namespace Serializer
{
	/// <summary>
	/// A challenge the player plays: what ends it (every end condition must reach its amount), the
	/// settings the match is set up with, and an optional override of the arena's round settings.
	/// Plain data, saved inside the player data as JSON.
	/// </summary>
	[Serializable]
	public class Mission
	{
		public int id;
		public string titleKey;
		public string descriptionKey;
		public bool active;
		public EndCondition[] endConditions = new EndCondition[0];
		public MissionSetting[] missionSettings = new MissionSetting[0];
		public RoundSettings roundSettingsOverride;

		/// <summary>
		/// Clears the progress of every end condition, so the mission starts over.
		/// </summary>
		public void Reset()
		{
			foreach (EndCondition endCondition in endConditions)
			{
				endCondition.progress = 0;
			}
		}

		/// <summary>
		/// Adds amount to the progress of every end condition of this type.
		/// </summary>
		public void IncreaseEndCondition(EndConditionType type, int amount)
		{
			foreach (EndCondition endCondition in endConditions)
			{
				if (endCondition.type == type)
				{
					endCondition.progress += amount;
				}
			}
		}

		/// <summary>
		/// True when every end condition has reached its required amount. A mission without end
		/// conditions can not be completed.
		/// </summary>
		public bool IsCompleted()
		{
			if (endConditions.Length == 0)
			{
				return false;
			}

			foreach (EndCondition endCondition in endConditions)
			{
				if (endCondition.progress < endCondition.amountRequired)
				{
					return false;
				}
			}
			return true;
		}

		[Serializable]
		public class EndCondition
		{
			public EndConditionType type;
			public int amountRequired = 1;
			public int progress;
		}

		[JsonConverter(typeof(JsonStringEnumConverter))]
		public enum EndConditionType
		{
			FootballWinMatches,
			FootballFlawlessVictory
		}

		/// <summary>
		/// param is read by the match setup: a car id, a scale ("0.7"), a ball type number, a car
		/// count, or "x-y" car counts for XVsY. SuddenDeathImmediately takes none.
		/// </summary>
		[Serializable]
		public class MissionSetting
		{
			public MissionSettingType type;
			public string param;
		}

		[JsonConverter(typeof(JsonStringEnumConverter))]
		public enum MissionSettingType
		{
			OneVsX,
			XVsX,
			XVsY,
			SpecialBall,
			SuddenDeathImmediately,
			CertainCarForEnemy,
			CertainCarForYou,
			ScaleCars,
			ScaleCarForEnemy,
			ScaleCarForYou,
			ScaleBalls
		}
	}
}
