/*
 * Keeps one persistent shop object that registers the minigolf catalogue with the Soomla store. It
 * mirrors owned goods into GameData.savedData flags and menu lock objects, and writes market
 * prices into MainMenuControl labels. Start subscribes to store events, initializes the store,
 * then recomputes ownership and fills prices; the same two steps repeat whenever scene 0 loads.
 * Purchase events recompute ownership from balances rather than from the item bought.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;
using Soomla.Store.Example;

namespace Soomla.Store.Example
{
	public class SoomlaShop : MonoBehaviour 
	{
		/// <summary>
		/// Only the first copy is kept and made to survive scene loads; a later copy destroys its
		/// own component, not its GameObject.
		/// </summary>
		public static SoomlaShop instance = null;
		/// <summary>
		/// Filled from StoreInfo.Goods on store initialization; index 0 is full game, 1 second
		/// course, 2 third course, 3 no ads.
		/// </summary>
		public static List<VirtualGood> NonConsumablesItems;
		/// <summary>
		/// When true, SetPurchasedValues starts from everything owned; Awake sets it false and
		/// copies it to MainMenuControl.
		/// </summary>
		bool myVersion;
		public GameObject shopPanel;
		
		
		void Awake()
		{
			if(instance == null)
			{
				instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(this);
			}
			
			myVersion = false;
			// MainMenuControl.control must already exist here, since it is dereferenced during
			// Awake.
			MainMenuControl.control.myVersion = myVersion;
		}
		
		
		void Start()
		{
			// Handlers are attached before Initialize so the initialized event that fills
			// NonConsumablesItems is caught; every step below indexes that list.
			StoreEvents.OnItemPurchased += onItemPurchased;
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;

			SoomlaStore.Initialize(new MinigolfPaidAssets());

			SetPurchasedValues();


			// Each price comes from its good's market item, looked up by item id. Second and third
			// course prices each fill two labels.
			PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId(NonConsumablesItems[0].ItemId);        
			MarketItem mi = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			MainMenuControl.control.FullGamePrice.text = mi.MarketPriceAndCurrency;

			pvi = StoreInfo.GetPurchasableItemWithProductId(NonConsumablesItems[1].ItemId);        
			mi = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			MainMenuControl.control.SecondSetPrice.text = mi.MarketPriceAndCurrency;
			MainMenuControl.control.Set2Price.text      = mi.MarketPriceAndCurrency;
		

			pvi = StoreInfo.GetPurchasableItemWithProductId(NonConsumablesItems[2].ItemId);        
			mi = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			MainMenuControl.control.ThirdSetPrice.text = mi.MarketPriceAndCurrency;
			MainMenuControl.control.Set3Price.text     = mi.MarketPriceAndCurrency;
		

			pvi = StoreInfo.GetPurchasableItemWithProductId(NonConsumablesItems[3].ItemId);        
			mi = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
			MainMenuControl.control.NoAdsPrice.text = mi.MarketPriceAndCurrency;
		}
		
		public void onSoomlaStoreInitialized() {
			NonConsumablesItems = StoreInfo.Goods;
		}
		
		/// <summary>
		/// Exceptions thrown by BuyItem are only logged; a successful purchase updates flags
		/// through the purchase events, not here.
		/// </summary>
		public void BuyNoAds()
		{
			VirtualGood nonCons = NonConsumablesItems[3];
			try
			{
				StoreInventory.BuyItem(nonCons.ItemId);
			} 
			catch(System.Exception e)
			{
				Debug.Log("Soomla/unity " + e.Message);
			}
		}
		
		public void BuySecondCourse()
		{
			VirtualGood nonCons = NonConsumablesItems[1];
			try
			{
				StoreInventory.BuyItem(nonCons.ItemId);
			} 
			catch(System.Exception e)
			{
				Debug.Log("Soomla/unity " + e.Message);
			}
		}
		
		public void BuyThirdCourse()
		{
			VirtualGood nonCons = NonConsumablesItems[2];
			try
			{
				StoreInventory.BuyItem(nonCons.ItemId);
			} 
			catch(System.Exception e)
			{
				Debug.Log("Soomla/unity " + e.Message);
			}
		}
		
		public void BuyFullGame()
		{
			VirtualGood nonCons = NonConsumablesItems[0];
			try
			{
				StoreInventory.BuyItem(nonCons.ItemId);
			} 
			catch(System.Exception e)
			{
				Debug.Log("Soomla/unity " + e.Message);
			}
		}
		
		/// <summary>
		/// Sets the baseline from myVersion, then raises flags for each good with a positive
		/// balance. Example: owning only the third course leaves every flag false except
		/// setTwoPurchased and hides only the set-two lock; owning the full game sets all four
		/// flags and hides both locks.
		/// </summary>
		public void SetPurchasedValues()
		{
			if(!myVersion)
			{
				GameData.savedData.noAdvertisePurchased = false;
				GameData.savedData.setOnePurchased = false;
				GameData.savedData.setTwoPurchased = false;
				GameData.savedData.fullGamePurchased = false;
				
				MainMenuControl.control.BuySetOneButtonLock.SetActive(true);
				MainMenuControl.control.BuySetTwoButtonLock.SetActive(true);
			}
			else
			{
				GameData.savedData.noAdvertisePurchased = true;
				GameData.savedData.setOnePurchased = true;
				GameData.savedData.setTwoPurchased = true;
				GameData.savedData.fullGamePurchased = true;
				
				MainMenuControl.control.BuySetOneButtonLock.SetActive(false);
				MainMenuControl.control.BuySetTwoButtonLock.SetActive(false);
			}
			
			if(NonConsumablesItems[0].GetBalance() > 0) //full game
			{
				GameData.savedData.noAdvertisePurchased = true;
				GameData.savedData.setOnePurchased = true;
				GameData.savedData.setTwoPurchased = true;
				GameData.savedData.fullGamePurchased = true;
				
				MainMenuControl.control.BuySetOneButtonLock.SetActive(false);
				MainMenuControl.control.BuySetTwoButtonLock.SetActive(false);
			}
			
			if(NonConsumablesItems[1].GetBalance() > 0) //second course
			{
				GameData.savedData.setOnePurchased = true;
				MainMenuControl.control.BuySetOneButtonLock.SetActive(false);
			}
			
			if(NonConsumablesItems[2].GetBalance() > 0) //third course
			{
				GameData.savedData.setTwoPurchased = true;
				MainMenuControl.control.BuySetTwoButtonLock.SetActive(false);
			}
			
			// No ads changes only its flag and no lock object.
			if(NonConsumablesItems[3].GetBalance() > 0) //no Ads
			{
				GameData.savedData.noAdvertisePurchased = true;
			}
			
			MainMenuControl.control.SetGetItemsPanels();
		}
		
		void OnLevelWasLoaded(int level)
		{
			// The component persists across loads, so Start does not rerun; loading scene 0
			// reapplies ownership and prices here instead.
			if(level == 0)
			{
				SetPurchasedValues();
				PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId(NonConsumablesItems[0].ItemId);        
				MarketItem mi = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
				MainMenuControl.control.FullGamePrice.text = mi.MarketPriceAndCurrency;
				
				pvi = StoreInfo.GetPurchasableItemWithProductId(NonConsumablesItems[1].ItemId);        
				mi = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
				MainMenuControl.control.SecondSetPrice.text = mi.MarketPriceAndCurrency;
				MainMenuControl.control.Set2Price.text      = mi.MarketPriceAndCurrency;
				
				
				pvi = StoreInfo.GetPurchasableItemWithProductId(NonConsumablesItems[2].ItemId);        
				mi = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
				MainMenuControl.control.ThirdSetPrice.text = mi.MarketPriceAndCurrency;
				MainMenuControl.control.Set3Price.text     = mi.MarketPriceAndCurrency;
				
				pvi = StoreInfo.GetPurchasableItemWithProductId(NonConsumablesItems[3].ItemId);        
				mi = ((PurchaseWithMarket)pvi.PurchaseType).MarketItem;
				MainMenuControl.control.NoAdsPrice.text = mi.MarketPriceAndCurrency;
			}
		}
		
		/// <summary>
		/// Both purchase events recompute every flag from current balances rather than from the
		/// item passed in.
		/// </summary>
		public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
			SetPurchasedValues();
		}
		
		public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
			
			Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			SetPurchasedValues();
		}
	}
}
