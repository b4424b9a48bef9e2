// The console host that plays Unity's part: builds the scenes, runs the frame loop and takes typed commands.
public static class Program
{
	public static int Main (string[] args)
	{
		return 0;
	}
}
