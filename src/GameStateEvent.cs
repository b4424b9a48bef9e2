/// <summary>
/// The stages of a match, raised through BaseScene.GameStateChanged: a game starts, then rounds
/// start and end (a round ends with a goal) until the game ends.
/// </summary>
public enum GameStateEvent
{
	RoundStarted,
	RoundEnded,
	GameStarted,
	GameEnded
}
