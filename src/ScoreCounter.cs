using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The balls of a match, beside the match script: the match ball, the sudden death balls and the
/// launcher that throws them in. Balls are the prefabs Resources "Balls/Classic" and
/// "Balls/SuddenDeath", dropped above the middle of the arena.
/// </summary>
public class ScoreCounter : MonoBehaviour
{
	public bool useSuddenDeath = true;
	public bool suddenDeathNow;
	public List<GameObject> spawnedSuddenDeathBalls = new List<GameObject>();

	/// <summary>Holds the BallLauncher; made as a child when the scene sets none.</summary>
	public GameObject ballLauncher;
	public GameObject ball;
	/// <summary>Where the match ball waits, hidden, after a goal (optional).</summary>
	public GameObject ballHiddenPosition;

	/// <summary>A mission's special ball replaces the classic match ball.</summary>
	public bool overrideBall;
	public Football.BallType overrideBallWithThis;

	public float ballDropHeight = 60f;

	void Awake()
	{
		if (ballLauncher == null)
		{
			ballLauncher = new GameObject("BallLauncher");
			ballLauncher.transform.parent = transform;
			ballLauncher.AddComponent<BallLauncher>();
		}
	}

	void Update()
	{
		// A challenge sets its special ball after the round's ball was dropped: that ball is replaced.
		if (overrideBall && ball != null && ball.GetComponent<Football>().type != overrideBallWithThis)
		{
			RespawnBall();
		}
	}

	/// <summary>
	/// An extra ball for sudden death, handed to the launcher, which throws it in.
	/// </summary>
	public GameObject SpawnBall(Football.BallType type)
	{
		GameObject go = CreateBall(type);
		go.name = "SuddenDeathBall";
		ballLauncher.GetComponent<BallLauncher>().Launch(go);
		return go;
	}

	/// <summary>
	/// Puts the match ball, still and visible, back above the middle of the arena; a ball of
	/// another type than the one wanted is replaced.
	/// </summary>
	public void RespawnBall()
	{
		Football.BallType type = overrideBall ? overrideBallWithThis : Football.BallType.Classic;
		if (ball != null)
		{
			Football football = ball.GetComponent<Football>();
			if (football != null && football.type != type)
			{
				Destroy(ball);
				ball = null;
			}
		}

		if (ball == null)
		{
			ball = CreateBall(type);
			ball.name = "Ball";
		}

		ball.transform.position = BallStart();
		Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
		if (body != null)
		{
			body.velocity = new Vector2(0f, 0f);
			body.angularVelocity = 0f;
		}
		ball.SetActive(true);
	}

	GameObject CreateBall(Football.BallType type)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>("Balls/" + type), BallStart(), Quaternion.identity);
		Football football = go.GetComponent<Football>();
		if (football != null)
		{
			football.type = type;
		}

		float scale = GameManager.Instance.matchSettings.ballScale;
		if (scale > 0f)
		{
			go.transform.localScale = Vector3.one * scale;
		}
		return go;
	}

	Vector3 BallStart()
	{
		Arena arena = GetComponent<BaseScene>().mapScript;
		return (arena.SpawnPositionP1 + arena.SpawnPositionP2) * 0.5f + new Vector3(0f, ballDropHeight, 0f);
	}
}
