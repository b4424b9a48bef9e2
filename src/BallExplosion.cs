using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blows a ball up: the bodies of cars, helmets and other balls around it are pushed away, harder
/// the nearer they are, and the ball disappears.
/// </summary>
public class BallExplosion : MonoBehaviour
{
	public float radius = 150f;

	public void Explode(float force)
	{
		int layerMask = 1 << LayerMask.NameToLayer("Cars") | 1 << LayerMask.NameToLayer("Helmets") |
		                1 << LayerMask.NameToLayer("FloatingVehicle") | 1 << LayerMask.NameToLayer("Football");
		Vector3 centre = transform.position;
		HashSet<Rigidbody2D> pushed = new HashSet<Rigidbody2D>();
		foreach (Collider2D hit in Physics2D.OverlapCircleAll(centre, radius, layerMask))
		{
			Rigidbody2D body = hit.GetComponentInParent<Rigidbody2D>();
			if (body == null || body.gameObject == gameObject || !pushed.Add(body))
			{
				continue;
			}

			Vector2 away = body.transform.position - centre;
			float distance = away.magnitude;
			if (distance < 0.01f)
			{
				away = new Vector2(0f, 1f);
				distance = 1f;
			}
			float strength = force * System.Math.Max(0f, 1f - distance / radius) / distance;
			body.AddForce(new Vector2(away.x * strength, away.y * strength));
		}

		gameObject.SetActive(false);
	}
}
