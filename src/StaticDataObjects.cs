using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The car and level templates, built from Resources/Cars and Resources/Levels. Each template is a
/// prefab (an asset outside the scene): a CarBehavior with two tyres, or an Arena with its Spawn1,
/// Spawn2 and LightSpawn children. Cars are listed by id, and car i has id i, so the per-car lists
/// of the save line up with this array.
/// </summary>
public static class StaticDataObjects
{
	public static CarBehavior[] Cars;
	public static Arena[] Levels;

	static StaticDataObjects()
	{
		Load();
	}

	static readonly JsonSerializerOptions Options = new JsonSerializerOptions
	{
		IncludeFields = true,
		Converters = { new JsonStringEnumConverter() }
	};

	/// <summary>
	/// Builds the templates again (for instance after the engine's world was emptied).
	/// </summary>
	public static void Load()
	{
		CarData[] cars = JsonSerializer.Deserialize<CarData[]>(Resources.Load<TextAsset>("Cars").text, Options);
		Cars = new CarBehavior[cars.Length];
		for (int i = 0; i < cars.Length; i++)
		{
			Cars[i] = BuildCar(cars[i]);
		}

		LevelData[] levels = JsonSerializer.Deserialize<LevelData[]>(Resources.Load<TextAsset>("Levels").text, Options);
		Levels = new Arena[levels.Length];
		for (int i = 0; i < levels.Length; i++)
		{
			Levels[i] = BuildLevel(levels[i]);
		}
	}

	/// <summary>
	/// True when the templates exist and were not destroyed.
	/// </summary>
	public static bool IsLoaded()
	{
		return Cars != null && Cars.Length > 0 && Cars[0] != null && Levels != null && Levels.Length > 0 && Levels[0] != null;
	}

	static CarBehavior BuildCar(CarData data)
	{
		GameObject go = EngineLoop.NewPrefab("Car_" + data.nameKey);
		CarBehavior car = go.AddComponent<CarBehavior>();
		car.id = data.id;
		car.nameKey = data.nameKey;
		car.localizationKey = data.localizationKey;
		car.theme = data.theme;
		car.unlockedBy = data.unlockedBy;
		car.maxHandlingLevel = data.maxHandlingLevel;
		car.maxDensityLevel = data.maxDensityLevel;
		car.maxVelocityLevel = data.maxVelocityLevel;

		AddChild(go, "TyreBack", new Vector3(-0.8f, -0.4f, 0f));
		AddChild(go, "TyreFront", new Vector3(0.8f, -0.4f, 0f));
		foreach (Transform tyre in go.transform)
		{
			tyre.gameObject.tag = "Tyre";
			tyre.gameObject.layer = LayerMask.NameToLayer("Cars");
			tyre.gameObject.AddComponent<Collider2D>();
			tyre.gameObject.AddComponent<TyreBehaviour>();
		}
		return car;
	}

	static Arena BuildLevel(LevelData data)
	{
		GameObject go = EngineLoop.NewPrefab("Level_" + data.id);
		Arena arena = go.AddComponent<Arena>();
		arena.id = data.id;
		arena.nameKey = data.nameKey;
		arena.theme = data.theme;
		arena.unlockedBy = data.unlockedBy;
		arena.mirroringType = data.mirroringType;
		arena.allowedInMultiplayer = data.allowedInMultiplayer;
		arena.aiMinDifficulty = data.aiMinDifficulty;
		arena.suddenDeathTime = data.suddenDeathTime;
		arena.overrideSuddenDeathTime = data.overrideSuddenDeathTime;
		arena.suddenDeathTypes = data.suddenDeathTypes.ToArray();
		arena.suddenDeathDelays = data.suddenDeathDelays.ToArray();

		AddChild(go, "Spawn1", ToVector(data.spawn1));
		AddChild(go, "Spawn2", ToVector(data.spawn2));
		// Further spawn points, for cars that come back while a hazard covers their own spawn.
		for (int i = 0; i < data.spawns.Count; i++)
		{
			AddChild(go, "Spawn" + (i + 3), ToVector(data.spawns[i]));
		}
		AddChild(go, "LightSpawn", ToVector(data.lightSpawn));
		// Arena.LightWeight switches these off.
		AddChild(go, "ForegroundClouds", Vector3.zero);
		if (data.theme == Utils.LevelTheme.Icehockey)
		{
			AddChild(go, "SnowFlake", Vector3.zero);
		}
		return arena;
	}

	static void AddChild(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = EngineLoop.NewPrefab(name);
		child.transform.SetParent(parent.transform, false);
		child.transform.localPosition = localPosition;
	}

	static Vector3 ToVector(float[] xyz)
	{
		return new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0f);
	}

	class CarData
	{
		public int id;
		public string nameKey;
		public string localizationKey;
		public Utils.LevelTheme theme;
		public Utils.UnlockedBy unlockedBy;
		public int maxHandlingLevel;
		public int maxDensityLevel;
		public int maxVelocityLevel;
	}

	class LevelData
	{
		public int id;
		public string nameKey;
		public Utils.LevelTheme theme;
		public Utils.UnlockedBy unlockedBy;
		public Utils.LevelMirroringType mirroringType;
		public bool allowedInMultiplayer;
		public int aiMinDifficulty = 1;
		public float suddenDeathTime = 10f;
		public bool overrideSuddenDeathTime;
		public List<Utils.SuddenDeathType> suddenDeathTypes = new List<Utils.SuddenDeathType>();
		public List<Arena.SuddenDeathDelay> suddenDeathDelays = new List<Arena.SuddenDeathDelay>();
		// In the arena's units (Utils.GlobalConstants): on the floor, above minWaterHeight.
		public float[] spawn1 = { -150f, -120f };
		public float[] spawn2 = { 150f, -120f };
		public List<float[]> spawns = new List<float[]> { new[] { -80f, 20f }, new[] { 80f, 20f } };
		public float[] lightSpawn = { 0f, 5f, -2f };
	}
}
