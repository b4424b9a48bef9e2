using UnityEngine;

/// <summary>
/// Marks a ball. Goal and bounds triggers know balls by this component; type tells the match ball
/// from the sudden death balls.
/// </summary>
public class Football : MonoBehaviour
{
	/// <summary>
	/// The numbers are the ones mission data uses for the SpecialBall setting.
	/// </summary>
	public enum BallType
	{
		Classic = 0,
		SuddenDeath = 1
	}

	public BallType type;
}
