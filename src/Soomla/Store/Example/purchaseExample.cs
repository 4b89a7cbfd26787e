/*
 * Defines one test no-ads lifetime good, plus catalogue getters that return empty arrays except
 * GetNonConsumableItems, which returns that good.
 */
using Soomla.Store;
using UnityEngine;

namespace Soomla.Store.Example
{
	public class purchaseExample : MonoBehaviour {
		public static string NO_ADS_NONCONS_PRODUCT_ID = "android.test.purchased";
		


		/// <summary>
		/// Its item id differs from its market product id, so a lookup by product id needs
		/// NO_ADS_NONCONS_PRODUCT_ID, not the item id.
		/// </summary>
		public static LifetimeVG NO_ADS_NONCONS =
			new LifetimeVG("No Ads",                         // name
			               "Test product",                   // description
			               "no_ads",                         // item id
			               new PurchaseWithMarket(new MarketItem(NO_ADS_NONCONS_PRODUCT_ID,
			                                                     MarketItem.Consumable.NONCONSUMABLE, 0.99)));

		
		public int GetVersion() {
			return 0;
		}
		
		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{};
		}
		
		public VirtualGood[] GetGoods() {
			return new VirtualGood[]{};
		}
		
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{};
		}
		
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{};
		}
		
		public LifetimeVG[] GetNonConsumableItems() {
			return new LifetimeVG[]{NO_ADS_NONCONS};
		}
		
	}
}
