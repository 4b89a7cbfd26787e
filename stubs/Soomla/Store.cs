// Stand-in for the Soomla store SDK: only the members the game calls. A billing stand-in: every
// purchase answers unpaid and nothing becomes owned; only a test's own GiveItem call may own an item.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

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

    public class VirtualCurrency { }
    public class VirtualCurrencyPack { }
    public class VirtualCategory { }

    public class MarketItem
    {
        public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }

        public string ProductId;
        public double Price;
        public MarketItem(string productId, Consumable consumable, double price) { ProductId = productId; Price = price; }
        /// <summary>The store's local price; here the asset's price in dollars.</summary>
        public string MarketPriceAndCurrency => "$" + Price.ToString("0.00", CultureInfo.InvariantCulture);
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;
        public PurchaseWithMarket(string productId, double price) : this(new MarketItem(productId, MarketItem.Consumable.NONCONSUMABLE, price)) { }
        public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
    }

    public class PurchasableVirtualItem
    {
        public string Name, Description, ItemId;
        public PurchaseType PurchaseType;
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public int GetBalance() => StoreInventory.GetItemBalance(ItemId);
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
        {
            Name = name; Description = description; ItemId = itemId; PurchaseType = purchaseType;
        }
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
    }

    public static class SoomlaStore
    {
        /// <summary>Registers the goods, owned by nobody, and raises OnSoomlaStoreInitialized before it returns.</summary>
        public static void Initialize(IStoreAssets assets)
        {
            StoreInfo.Goods = new List<VirtualGood>(assets.GetGoods());
            StoreInventory.balances.Clear();
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }
    }

    public static class StoreInfo
    {
        public static List<VirtualGood> Goods = new List<VirtualGood>();

        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId) =>
            Goods.Find(g => ((PurchaseWithMarket)g.PurchaseType).MarketItem.ProductId == productId);
    }

    public static class StoreInventory
    {
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        public static int GetItemBalance(string itemId) => balances.TryGetValue(itemId, out int n) ? n : 0;

        /// <summary>No payment can be made here: the purchase is refused and no event is raised.</summary>
        public static void BuyItem(string itemId) => Engine.Out.WriteLine("[store] " + itemId + " not paid");

        /// <summary>Makes an item owned without a purchase; for a test's own call only.</summary>
        public static void GiveItem(string itemId, int amount) => balances[itemId] = GetItemBalance(itemId) + amount;
    }
}
