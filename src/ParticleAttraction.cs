using UnityEngine;

/// <summary>
/// Sits on the flying-coins particles of a coin meter and holds the point they are drawn to
/// (target, by default the sibling "CoinMeter"). RestoreDefaultPosition puts that point back where
/// it was first seen, after something moved it.
/// </summary>
public class ParticleAttraction : MonoBehaviour
{
	public Transform target;

	bool _defaultKnown;
	Vector3 _defaultPosition;

	void Awake()
	{
		KeepDefault();
	}

	public void RestoreDefaultPosition()
	{
		KeepDefault();
		if (target != null)
		{
			target.localPosition = _defaultPosition;
		}
	}

	void KeepDefault()
	{
		if (_defaultKnown)
		{
			return;
		}
		if (target == null && transform.parent != null)
		{
			target = transform.parent.Find("CoinMeter");
		}
		if (target != null)
		{
			_defaultPosition = target.localPosition;
			_defaultKnown = true;
		}
	}
}
