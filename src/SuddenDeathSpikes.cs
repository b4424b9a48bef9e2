using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sudden death: a row of spikes (Resources "SuddenDeath/Spike") rises out of the arena's floor
/// and sinks back into it.
/// </summary>
public class SuddenDeathSpikes : MonoBehaviour, ISuddenDeath
{
	public int count = 7;
	public float spikeHeight = 30f;
	public float speed = 40f;

	readonly List<GameObject> _spikes = new List<GameObject>();
	Arena _arena;
	float _height;
	float _target;

	void Awake()
	{
		_arena = GetComponent<Arena>();
	}

	public Utils.SuddenDeathType GetSuddenDeathType()
	{
		return Utils.SuddenDeathType.Spikes;
	}

	public void Invoke()
	{
		if (_spikes.Count == 0)
		{
			float spacing = Utils.GlobalConstants.LevelWidthInPixels / (float)count;
			for (int i = 0; i < count; i++)
			{
				Vector3 position = transform.position + new Vector3(-Utils.GlobalConstants.LevelWidthInPixels / 2f + spacing * (i + 0.5f), 0f, 0f);
				GameObject spike = (GameObject)Instantiate(Resources.Load<GameObject>("SuddenDeath/Spike"), position, Quaternion.identity);
				spike.transform.parent = transform;
				_spikes.Add(spike);
			}
			SetHeight(0f);
		}
		_target = spikeHeight;
	}

	public void Retract(bool fastRetract)
	{
		_target = 0f;
		if (fastRetract)
		{
			SetHeight(0f);
		}
	}

	public void Stop()
	{
		_target = _height;
	}

	public void Reset()
	{
		foreach (GameObject spike in _spikes)
		{
			Destroy(spike);
		}
		_spikes.Clear();
		_height = 0f;
		_target = 0f;
	}

	/// <summary>
	/// While the spikes are out, a spawn point on the floor right over a spike is not free.
	/// </summary>
	public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
	{
		if (_height <= 0f)
		{
			return positions;
		}
		return positions.FindAll(position => _spikes.TrueForAll(spike =>
			System.Math.Abs(spike.transform.position.x - position.x) > 20f || position.y > _arena.minWaterHeight + _height + 30f));
	}

	void Update()
	{
		if (_spikes.Count == 0 || _height == _target)
		{
			return;
		}
		float step = speed * Time.deltaTime;
		SetHeight(System.Math.Abs(_target - _height) <= step ? _target : _height + System.Math.Sign(_target - _height) * step);
	}

	/// <summary>
	/// Height 0 is a spike's tip at the floor (the arena's minWaterHeight).
	/// </summary>
	void SetHeight(float height)
	{
		_height = height;
		foreach (GameObject spike in _spikes)
		{
			Vector3 position = spike.transform.position;
			spike.transform.position = new Vector3(position.x, _arena.minWaterHeight - spikeHeight + height, position.z);
		}
	}
}
