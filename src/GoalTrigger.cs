using UnityEngine;

/// <summary>
/// A goal of the arena: a ball that enters it scores for player, once per round.
/// </summary>
public class GoalTrigger : MonoBehaviour
{
	public int player;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.GetComponentInParent<Football>() == null)
		{
			return;
		}

		FootballScene scene = FindObjectOfType<FootballScene>();
		if (scene == null || !scene.AcceptsGoals)
		{
			return;
		}

		// The score is counted first: the scene's HandleHits reads it.
		GameManager gman = GameManager.Instance;
		if (player == 1)
		{
			gman.footballScore1++;
		}
		else
		{
			gman.footballScore2++;
		}
		scene.GoalScored(player);
	}
}
