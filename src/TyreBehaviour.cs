using UnityEngine;

/// <summary>
/// A tyre of a car (tagged "Tyre"). It keeps the tyre's own physics material, so the ice can swap
/// it for a slippery one and put it back afterwards.
/// </summary>
public class TyreBehaviour : MonoBehaviour
{
	public PhysicsMaterial2D originalTyreMaterial;

	void Awake()
	{
		if (originalTyreMaterial == null)
		{
			Collider2D coll = GetComponent<Collider2D>();
			if (coll != null)
			{
				originalTyreMaterial = coll.sharedMaterial;
			}
		}
	}
}
