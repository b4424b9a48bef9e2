using System.Collections.Generic;

/// <summary>
/// What the game's server sends: the videos to promote (video id to title). No server is reached
/// here, so the content stays empty and the device time stands for the server time.
/// </summary>
public class PlayfabManager
{
	public Dictionary<string, string> youtubeContent = new Dictionary<string, string>();
}
