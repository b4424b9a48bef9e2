using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Serializer;

/// <summary>
/// The challenges the player can get, read from Resources/SportsMissionPool.json. Every mission
/// handed out is a fresh copy, so playing it never changes the pool.
/// </summary>
public class SportsMissionPool
{
	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	private List<DailySportsChallenge> missions;
	private DailySportsChallenge redRivalMission;

	public SportsMissionPool()
	{
		PoolData data = JsonSerializer.Deserialize<PoolData>(Resources.Load<TextAsset>("SportsMissionPool").text, jsonOptions);
		missions = new List<DailySportsChallenge>(data.challenges);
		redRivalMission = data.redRivalChallenge;
	}

	/// <summary>
	/// Shuffles the order in which GetNewMission looks at the challenges.
	/// </summary>
	public void RandomizeMissionPool()
	{
		for (int i = missions.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			DailySportsChallenge temp = missions[i];
			missions[i] = missions[j];
			missions[j] = temp;
		}
	}

	/// <summary>
	/// The first challenge in the pool's order that the player has not had before. Once all have
	/// been had, the first one that is not the player's current challenge.
	/// </summary>
	public DailySportsChallenge GetNewMission()
	{
		GameManager gameManager = SingletonBase<GameManager>.Instance;
		DailySportsChallenge current = gameManager.CurrentSportsMission;
		List<int> previousIds = gameManager.PlayerData.previousDailyChallengesWithId;

		DailySportsChallenge notCurrent = null;
		foreach (DailySportsChallenge mission in missions)
		{
			if (current != null && mission.id == current.id)
			{
				continue;
			}
			if (!previousIds.Contains(mission.id))
			{
				return Copy(mission);
			}
			if (notCurrent == null)
			{
				notCurrent = mission;
			}
		}
		return Copy(notCurrent != null ? notCurrent : missions[0]);
	}

	/// <summary>
	/// The red rival challenge: beat the rival's car. Its id is the template's id plus the car id.
	/// </summary>
	public DailySportsChallenge GetNewRedRivalsMission(int carId, string titleKey, string descriptionKey)
	{
		DailySportsChallenge mission = Copy(redRivalMission);
		mission.id += carId;
		mission.titleKey = titleKey;
		mission.descriptionKey = descriptionKey;

		List<Mission.MissionSetting> settings = new List<Mission.MissionSetting>(mission.missionSettings);
		Mission.MissionSetting rivalCar = new Mission.MissionSetting();
		rivalCar.type = Mission.MissionSettingType.CertainCarForEnemy;
		rivalCar.param = carId.ToString();
		settings.Add(rivalCar);
		mission.missionSettings = settings.ToArray();
		return mission;
	}

	private static DailySportsChallenge Copy(DailySportsChallenge mission)
	{
		DailySportsChallenge copy = JsonSerializer.Deserialize<DailySportsChallenge>(JsonSerializer.Serialize(mission, jsonOptions), jsonOptions);
		copy.active = true;
		copy.Reset();
		return copy;
	}

	[Serializable]
	private class PoolData
	{
		public DailySportsChallenge[] challenges;
		public DailySportsChallenge redRivalChallenge;
	}
}
