using System.Collections.Generic;

/// <summary>
/// What the game's server sends: the videos to promote (video id to title) and the store's current
/// version. The device time stands for the server time.
/// </summary>
public class PlayfabManager
{
	public Dictionary<string, string> youtubeContent = new Dictionary<string, string>();

	/// <summary>
	/// Asks the server at start. Its videos replace youtubeContent; its store version goes into
	/// storeInfo, with an update available when it differs from this build's. No answer changes nothing.
	/// </summary>
	public void AskServer(DAStoreInfo storeInfo)
	{
		GameServer.Answer answer = GameServer.Ask();
		if (answer == null)
			return;
		youtubeContent = answer.youtubeContent ?? youtubeContent;
		storeInfo.currentStoreVersion = answer.currentStoreVersion ?? storeInfo.currentStoreVersion;
		storeInfo.updateAvailable = storeInfo.currentStoreVersion != CurrentBundleVersion.version;
	}
}
