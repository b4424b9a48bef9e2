// Stand-in for the Vungle Unity plugin's AdFinishedEventArgs.
using System;

public class AdFinishedEventArgs : EventArgs
{
	public double TimeWatched { get; set; }
	public double TotalDuration { get; set; }
	public bool IsCompletedView { get; set; }
}
