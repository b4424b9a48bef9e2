using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Sudden death: cows (Resources "SuddenDeath/Cow") float down on parachutes at random places, one
/// per interval, and stay where they land. Taken back, they float up and away.
/// </summary>
public class SuddenDeathCows : MonoBehaviour, ISuddenDeath
{
	public float interval = 2f;
	public float fallSpeed = 80f;

	readonly List<GameObject> _cows = new List<GameObject>();
	Arena _arena;
	bool _dropping;
	bool _leaving;
	float _timer;

	void Awake()
	{
		_arena = GetComponent<Arena>();
	}

	public Utils.SuddenDeathType GetSuddenDeathType()
	{
		return Utils.SuddenDeathType.Cows;
	}

	public void Invoke()
	{
		_dropping = true;
		_leaving = false;
		_timer = 0f;
	}

	public void Retract(bool fastRetract)
	{
		_dropping = false;
		_leaving = true;
		if (fastRetract)
		{
			Clear();
		}
	}

	public void Stop()
	{
		_dropping = false;
	}

	public void Reset()
	{
		_dropping = false;
		_leaving = false;
		Clear();
	}

	/// <summary>
	/// A spawn point right where a cow stands on the floor is not free.
	/// </summary>
	public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
	{
		return positions.FindAll(position => _cows.TrueForAll(cow =>
			cow.transform.position.y > _arena.minWaterHeight || System.Math.Abs(cow.transform.position.x - position.x) > 40f));
	}

	void Update()
	{
		float top = transform.position.y + Utils.GlobalConstants.LevelHeightInPixels / 2f;
		if (_dropping && (_timer -= Time.deltaTime) <= 0f)
		{
			_timer = interval;
			int halfWidth = Utils.GlobalConstants.LevelWidthInPixels / 2;
			Vector3 position = new Vector3(transform.position.x + Random.Range(-halfWidth, halfWidth + 1), top, 0f);
			GameObject cow = (GameObject)Instantiate(Resources.Load<GameObject>("SuddenDeath/Cow"), position, Quaternion.identity);
			cow.transform.parent = transform;
			_cows.Add(cow);
		}

		float step = (_leaving ? fallSpeed : -fallSpeed) * Time.deltaTime;
		for (int i = _cows.Count - 1; i >= 0; i--)
		{
			Transform cow = _cows[i].transform;
			float y = System.Math.Max(cow.position.y + step, _arena.minWaterHeight);
			cow.position = new Vector3(cow.position.x, y, cow.position.z);
			if (y > top)
			{
				Destroy(cow.gameObject);
				_cows.RemoveAt(i);
			}
		}
	}

	void Clear()
	{
		foreach (GameObject cow in _cows)
		{
			Destroy(cow);
		}
		_cows.Clear();
	}
}
