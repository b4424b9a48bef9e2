// Arenas: the sudden-death hazards of a match, the light-weight mode, and the rules they rest on
// (mirroring, hazard delays and the alarm, the hazards of the data or of a challenge, free spawns).
using System.Linq;
using System.Reflection;
using Serializer;
using UnityEngine;
using Utils;
using Xunit;

public class ArenaTests
{
	/// <summary>
	/// Sets the flag in Awake, which runs when the component is added, so it already holds when
	/// Load below instantiates the arena.
	/// </summary>
	class MirroredScene : BaseScene
	{
		void Awake ()
		{
			LevelMirrored = true;
		}
	}

	/// <summary>An arena of the data, as a match loads it, with its Start run.</summary>
	static Arena Load (int id)
	{
		// Instantiates a copy, so the level object held by GameManager stays unchanged for later
		// loads. The one tick lets Start run.
		Arena arena = Object.Instantiate (GameManager.Instance.GetLevel (id));
		arena.Init ();
		TestHost.Run ("tick");
		return arena;
	}

	/// <summary>
	/// Tolerance of 0.01 in distance, since world positions are composed through float rotations
	/// and scales.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True ((expected - actual).magnitude < 0.01f, expected + " " + actual);
	}

	static SuddenDeathType[] Hazards (Arena arena)
	{
		// Types in the order the hazard components sit on the arena, which the asserts below
		// compare exactly.
		return arena.GetComponents<ISuddenDeath> ().Select (h => h.GetSuddenDeathType ()).ToArray ();
	}

	[Fact]
	public void WaterRisesInTheMatchCarsComeBackAboveItAndItRetracts ()
	{
		TestHost.Start ();
		// A first match is played on the stadium (static water after 12 s), here at the lower quality.
		TestHost.Run ("pref QualityLevel 0", "call Canvas/MenuHandler/Main MainMenu OnClick1P", "tick", "tick");
		Assert.False (TestHost.Find ("Arena/ForegroundClouds").activeSelf);
		GameObject water = TestHost.Find ("Arena/SuddenDeathWater");
		// After 11 s the water is still off; 1.5 s more makes 12.5 s, past the 12 s delay, and the
		// water is on at its full level.
		TestHost.Run ("tick 11");
		Assert.False (water.activeSelf);
		TestHost.Run ("tick 1.5");
		Assert.True (water.activeSelf);
		Assert.Equal (GlobalConstants.DefaultMaxWaterLevel, water.transform.position.y);

		// The car leaves the bounds while the water is up and comes back at Spawn3.
		TestHost.Run ("trigger exit Arena/Bounds Car1/TyreBack", "tick");
		Near (TestHost.Find ("Arena/Spawn3").transform.position, TestHost.Find ("Car1").transform.position);

		// A goal retracts the water within 4 s; 14 s later it has risen again, so the delay
		// restarts after each goal.
		TestHost.Run ("trigger enter Arena/Goal1 Ball", "tick 4");
		Assert.False (water.activeSelf);
		TestHost.Run ("tick 14");
		Assert.True (water.activeSelf);
	}

	[Fact]
	public void RotatedArenaKeepsEachPlayersSpawnOnItsSide ()
	{
		TestHost.Start ();
		new GameObject ("Scene").AddComponent<MirroredScene> ();
		Arena park = Load (113);
		// In the mirrored arena 113, P1 spawns at x = -150 and P2 at x = 150, and Spawn3 is turned
		// to x = 80. Arena 51, not marked Rotate, keeps Spawn3 at x = -80.
		Near (new Vector3 (-150f, -120f, 0f), park.SpawnPositionP1);
		Near (new Vector3 (150f, -120f, 0f), park.SpawnPositionP2);
		Near (new Vector3 (80f, 20f, 0f), park.transform.Find ("Spawn3").position);
		// Only arenas marked Rotate turn.
		Near (new Vector3 (-80f, 20f, 0f), Load (51).transform.Find ("Spawn3").position);
	}

	[Fact]
	public void HazardsStartAfterTheirDelaysWithOneAlarm ()
	{
		TestHost.Start ();
		new GameObject ("Scene").AddComponent<BaseScene> ();
		Arena park = Load (113);
		FieldInfo alarm = typeof (Arena).GetField ("_suddenDeathAlarmPlayed", BindingFlags.NonPublic | BindingFlags.Instance);
		// As the calls show, water starts once the argument reaches 0 and asteroids once it
		// reaches -5; -4.9 adds nothing. The alarm flag is set only with the first hazard.
		Assert.Empty (park.TryActivateSuddenDeath (0.5f));
		Assert.False ((bool)alarm.GetValue (park));
		Assert.Equal (new[] { SuddenDeathType.Water }, park.TryActivateSuddenDeath (0f));
		Assert.True ((bool)alarm.GetValue (park));
		Assert.Empty (park.TryActivateSuddenDeath (-4.9f));
		Assert.Equal (new[] { SuddenDeathType.Asteroids }, park.TryActivateSuddenDeath (-5f));
		park.RetractSuddenDeath (false);
		// The flag is cleared by reflection so that the next call can be seen setting it again.
		// With both thresholds already passed at -5, both hazards start in one call, water first.
		alarm.SetValue (park, false);
		Assert.Equal (new[] { SuddenDeathType.Water, SuddenDeathType.Asteroids }, park.TryActivateSuddenDeath (-5f));
		Assert.True ((bool)alarm.GetValue (park));
	}

	[Fact]
	public void HazardsComeFromTheDataOrTheChallengeAndWaterCoversSpawns ()
	{
		TestHost.Start ();
		new GameObject ("Scene").AddComponent<BaseScene> ();
		// Arena 67's data lists Volcano, then Spikes.
		Assert.Equal (new[] { SuddenDeathType.Volcano, SuddenDeathType.Spikes }, Hazards (Load (67)));

		Arena lake = Load (51);
		// Arena 51 has 4 free spawns. With the water risen for 5 s, only the 2 above
		// DefaultMaxWaterLevel stay free, and ResetSuddenDeath brings back all 4.
		Assert.Equal (4, lake.GetFreeSpawnPositions ().Count);
		lake.TryActivateSuddenDeath (0f);
		TestHost.Run ("tick 5");
		Assert.True (lake.GetFreeSpawnPositions ().All (p => p.y > GlobalConstants.DefaultMaxWaterLevel));
		Assert.Equal (2, lake.GetFreeSpawnPositions ().Count);
		lake.ResetSuddenDeath ();
		Assert.Equal (4, lake.GetFreeSpawnPositions ().Count);

		// The challenge names hazards as lowercase strings; "staticwater" becomes a
		// SuddenDeathWater with isStatic set. The mission is cleared right after the load, so only
		// that one arena sees the override.
		GameManager.Instance.currentMission = new DailySportsChallenge {
			active = true, roundSettingsOverride = new RoundSettings { suddenDeathTypes = new System.Collections.Generic.List<string> { "cows", "staticwater" } } };
		Arena overridden = Load (67);
		GameManager.Instance.currentMission = null;
		Assert.Equal (new[] { SuddenDeathType.Cows, SuddenDeathType.StaticWater }, Hazards (overridden));
		Assert.True (overridden.GetComponents<SuddenDeathWater> ().Single ().isStatic);
	}
}
