using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The game's store assets, read from Resources/Store: the bundles sold for real money (two ticket
/// bundles, five coin bundles, and the cars and levels unlocked by US dollars) with their shown
/// prices, and the coin prices of the cars and levels bought in the carousels.
/// </summary>
public class DriveAheadStoreAssets
{
	public static Dictionary<int, int> CHARACTERPRIZES = new Dictionary<int, int>();
	public static Dictionary<int, int> LEVELPRICES = new Dictionary<int, int>();
	/// <summary>Every item sold for real money, by item id.</summary>
	public static Dictionary<string, StoreItem> ITEMS = new Dictionary<string, StoreItem>();

	public static StoreItem IAP_10_TICKET_BUNDLE;
	public static StoreItem IAP_50_TICKET_BUNDLE;
	public static StoreItem IAP_850_COIN_BUNDLE;
	public static StoreItem IAP_2800_COIN_BUNDLE;
	public static StoreItem IAP_7500_COIN_BUNDLE;
	public static StoreItem IAP_17000_COIN_BUNDLE;
	public static StoreItem IAP_30000_COIN_BUNDLE;

	static DriveAheadStoreAssets()
	{
		JsonElement root = JsonDocument.Parse(Resources.Load<TextAsset>("Store").text).RootElement;
		foreach (JsonElement b in root.GetProperty("bundles").EnumerateArray())
		{
			StoreItem item = new StoreItem();
			item.ItemId = b.GetProperty("itemId").GetString();
			item.kind = (StoreItem.Kind)System.Enum.Parse(typeof(StoreItem.Kind), b.GetProperty("kind").GetString());
			item.CurrencyAmount = b.GetProperty("amount").GetInt32();
			item.Price = b.GetProperty("price").GetString();
			ITEMS[item.ItemId] = item;
		}
		foreach (JsonProperty p in root.GetProperty("carPrices").EnumerateObject())
		{
			CHARACTERPRIZES[int.Parse(p.Name)] = p.Value.GetInt32();
		}
		foreach (JsonProperty p in root.GetProperty("levelPrices").EnumerateObject())
		{
			LEVELPRICES[int.Parse(p.Name)] = p.Value.GetInt32();
		}

		IAP_10_TICKET_BUNDLE = ITEMS["sku_10_ticket_bundle"];
		IAP_50_TICKET_BUNDLE = ITEMS["sku_50_ticket_bundle"];
		IAP_850_COIN_BUNDLE = ITEMS["sku_850_coin_bundle"];
		IAP_2800_COIN_BUNDLE = ITEMS["sku_2800_coin_bundle"];
		IAP_7500_COIN_BUNDLE = ITEMS["sku_7500_coin_bundle"];
		IAP_17000_COIN_BUNDLE = ITEMS["sku_17000_coin_bundle"];
		IAP_30000_COIN_BUNDLE = ITEMS["sku_30000_coin_bundle"];
	}

	/// <summary>
	/// The shown price of an item sold for real money, or an empty string for an unknown id.
	/// </summary>
	public static string GetMarketPriceAndCurrencyForItem(string itemId)
	{
		StoreItem item;
		return ITEMS.TryGetValue(itemId, out item) ? item.Price : string.Empty;
	}
}
