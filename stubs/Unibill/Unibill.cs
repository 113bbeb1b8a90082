// A stand-in for the Unibill in-app purchase library that answers unpaid: every purchase fails
// and nothing is restored. Only a test's own call to ApprovePurchasesForTest makes one complete.
using System;
using System.Collections.Generic;

public class PurchasableItem
{
	internal PurchasableItem(string id) { name = id; }
	public string name { get; private set; }
	public string localizedTitle { get { return Unibiller.initialised ? name.Substring(name.LastIndexOf('.') + 1).Replace('_', ' ') : name; } }
	public string localizedDescription { get { return localizedTitle; } }
	public string localizedPriceString { get { return "$0.99"; } }
}

public class PurchaseEvent
{
	internal PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
	public PurchasableItem PurchasedItem { get; private set; }
}

public static class Unibiller
{
	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static readonly Dictionary<PurchasableItem, int> purchases = new Dictionary<PurchasableItem, int>();
	static bool approveForTest;
	internal static bool initialised;

	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<bool> onTransactionsRestored;

	/// <summary>Store data arrives: titles stop being the raw ids.</summary>
	public static void Initialise() { initialised = true; }

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		if (!items.TryGetValue(id, out item)) items[id] = item = new PurchasableItem(id);
		return item;
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int n;
		return purchases.TryGetValue(item, out n) ? n : 0;
	}

	public static void initiatePurchase(string id, string payload)
	{
		PurchasableItem item = GetPurchasableItemById(id);
		if (!approveForTest)
		{
			if (onPurchaseFailed != null) onPurchaseFailed(item);
			return;
		}
		purchases[item] = GetPurchaseCount(item) + 1;
		if (onPurchaseComplete != null) onPurchaseComplete(item);
		if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item));
	}

	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	/// <summary>For tests only: purchases from now on are paid (true) or fail again (false).</summary>
	public static void ApprovePurchasesForTest(bool approve) { approveForTest = approve; }
}
