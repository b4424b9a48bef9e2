/// <summary>
/// One item sold for real money: a bundle of coins or tickets, or a car or level. CurrencyAmount
/// is the number of coins or tickets, or the id of the car or level. Price is the price shown; the
/// store itself knows none.
/// </summary>
public class StoreItem
{
	public enum Kind
	{
		Coins,
		Tickets,
		Car,
		Level
	}

	public string ItemId;
	public Kind kind;
	public int CurrencyAmount;
	public string Price;
}
