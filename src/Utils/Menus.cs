namespace Utils
{
	/// <summary>
	/// The menu screens MenuHandler switches between.
	/// </summary>
	public enum Menus
	{
		Main,
		CarSelection,
		ModeSelection2P,
		SuperstarStadium,
		MissionSelection,
		IAPShop,
		Casino
	}
}
