using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Sudden death: rocks (Resources "SuddenDeath/Asteroid") fall from above the arena at random
/// places, one per interval, and break on the ground.
/// </summary>
public class SuddenDeathAsteroids : MonoBehaviour, ISuddenDeath
{
	public float interval = 1.5f;
	public float fallSpeed = 200f;

	readonly List<GameObject> _asteroids = new List<GameObject>();
	Arena _arena;
	bool _running;
	float _timer;

	void Awake()
	{
		_arena = GetComponent<Arena>();
	}

	public Utils.SuddenDeathType GetSuddenDeathType()
	{
		return Utils.SuddenDeathType.Asteroids;
	}

	public void Invoke()
	{
		_running = true;
		_timer = 0f;
	}

	/// <summary>
	/// No more rocks fall; those in the air land, or go at once when fastRetract is set.
	/// </summary>
	public void Retract(bool fastRetract)
	{
		_running = false;
		if (fastRetract)
		{
			Clear();
		}
	}

	public void Stop()
	{
		_running = false;
	}

	public void Reset()
	{
		_running = false;
		Clear();
	}

	public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
	{
		return positions;
	}

	void Update()
	{
		if (_running && (_timer -= Time.deltaTime) <= 0f)
		{
			_timer = interval;
			int halfWidth = Utils.GlobalConstants.LevelWidthInPixels / 2;
			Vector3 position = transform.position + new Vector3(Random.Range(-halfWidth, halfWidth + 1), Utils.GlobalConstants.LevelHeightInPixels / 2f, 0f);
			GameObject asteroid = (GameObject)Instantiate(Resources.Load<GameObject>("SuddenDeath/Asteroid"), position, Quaternion.identity);
			asteroid.transform.parent = transform;
			_asteroids.Add(asteroid);
		}

		Vector3 fall = new Vector3(0f, -fallSpeed * Time.deltaTime, 0f);
		for (int i = _asteroids.Count - 1; i >= 0; i--)
		{
			Transform asteroid = _asteroids[i].transform;
			asteroid.position = asteroid.position + fall;
			if (asteroid.position.y <= _arena.minWaterHeight)
			{
				Destroy(asteroid.gameObject);
				_asteroids.RemoveAt(i);
			}
		}
	}

	void Clear()
	{
		foreach (GameObject asteroid in _asteroids)
		{
			Destroy(asteroid);
		}
		_asteroids.Clear();
	}
}
