namespace Utils
{
	/// <summary>
	/// How a car or arena is unlocked. None means it cannot be obtained and is not listed in the
	/// carousels; Default items are open from the start; SlotMachine items are won in the casino (or bought with coins); USDollars items
	/// are bought with real money.
	/// </summary>
	public enum UnlockedBy
	{
		None,
		Default,
		SlotMachine,
		USDollars
	}
}
