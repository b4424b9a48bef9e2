/// <summary>
/// What the app store says about the game: a newer version to offer to the player.
/// </summary>
public class DAStoreInfo
{
	public bool updateAvailable;
	public string currentStoreVersion = CurrentBundleVersion.version;
}
