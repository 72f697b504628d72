// Stands in for the Soomla store SDK (Soomla, Soomla.Store).
// A plain stand-in written from the game's calls: a catalogue and balances kept in PlayerPrefs; nothing is bought.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
	/// <summary>Receiver of the core SDK's events; nothing to receive here.</summary>
	public class CoreEvents : MonoBehaviour
	{
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class PurchaseType { }

	public class PurchaseWithVirtualItem : PurchaseType
	{
		/// <summary>
		/// Both arguments are dropped here, while Soomla's PurchaseWithVirtualItem keeps the target
		/// item id and the amount.
		/// </summary>
		public PurchaseWithVirtualItem(string targetItemId, int amount) { }
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(string productId, double price) { }
	}

	public class VirtualGood
	{
		public string Name, ItemId;

		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
		{
			Name = name;
			ItemId = itemId;
		}
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A pack that grants amount units of the good goodItemId.</summary>
	public class SingleUsePackVG : VirtualGood
	{
		/// <summary>
		/// goodItemId and amount are dropped, so giving this pack never changes the balance of the
		/// good it names, unlike Soomla's SingleUsePackVG, which keeps GoodItemId and GoodAmount
		/// and passes the goods on.
		/// </summary>
		public SingleUsePackVG(string goodItemId, int amount, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
		}
	}

	public class VirtualCategory
	{
		public VirtualCategory(string name, List<string> goodItemIds) { }
	}

	public class VirtualCurrency { }

	public class VirtualCurrencyPack { }

	public class StoreEvents : MonoBehaviour
	{
		public static StoreEvents Instance { get; private set; }

		/// <summary>(good, new balance, amount actually added; negative for a take).</summary>
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;

		void Awake() { Instance = this; }

		internal static void GoodBalanceChanged(VirtualGood good, int balance, int added)
		{
			if (OnGoodBalanceChanged != null) OnGoodBalanceChanged(good, balance, added);
		}
	}

	public static class SoomlaStore
	{
		static readonly Dictionary<string, VirtualGood> goods = new Dictionary<string, VirtualGood>();

		public static void Initialize(IStoreAssets assets)
		{
			goods.Clear();
			foreach (VirtualGood good in assets.GetGoods()) goods[good.ItemId] = good;
			Debug.Log("Store initialized with " + goods.Count + " goods");
		}

		internal static VirtualGood Find(string itemId)
		{
			VirtualGood good;
			return itemId != null && goods.TryGetValue(itemId, out good) ? good : null;
		}
	}

	public static class StoreInventory
	{
		const string KeyPrefix = "Soomla.balance.";

		public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt(KeyPrefix + itemId, 0); }

		public static void GiveItem(string itemId, int amount) { Change(itemId, amount); }

		public static void TakeItem(string itemId, int amount) { Change(itemId, -amount); }

		static void Change(string itemId, int amount)
		{
			VirtualGood good = SoomlaStore.Find(itemId);
			if (good == null)
			{
				Debug.Log("Soomla: no good with id " + itemId + " in the catalogue");
				return;
			}
			int before = GetItemBalance(itemId);
			int after = Math.Max(0, before + amount);
			if (after == before) return;
			PlayerPrefs.SetInt(KeyPrefix + itemId, after);
			Debug.Log("Soomla: " + itemId + " balance " + before + " -> " + after);
			StoreEvents.GoodBalanceChanged(good, after, after - before);
		}
	}
}
