/*
 * Defines the store catalogue handed to SoomlaStore.Initialize: four lifetime goods sold through
 * the market, and no currencies, currency packs or categories. SoomlaShop later reads the
 * registered goods back and picks each one by its position. Its buy methods and price labels
 * therefore depend on the order in which GetGoods lists them.
 */
using Soomla.Store;
using UnityEngine;



namespace Soomla.Store.Example
{
	public class MinigolfPaidAssets : IStoreAssets {
		public int GetVersion() {
			return 0;
		}
		
		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{};
		}
		
		public VirtualGood[] GetGoods() {
			// Order matters: SoomlaShop treats index 0 of the stored goods as full game, 1 as
			// second course, 2 as third course and 3 as no ads.
			return new VirtualGood[]{FULL_GAME, SECONDSET, THIRDSET, NO_ADS_LTVG};
		}
		
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{};
		}
		
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{};
		}
		
		/** NonConsumable IAPs **/
		public const string FULL_GAME_ID = "fullgame";
		public const string THIRDSET_ID = "secondset";				// actually third course!
		public const string SECONDSET_ID = "firstset";				// actually second course!
		public const string NO_ADS_LIFETIME_PRODUCT_ID = "noadvertisment";

		/// <summary>
		/// Each good uses the same string as its item id and its market product id. This is why
		/// SoomlaShop can pass ItemId to a lookup by product id and still find the good.
		/// </summary>
		public static VirtualGood FULL_GAME =
			new LifetimeVG("Full Game",                   // name
			               "All courses and no ads!",                   // description
			               FULL_GAME_ID,                 // item id
			               new PurchaseWithMarket(FULL_GAME_ID,  2.80)); // the non-consumable unity marketplace item

		public static VirtualGood SECONDSET =
			new LifetimeVG("Second course",                                                          
			               "All 18 holes from second course!",                       
			               SECONDSET_ID,                                                         
			               new PurchaseWithMarket(SECONDSET_ID, .99));

		public static VirtualGood THIRDSET =
			new LifetimeVG("Third course",                                           
			               "All 18 holes from third course!",              
			               THIRDSET_ID,                                             
			               new PurchaseWithMarket(THIRDSET_ID, .99));

		public static VirtualGood NO_ADS_LTVG =
			new LifetimeVG("No Ads",                                                           
			               "No More Ads!",                                 
			               NO_ADS_LIFETIME_PRODUCT_ID,                               
			               new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, .99));
	}
}
