using UnityEngine;

/// <summary>
/// The arena's play area. A car that leaves it is respawned, the match ball is put back in play,
/// and a sudden death ball is destroyed.
/// </summary>
public class OutOfBoundsTrigger : MonoBehaviour
{
	// A car leaves through several colliders (body, tyres); only its first exit counts.
	CarBehavior _lastCar;

	void OnTriggerExit2D(Collider2D other)
	{
		FootballScene scene = FindObjectOfType<FootballScene>();
		CarBehavior car = other.GetComponentInParent<CarBehavior>();
		if (car != null)
		{
			if (car != _lastCar)
			{
				_lastCar = car;
				scene.CarOutOfBounds(car.transform);
			}
			return;
		}

		Football ball = other.GetComponentInParent<Football>();
		if (ball == null || !ball.gameObject.activeInHierarchy)
		{
			return;
		}

		if (ball.gameObject == FindObjectOfType<ScoreCounter>().ball)
		{
			scene.BallOutOfBounds();
		}
		else
		{
			Destroy(ball.gameObject);
		}
	}
}
