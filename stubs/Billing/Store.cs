// Stand-in for the platform store that IAPManager buys through. It knows no prices and answers
// every purchase unpaid, except the one purchase after a test's own MakeNextPurchasePaid().
using System;
using UnityEngine;

namespace Billing
{
	public static class Store
	{
		static bool nextPaid;

		/// <summary>Answers at once through onResult(itemId, paid).</summary>
		public static void Purchase(string itemId, Action<string, bool> onResult)
		{
			bool paid = nextPaid;
			nextPaid = false;
			Debug.Log("Billing: purchase " + itemId + (paid ? " paid" : " unpaid"));
			onResult(itemId, paid);
		}

		/// <summary>For tests only: the next single purchase answers paid.</summary>
		public static void MakeNextPurchasePaid()
		{
			nextPaid = true;
		}
	}
}
