/*
 * Keeps one Google Play billing manager alive across scenes, starts purchases for a gift bundle or
 * one of five coin packs, and handles the billing callbacks. Awake registers the success and
 * failure handlers, and Start queries the inventory. Each purchase call sets buyGift and buyDone,
 * shows a loading panel and then asks billing to consume and buy. The callbacks read those flags
 * to choose between the gift rewards and the MapManager panels, or the coin rewards and the
 * ShopPanel panels. Rewards go to SaveData, and each purchase is also logged to analytics.
 */
using System;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance in Awake; any later copy destroys itself.
	/// </summary>
	public static IAPManager instance = null;
	
	/// <summary>
	/// Only changes the paid amount reported to analytics for packs 2 to 5 (for example 4 instead
	/// of 5 for the second); the gold granted is unchanged.
	/// </summary>
	public bool discount = false;
	
	/// <summary>
	/// Positions here match ShopPanel.IAPCoins in the success handler, and entry 0 is also bought
	/// for the gift.
	/// </summary>
	private string[] productIdentifiers = { "com.lanvavik.monsterbangapus.iap01",
											"com.lanvavik.monsterbangapus.iap02",
											"com.lanvavik.monsterbangapus.iap03",
											"com.lanvavik.monsterbangapus.iap04",
											"com.lanvavik.monsterbangapus.iap05" };
	
	/// <summary>
	/// Set by PurchaseGift and cleared by PurchaseIAP; both callbacks branch on it to pick the
	/// rewards and panels.
	/// </summary>
	internal bool buyGift = false;
	
	/// <summary>
	/// Set once a coin pack has been credited, so that later success events are ignored until the
	/// next purchase call clears it.
	/// </summary>
	private bool buyDone;
	
	private void Awake()
	{
		// Returning before the subscriptions stops a duplicate from adding a second set of
		// handlers.
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init( key );
		GoogleIAB.purchaseSucceededEvent += PurchasedIAPSuccessful;
		// The error is discarded, and every billing failure is reported as a non-cancel failure.
		GoogleIAB.purchaseFailedEvent += error => PurchasedIAPFailed(false);
	
	}
	
	private void Start()
	{
		GoogleIAB.queryInventory(productIdentifiers);
	}
	
	public void PurchaseGift()
	{
		buyGift = true;
		buyDone = false;
		MapManager.instance.BuyGiftLoadingPanel.SetActive(true);
		// The gift uses the same identifier as the first coin pack, so the success handler tells
		// them apart by buyGift, not by the identifier.
		GoogleIAB.consumeProduct(productIdentifiers[0]);
		GoogleIAB.purchaseProduct(productIdentifiers[0]);
	}
	
	/// <summary>
	/// Index must be 0 to 4; any other value throws after the loading panel is already shown.
	/// </summary>
	public void PurchaseIAP(int index)
	{
		buyGift = false;
		buyDone = false;
		ShopPanel.instance.IAPLoadingPanel.SetActive(true);
		GoogleIAB.consumeProduct(productIdentifiers[index]);
		GoogleIAB.purchaseProduct(productIdentifiers[index]);
	}
	
	/// <summary>
	/// Ignores index and returns the singleton.
	/// </summary>
	public IAPManager GetProduct(int index)
	{
		return instance;
	}
	
	/// <summary>
	/// Fixed display strings that are never queried from billing; six entries, so index 0 to 5
	/// (index 2 gives "$9.99").
	/// </summary>
	public string GetProductPrice(int index)
	{
		string[] prices = {"$0.99", "$4.99", "$9.99", "$19.99", "$49.99", "$99.99"};
		return prices[index];
	}
	
	public void PurchasedIAPSuccessful(string productIdentifier)
	{
		if(buyDone)
			return;
		
		if(MapManager.instance != null) {
			// The sound is muted when SaveData.OpenSound is 0.
			MapManager.instance.BuyIapSound.mute = SaveData.OpenSound == 0;
			MapManager.instance.BuyIapSound.Play();
		}
		
		// Grants 50 gold, 3 of each of three props and 50 bought coins, then shows the done label;
		// it returns before buyDone is set.
		if(buyGift) {
			buyGift = false;
			SaveData.AddGolds(50);
			SaveData.AddPropFullLife(3);
			SaveData.AddPropUniversal(3);
			SaveData.AddPropRearrange(3);
			
			SaveData.AddBuyIapCoins(50);		
			SaveData.BuyGift();
			
			Umeng.Analytics.Event("buy_gift");
			Umeng.GA.Pay(1, Umeng.GA.PaySource.AppStore, 50);
			Umeng.GA.Bonus("bgift", 1, 260, Umeng.GA.BonusSource.DailyPropBonus);
			
			MapManager.instance.BuyGiftLoadingPanel.SetActive(false);
			MapManager.instance.BuyGiftFinishPanel.SetActive(true);
			MapManager.instance.BuyGiftButton.SetActive(false);
			MapManager.instance.BuyGiftFinishPanel.transform.FindChild("FinishPanel").FindChild("doneLabel").gameObject.SetActive(true);
			MapManager.instance.BuyGiftFinishPanel.transform.FindChild("FinishPanel").FindChild("failLabel").gameObject.SetActive(false);
			return;
		}
		// If the identifier matches none of the five, coins stays 0, no gold is added and the
		// label ends in " + 0".
		int coins = 0;
		
		if(productIdentifier.Equals(productIdentifiers[0])) {
			coins = ShopPanel.instance.IAPCoins[0];
			
			SaveData.AddGolds(ShopPanel.instance.IAPCoins[0]);
			
			Umeng.Analytics.Event("iap_1");
			Umeng.GA.Pay(1, Umeng.GA.PaySource.AppStore, ShopPanel.instance.IAPCoins[0]);
		} else if(productIdentifier.Equals(productIdentifiers[1])) {
			coins = ShopPanel.instance.IAPCoins[1];
			
			SaveData.AddGolds(ShopPanel.instance.IAPCoins[1]);
			
			Umeng.Analytics.Event("iap_2");
			Umeng.GA.Pay(discount ? 4 : 5, Umeng.GA.PaySource.AppStore, ShopPanel.instance.IAPCoins[1]);
		} else if(productIdentifier.Equals(productIdentifiers[2])) {
			coins = ShopPanel.instance.IAPCoins[2];
			
			SaveData.AddGolds(ShopPanel.instance.IAPCoins[2]);
			
			Umeng.Analytics.Event("iap_3");
			Umeng.GA.Pay(discount ? 8 : 10, Umeng.GA.PaySource.AppStore, ShopPanel.instance.IAPCoins[2]);
		} else if(productIdentifier.Equals(productIdentifiers[3])) {
			coins = ShopPanel.instance.IAPCoins[3];
			
			SaveData.AddGolds(ShopPanel.instance.IAPCoins[3]);
			
			Umeng.Analytics.Event("iap_4");
			Umeng.GA.Pay(discount ? 16 : 20, Umeng.GA.PaySource.AppStore, ShopPanel.instance.IAPCoins[3]);
		} else if(productIdentifier.Equals(productIdentifiers[4])) {
			coins = ShopPanel.instance.IAPCoins[4];
			
			SaveData.AddGolds(ShopPanel.instance.IAPCoins[4]);
			
			Umeng.Analytics.Event("iap_5");
			Umeng.GA.Pay(discount ? 40 : 50, Umeng.GA.PaySource.AppStore, ShopPanel.instance.IAPCoins[4]);
		}	
		
		// Set before the UI updates so a repeated event for this purchase returns at the top.
		buyDone = true;
		
		ShopPanel.instance.IAPLoadingPanel.SetActive(false);
		ShopPanel.instance.IAPFinishPanel.SetActive(true);
		// With 100 coins, the text is the "buydone" and "coins" texts followed by " + 100".
		ShopPanel.instance.IAPFinishPanel.transform.FindChild("FinishPanel").FindChild("doneLabel").GetComponent<UILabel>().text = LanguageManager.GetText("buydone") + LanguageManager.GetText("coins") + " + " + coins;
		
		SaveData.AddBuyIapCoins(coins);
	}
	
	/// <summary>
	/// The subscription in Awake always passes false; cancel only picks the analytics event name.
	/// </summary>
	public void PurchasedIAPFailed(bool cancel)
	{
		if(cancel) Umeng.Analytics.Event("IAP_Canceled");
		else Umeng.Analytics.Event("IAP_Failed");
		
		// Each branch checks its own panel owner for null, so a failure after a scene change
		// updates no UI.
		if(buyGift) {
			if(MapManager.instance != null) {
				MapManager.instance.BuyGiftLoadingPanel.SetActive(false);
				MapManager.instance.BuyGiftFinishPanel.SetActive(true);
				MapManager.instance.BuyGiftFinishPanel.transform.FindChild("FinishPanel").FindChild("doneLabel").gameObject.SetActive(false);
				MapManager.instance.BuyGiftFinishPanel.transform.FindChild("FinishPanel").FindChild("failLabel").gameObject.SetActive(true);
			}
		} else if(ShopPanel.instance != null) {
			ShopPanel.instance.IAPLoadingPanel.SetActive(false);
			ShopPanel.instance.IAPFinishPanel.SetActive(true);
			ShopPanel.instance.IAPFinishPanel.transform.FindChild("FinishPanel").FindChild("doneLabel").GetComponent<UILabel>().text = LanguageManager.GetText("buyfail");
		}
	}
}
