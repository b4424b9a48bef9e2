using UnityEngine;

/// <summary>
/// Base of the match scripts: the arena in play, and the static events that the match UI, the
/// crowd and the texts listen to.
/// </summary>
public class BaseScene : MonoBehaviour
{
	public delegate void PlayerScoredEventHandler(int player, int score, bool playerWon);
	public delegate void GameStateChangedEventHandler(GameStateEvent gameStateEvent);

	public static event PlayerScoredEventHandler PlayerScored;
	public static event GameStateChangedEventHandler GameStateChanged;

	public Arena mapScript;

	/// <summary>
	/// Set when the arena is loaded; Arena.Init rotates arenas that allow it.
	/// </summary>
	public bool LevelMirrored { get; protected set; }

	protected void OnPlayerScored(int player, int score, bool playerWon)
	{
		if (PlayerScored != null)
		{
			PlayerScored(player, score, playerWon);
		}
	}

	protected void OnGameStateChanged(GameStateEvent gameStateEvent)
	{
		if (GameStateChanged != null)
		{
			GameStateChanged(gameStateEvent);
		}
	}

	/// <summary>
	/// Shows the recording of the match.
	/// </summary>
	public void PlayReplay()
	{
		Everyplay.Show();
	}
}
