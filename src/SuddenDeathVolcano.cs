using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Sudden death: a vent in the middle of the arena's floor throws lava rocks (Resources
/// "SuddenDeath/Lava") up and to the sides, one per interval; they fall back under gravity and
/// burn out on the floor.
/// </summary>
public class SuddenDeathVolcano : MonoBehaviour, ISuddenDeath
{
	public float interval = 0.75f;
	public float launchSpeed = 350f;
	public float gravity = 400f;

	readonly List<GameObject> _rocks = new List<GameObject>();
	readonly List<Vector3> _velocities = new List<Vector3>();
	Arena _arena;
	bool _erupting;
	float _timer;

	void Awake()
	{
		_arena = GetComponent<Arena>();
	}

	public Utils.SuddenDeathType GetSuddenDeathType()
	{
		return Utils.SuddenDeathType.Volcano;
	}

	public void Invoke()
	{
		_erupting = true;
		_timer = 0f;
	}

	/// <summary>
	/// The vent calms down; rocks in the air fall, or go at once when fastRetract is set.
	/// </summary>
	public void Retract(bool fastRetract)
	{
		_erupting = false;
		if (fastRetract)
		{
			Clear();
		}
	}

	public void Stop()
	{
		_erupting = false;
	}

	public void Reset()
	{
		_erupting = false;
		Clear();
	}

	public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
	{
		return positions;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (_erupting && (_timer -= dt) <= 0f)
		{
			_timer = interval;
			Vector3 vent = new Vector3(transform.position.x, _arena.minWaterHeight, 0f);
			GameObject rock = (GameObject)Instantiate(Resources.Load<GameObject>("SuddenDeath/Lava"), vent, Quaternion.identity);
			rock.transform.parent = transform;
			_rocks.Add(rock);
			_velocities.Add(new Vector3(Random.Range(-100, 101) * launchSpeed / 200f, launchSpeed, 0f));
		}

		for (int i = _rocks.Count - 1; i >= 0; i--)
		{
			Vector3 velocity = _velocities[i] + new Vector3(0f, -gravity * dt, 0f);
			_velocities[i] = velocity;
			Transform rock = _rocks[i].transform;
			rock.position = rock.position + velocity * dt;
			if (velocity.y < 0f && rock.position.y <= _arena.minWaterHeight)
			{
				Destroy(rock.gameObject);
				_rocks.RemoveAt(i);
				_velocities.RemoveAt(i);
			}
		}
	}

	void Clear()
	{
		foreach (GameObject rock in _rocks)
		{
			Destroy(rock);
		}
		_rocks.Clear();
		_velocities.Clear();
	}
}
