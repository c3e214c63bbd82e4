//Stand-in for the Soomla store, a billing service: it answers unpaid. BuyItem buys nothing and raises
//no purchase; balances stay 0 unless a test's own GiveItem call gives an item; unknown ids fail.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		PurchasableVirtualItem[] GetGoods();
	}

	public class PurchasableVirtualItem
	{
		public string ItemId;
	}

	//A good that is bought once and kept
	public class LifetimeVG : PurchasableVirtualItem
	{
		public LifetimeVG(string itemId)
		{
			ItemId = itemId;
		}
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
	}

	public static class SoomlaStore
	{
		public static bool Initialized;
		internal static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static void Initialize(IStoreAssets storeAssets)
		{
			balances.Clear();
			foreach (PurchasableVirtualItem item in storeAssets.GetGoods())
			{
				balances[item.ItemId] = 0;
			}
			Initialized = true;
		}

		//Restores what the store holds, then reports success
		public static void RestoreTransactions()
		{
			Console.WriteLine("[store] restoring purchases");
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			check(itemId);
			Console.WriteLine("[store] " + itemId + " not bought: no payment");
		}

		public static int GetItemBalance(string itemId)
		{
			check(itemId);
			return SoomlaStore.balances[itemId];
		}

		public static void GiveItem(string itemId, int amount)
		{
			check(itemId);
			SoomlaStore.balances[itemId] += amount;
		}

		static void check(string itemId)
		{
			if (!SoomlaStore.balances.ContainsKey(itemId))
			{
				throw new KeyNotFoundException("[store] no item " + itemId);
			}
		}
	}
}
