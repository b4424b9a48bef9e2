/// <summary>
/// The version of this build, as the build writes it.
/// </summary>
public static class CurrentBundleVersion
{
	public static readonly string version = "1.0";
}
