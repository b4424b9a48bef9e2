using UnityEngine;

/// <summary>
/// Buys the store items for real money through the platform store, and grants an item (coins,
/// tickets, a car or a level) only when the store answers that it was paid.
/// </summary>
public class IAPManager
{
	public void BuyItem(string itemId)
	{
		if (!DriveAheadStoreAssets.ITEMS.ContainsKey(itemId))
		{
			Debug.LogError("Unknown store item: " + itemId);
			return;
		}
		Billing.Store.Purchase(itemId, OnPurchaseResult);
	}

	void OnPurchaseResult(string itemId, bool paid)
	{
		if (!paid)
		{
			Debug.Log("Purchase not completed: " + itemId);
			return;
		}

		StoreItem item = DriveAheadStoreAssets.ITEMS[itemId];
		GameManager gm = GameManager.Instance;
		switch (item.kind)
		{
			case StoreItem.Kind.Coins:
				gm.PlayerData.coins += item.CurrencyAmount;
				gm.GotIncomeFromSource(item.CurrencyAmount, "IAP " + itemId);
				break;
			case StoreItem.Kind.Tickets:
				gm.PlayerData.tickets += item.CurrencyAmount;
				break;
			case StoreItem.Kind.Car:
				gm.PlayerData.openCarIds.Add(item.CurrencyAmount);
				break;
			case StoreItem.Kind.Level:
				gm.PlayerData.openLevelIds.Add(item.CurrencyAmount);
				break;
		}
		gm.SaveGame();

		if (item.kind == StoreItem.Kind.Coins)
		{
			gm.AddCoins(item.CurrencyAmount);
		}
		AnalyticsController.Event("IAP Purchased", new[] { "IAP" }, new System.Collections.Generic.Dictionary<string, string> { { "item", itemId }, { "price", item.Price } });
	}
}
