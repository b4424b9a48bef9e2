/// <summary>
/// The match-end replay slider's callback type: what its replay button runs
/// (FootballModeUI hands it BaseScene.PlayReplay).
/// </summary>
public class Slider
{
	public delegate void BtnDelegate();
}
