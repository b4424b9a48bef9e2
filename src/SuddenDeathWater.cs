using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sudden death: water rises from the arena's minWaterHeight to its maxWaterHeight and draws back
/// again. Static water does not rise: it stands at the top as soon as it starts. The water is a
/// child on the Water layer (Resources "SuddenDeath/Water"); its y is the water level.
/// </summary>
public class SuddenDeathWater : MonoBehaviour, ISuddenDeath
{
	public enum WaterType
	{
		Clear,
		Muddy
	}

	public bool isStatic;
	public float riseSpeed = 20f;
	public float retractSpeed = 60f;

	Arena _arena;
	GameObject _water;
	float _level;
	float _target;
	float _speed;

	void Awake()
	{
		_arena = GetComponent<Arena>();
		_water = (GameObject)Instantiate(Resources.Load<GameObject>("SuddenDeath/Water"), transform.position, Quaternion.identity);
		_water.name = "SuddenDeathWater";
		_water.layer = LayerMask.NameToLayer("Water");
		_water.transform.parent = transform;
		Reset();
	}

	public Utils.SuddenDeathType GetSuddenDeathType()
	{
		return isStatic ? Utils.SuddenDeathType.StaticWater : Utils.SuddenDeathType.Water;
	}

	public void Invoke()
	{
		_water.SetActive(true);
		_target = _arena.maxWaterHeight;
		_speed = riseSpeed;
		if (isStatic)
		{
			SetLevel(_target);
		}
	}

	public void Retract(bool fastRetract)
	{
		_target = _arena.minWaterHeight;
		_speed = retractSpeed;
		if (fastRetract)
		{
			SetLevel(_target);
		}
	}

	public void Stop()
	{
		_target = _level;
	}

	public void Reset()
	{
		SetLevel(_arena.minWaterHeight);
		_target = _level;
		_water.SetActive(false);
	}

	/// <summary>
	/// Spawn points under the water are not free.
	/// </summary>
	public List<Vector3> GetFreeSpawnPositions(List<Vector3> positions)
	{
		if (!_water.activeSelf)
		{
			return positions;
		}
		return positions.FindAll(position => position.y > _level);
	}

	void Update()
	{
		if (_level == _target)
		{
			return;
		}

		float step = _speed * Time.deltaTime;
		SetLevel(System.Math.Abs(_target - _level) <= step ? _target : _level + System.Math.Sign(_target - _level) * step);
		if (_level == _arena.minWaterHeight && _target == _level)
		{
			_water.SetActive(false);
		}
	}

	void SetLevel(float level)
	{
		_level = level;
		Vector3 position = _water.transform.position;
		_water.transform.position = new Vector3(position.x, level, position.z);
	}
}
