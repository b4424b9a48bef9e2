using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the menu drones (DroneMenuItem). Each drone is a child of this object named after its
/// DroneType ("Casino", "IAP", ...). A layout gives the x positions of the slots drones enter into.
/// </summary>
public class DroneMenuHandler : MonoBehaviour
{
	public enum DroneType
	{
		Casino,
		Replay,
		IAP,
		LeagueStarLost,
		LeagueStatus,
		RewardNormal,
		RewardBig
	}

	/// <summary>
	/// Slot x positions (local) per layout: 0 one drone in the middle, 1 two drones, 2 the two
	/// reward drones, 3 one reward drone, 4 two drones on a 4:3 screen.
	/// </summary>
	static readonly float[][] Layouts =
	{
		new float[] { 0f },
		new float[] { -250f, 250f },
		new float[] { -220f, 220f },
		new float[] { 0f },
		new float[] { -180f, 180f }
	};

	int _layoutIndex;
	// Drones keep being found after a menu reparents them (MainIAPMenu moves them).
	readonly Dictionary<DroneType, GameObject> _drones = new Dictionary<DroneType, GameObject>();

	public void SetLayoutIndex(int index)
	{
		_layoutIndex = index;
	}

	/// <summary>The drone of that type (child named after the type), or null when there is none.</summary>
	public GameObject GetDroneObject(DroneType type)
	{
		GameObject drone;
		if (_drones.TryGetValue(type, out drone) && drone != null)
		{
			return drone;
		}
		Transform t = transform.Find(type.ToString());
		if (t == null)
		{
			Debug.LogError("DroneMenuHandler: no drone named " + type);
			return null;
		}
		_drones[type] = t.gameObject;
		return t.gameObject;
	}

	/// <summary>Flies the drone into a slot of the current layout and returns it.</summary>
	public GameObject EnterMenuItem(DroneType type, int slot)
	{
		GameObject drone = GetDroneObject(type);
		if (drone == null)
		{
			return null;
		}
		float[] slots = Layouts[_layoutIndex];
		if (slot >= slots.Length)
		{
			slot = slots.Length - 1;
		}
		drone.GetComponent<DroneMenuItem>().Enter(new Vector3(slots[slot], 0f, 0f));
		return drone;
	}

	/// <summary>Flies every drone on show off screen.</summary>
	public void HideAllMenuItems()
	{
		foreach (DroneType type in System.Enum.GetValues(typeof(DroneType)))
		{
			Transform t = transform.Find(type.ToString());
			GameObject drone = _drones.ContainsKey(type) ? _drones[type] : (t == null ? null : t.gameObject);
			if (drone != null && drone.activeSelf)
			{
				drone.GetComponent<DroneMenuItem>().Exit();
			}
		}
	}
}
