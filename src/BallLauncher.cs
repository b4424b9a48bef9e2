using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Throws the sudden death balls into the arena, one per interval, to the left and right in turn.
/// Balls handed over wait hidden in a queue; launching begins when the delay given by
/// StartDelayedSuddenDeath has passed.
/// </summary>
public class BallLauncher : MonoBehaviour
{
	public float interval = 1f;
	public float spedUpInterval = 0.5f;
	public Vector2 launchForce = new Vector2(300f, 600f);

	readonly Queue<GameObject> _queue = new Queue<GameObject>();
	float _currentInterval;
	float _delay;
	float _timer;
	float _side = 1f;

	void Awake()
	{
		_currentInterval = interval;
	}

	public void StartDelayedSuddenDeath(float delay)
	{
		_delay = delay;
		_timer = 0f;
	}

	/// <summary>
	/// Launches faster, until the queue is cleared.
	/// </summary>
	public void SpeedUpSuddenDeath()
	{
		_currentInterval = spedUpInterval;
	}

	public void ClearQueue()
	{
		_queue.Clear();
		_currentInterval = interval;
	}

	/// <summary>
	/// Queues a ball; it stays hidden until its launch.
	/// </summary>
	public void Launch(GameObject ball)
	{
		ball.SetActive(false);
		_queue.Enqueue(ball);
	}

	void Update()
	{
		if (_delay > 0f)
		{
			_delay -= Time.deltaTime;
			return;
		}

		_timer -= Time.deltaTime;
		while (_timer <= 0f && _queue.Count > 0)
		{
			GameObject ball = _queue.Dequeue();
			if (ball == null)
			{
				continue;
			}

			ball.SetActive(true);
			Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
			if (body != null)
			{
				body.AddForce(new Vector2(launchForce.x * _side, launchForce.y));
			}
			_side = -_side;
			_timer = _currentInterval;
		}
	}
}
