namespace Utils
{
	/// <summary>
	/// The popups MenuHandler.GetPopup hands out.
	/// </summary>
	public enum Popups
	{
		Info,
		NoCoins,
		OutOfCoins,
		DirectBuy,
		UpdateAvailable
	}
}
