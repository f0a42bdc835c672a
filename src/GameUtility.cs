/*
 * Keeps the game's app-wide switches for the store, ads, map and sharing as public static fields,
 * plus one instance that persists across scene loads, owns the interstitial ad and reads the local
 * clock as ticks or as a yyyyMMdd number.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GameUtility : MonoBehaviour {
	
	public static GameUtility instance = null;
	
	// Store and purchases
	public static bool CloseIAP = false;
	public static bool ShowBuyGift = true;
	public static bool EnterBuyProp = false;
	
	// Ads
	public static bool ShowWinAdmobAD = true;
	public static bool ShowLoseAdmobAD = true;
	public static bool ShowExitAdmob = true;
	public static bool ShowLaunchAdmob = true;
	public static bool ShowExitAD = true;
	public static bool ShowLaunchAD = true;
	public static bool ShowVideoAD = true;
	public static bool ShowMoreApps = true;
	public static bool ShowMyAdmob = false;
	public static string MyAdUnitId = "";
	public static int MyAdPercent = 0;
	
	// Map
	public static bool ShowRateApp = true;
	public static bool ShowAnnouncement = false;
	public static int AppStoreVersion = SaveData.GAME_VERSION;
	public static bool hasShowUpdatePanel = false;
	public static int DailyBonusOpenNum = 0;
	public static bool CloseLeaderBoard = true;
	
	// Sharing
	public static bool ShowShare = false;
	public static bool ShareAddCoin = false;
	public static int ShareMaxAddCoins = 0;
	
	public static InterstitialAd interstitial = new InterstitialAd(InterstitialAdId);
	
	private const string InterstitialAdId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	
	// The date of the network time as yyyyMMdd, 0 while no network time is known.
	private int networkDate = 0;
	
	void Awake () {
		// The first copy is kept across scene loads; any later copy destroys itself and returns
		// before taking instance or requesting an ad.
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		if(ShowLaunchAdmob) {
			RequestInterstitial();
		}
	}
	
	/// <summary>
	/// Each call replaces the shared interstitial with a new one and starts its load, so a shown ad
	/// can be followed by a fresh one.
	/// </summary>
	public static void RequestInterstitial () {
		interstitial = new InterstitialAd(InterstitialAdId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}
	
	public long GetSystemTime () {
		return DateTime.Now.Ticks;
	}
	
	/// <summary>
	/// Year*10000 + Month*100 + Day packs the local date into one int that grows with each later
	/// day, so dates compare as plain numbers.
	/// </summary>
	public int GetDate () {
		DateTime now = DateTime.Now;
		return now.Year * 10000 + now.Month * 100 + now.Day;
	}
	
	public int GetNetworkDate () {
		return networkDate;
	}
	
	// No time server is reachable, so the network date stays unknown.
	public void GetInternetTime () {
		Debug.Log("GameUtility: no network time reachable");
	}
}
