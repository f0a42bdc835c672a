/*
 * Keeps the player's progress, coins, items, settings and life timer in static fields backed by
 * PlayerPrefs, so any script can use them through SaveData without holding a reference. The first
 * Awake loads the saved keys into the statics and supplies defaults for missing ones, and later
 * copies of the component destroy themselves. Each setter or adder changes the static and writes
 * the same key at once, which keeps memory and PlayerPrefs in step. Lives are not stored as a
 * count: one tick value marks when all lives are full again, and GetLives, GetLiveSecond,
 * AddOneFillTime and MinusOneFillTime derive everything from that value or shift it.
 */
using UnityEngine;
using System;
using Umeng;


public class SaveData : MonoBehaviour {
	
	/// <summary>
	/// Stays 0 until the first GetSavedData runs, which is how Awake tells the first instance from
	/// later ones. After that it holds the stored save version or GAME_VERSION.
	/// </summary>
	static int version;
	public static int golds;
	/// <summary>
	/// DateTime tick count at which lives are full again. A value at or before the current time
	/// means full lives, and 0 (set on a new save or by BuyMaxLife) puts it in the past.
	/// </summary>
	static long fillAllLifeTime;
	public static int passLevel;
	public static int passMap;
	static int showAnimLevel;
	public static int SuperAngle;
	public static int PropFullLife;
	public static int PropHammer;
	public static int PropUniversal;
	public static int PropRearrange;
	public static int PropAddMove;
	public static int PropAddTime;
	
	/// <summary>
	/// One score per level, indexed 0 to totalLevel-1. Awake allocates it before GetSavedData fills
	/// it.
	/// </summary>
	static int[] levelScore;
	
	public static int CurrentLevel;
	
	public static int OpenMusic;
	public static int OpenSound;
	public static int OpenPush;
	
	/// <summary>
	/// Private and never assigned, so it is 0 and a new save starts PropFullLife at 0.
	/// </summary>
	int initPropFullLife;
	
	static int totalLevel = 110;
	/// <summary>
	/// Defaults to 5 and becomes 8 after BuyMaxLife; the MaxLife key restores 8 on load.
	/// ShopPageButton compares against 8 to hide the purchase.
	/// </summary>
	public  static int maxLive = 5;
	/// <summary>
	/// Seconds needed to regain one life; GetSavedData raises it when CheatTimes exceeds 5.
	/// </summary>
	static int getOneLiveSecs = 1800;
	
	public static int RateAppVersion;
	
	public static int GetDailyBonusCount;
	public static int DailyBonusOpen;
	public static int DailyBonusDate;
	
	
	public static int ShowTutorial;
	
	public static int BuyIAPCoins;
	
	public static int ShareDate;
	public static int ShareCoins;
	int initCoins=50;
	
	
	
	
	public static int BuyGiftDone;
	
	public static int CheatTimes;
	
	public static int GAME_VERSION = 1000;
	
	public static int AdPassLevelNum;
	public static  int AdTryLevelNum;
	
	/// <summary>
	/// Only the first instance survives scene loads, because once version is set every later copy
	/// is destroyed before it can reload data. The array has to exist before GetSavedData, whose
	/// last loop writes into it.
	/// </summary>
	void Awake () {

		if(SaveData.version==0){
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(gameObject);
			return;
		}
		
		levelScore = new int[totalLevel];
		
		GetSavedData();
		
	}
	
	/// <summary>
	/// Some defaults go through setters and are written back at once: golds, fill time, pass level
	/// and map, anim level and level scores. The other defaults stay only in memory until their
	/// setter runs.
	/// </summary>
	void GetSavedData () {
		
		if (PlayerPrefs.HasKey("Version") ) {
			version = PlayerPrefs.GetInt("Version");
		}else{
			version = GAME_VERSION;
			PlayerPrefs.SetInt("Version",version);
		}
		
		if ( PlayerPrefs.HasKey("Golds") ) {
			golds = PlayerPrefs.GetInt("Golds");
		}else{
			SetGolds(initCoins);
		}
		
		if( PlayerPrefs.HasKey("FillAllTime") ){
			fillAllLifeTime = long.Parse(PlayerPrefs.GetString("FillAllTime"));
		}else{
			SetFillAllTime(0);
		}
		
		if (PlayerPrefs.HasKey("PassLevel")) {
			passLevel = PlayerPrefs.GetInt("PassLevel");
		}else{
			SetPassLevel(0);
		}
		if (PlayerPrefs.HasKey("PassMap")) {
			passMap = PlayerPrefs.GetInt("PassMap");
		}else{
			SetPassMap(0);
		}
		if (PlayerPrefs.HasKey("ShowAnimLevel")) {
			showAnimLevel = PlayerPrefs.GetInt("ShowAnimLevel");
		}else{
			SetShowAnimLevel(0);
		}
		
		// Without the key, maxLive keeps its field value of 5.
		if (PlayerPrefs.HasKey("MaxLife")){
			maxLive = PlayerPrefs.GetInt("MaxLife");
		}
		
		if(PlayerPrefs.HasKey("SuperAngle")){
			SuperAngle = PlayerPrefs.GetInt("SuperAngle");
		}else{
			SuperAngle = 0;
		}
		
		if(PlayerPrefs.HasKey("PropFullLife")){
			PropFullLife = PlayerPrefs.GetInt("PropFullLife");
		}else{
			PropFullLife = initPropFullLife;
		}
		
		if(PlayerPrefs.HasKey("PropHammer")){
			PropHammer = PlayerPrefs.GetInt("PropHammer");
		}else{
			PropHammer = 0;
		}
		if(PlayerPrefs.HasKey("PropUniversal")){
			PropUniversal = PlayerPrefs.GetInt("PropUniversal");
		}else{
			PropUniversal = 0;
		}
		if(PlayerPrefs.HasKey("PropRearrange")){
			PropRearrange = PlayerPrefs.GetInt("PropRearrange");
		}else{
			PropRearrange = 0;
		}
		if(PlayerPrefs.HasKey("PropAddMove")){
			PropAddMove = PlayerPrefs.GetInt("PropAddMove");
		}else{
			PropAddMove = 0;
		}
		if(PlayerPrefs.HasKey("PropAddTime")){
			PropAddTime = PlayerPrefs.GetInt("PropAddTime");
		}else{
			PropAddTime = 0;
		}
		
		if(PlayerPrefs.HasKey("OpenMusic")){
			OpenMusic = PlayerPrefs.GetInt("OpenMusic");
		}else{
			OpenMusic=1;
		}
		if(PlayerPrefs.HasKey("OpenSound")){
			OpenSound = PlayerPrefs.GetInt("OpenSound");
		}else{
			OpenSound=1;
		}
		if(PlayerPrefs.HasKey("OpenPush")){
			OpenPush = PlayerPrefs.GetInt("OpenPush");
		}else{
			OpenPush=1;
		}

		if(PlayerPrefs.HasKey("RateVersion")){
			RateAppVersion = PlayerPrefs.GetInt("RateVersion");
		}else{
			RateAppVersion = 0;
		}
		
		if(PlayerPrefs.HasKey("GetDailyBonusCount")){
			GetDailyBonusCount = PlayerPrefs.GetInt("GetDailyBonusCount");
		}else{
			GetDailyBonusCount = 0;
		}
		
		if(PlayerPrefs.HasKey("DailyBonusOpen")){
			DailyBonusOpen = PlayerPrefs.GetInt("DailyBonusOpen");
		}else{
			DailyBonusOpen = 0;
		}
		
		if(PlayerPrefs.HasKey("DailyBonusDate")){
			DailyBonusDate = PlayerPrefs.GetInt("DailyBonusDate");
		}else{
			DailyBonusDate = 0;
		}
		
		if(PlayerPrefs.HasKey("ShowTutorial")){
			ShowTutorial = PlayerPrefs.GetInt("ShowTutorial");
		}else{
			ShowTutorial = 0;
		}
		
		if(PlayerPrefs.HasKey("BuyIAPCoins")){
			BuyIAPCoins = PlayerPrefs.GetInt("BuyIAPCoins");
		}else{
			BuyIAPCoins = 0;
		}
		
		if(PlayerPrefs.HasKey("ShareDate")){
			ShareDate = PlayerPrefs.GetInt("ShareDate");
		}else{
			ShareDate = 1;
		}
		
		
		if(PlayerPrefs.HasKey("BuyGiftDone")){
			BuyGiftDone = PlayerPrefs.GetInt("BuyGiftDone");
		}else{
			BuyGiftDone = 0;
		}
		
		
		if(PlayerPrefs.HasKey("ShareCoins")){
			ShareCoins = PlayerPrefs.GetInt("ShareCoins");
		}else{
			ShareCoins = 0;
		}
		
		if(PlayerPrefs.HasKey("CheatTimes")){
			CheatTimes = PlayerPrefs.GetInt("CheatTimes");
		}else{
			CheatTimes = 0;
		}
		
		if(PlayerPrefs.HasKey("AdPassLevelNum")){
			AdPassLevelNum = PlayerPrefs.GetInt("AdPassLevelNum");
		}else{
			AdPassLevelNum = 0;
		}
		
		if(PlayerPrefs.HasKey("AdTryLevelNum")){
			AdTryLevelNum = PlayerPrefs.GetInt("AdTryLevelNum");
		}else{
			AdTryLevelNum = 0;
		}
		
		// Each cheat beyond five adds 300 s to the life interval, capped at one hour. For example,
		// CheatTimes 8 gives 1800 + 3*300 = 2700 s, and from 11 on the interval stays at 3600 s.
		if(CheatTimes>5){
			getOneLiveSecs = 1800 + (CheatTimes-5)*300;
			
			if(getOneLiveSecs> 3600){
				getOneLiveSecs = 3600;
			}
		}
		
		// If IAPManager.instance is still null here, nothing is cached, and a later SaveIapPrice
		// call has to store the prices.
		SaveIapPrice();
		
		for(int i=0;i<levelScore.Length;i++){
			if(PlayerPrefs.HasKey("LevelScore" + i) ){
				levelScore[i] = PlayerPrefs.GetInt("LevelScore" + i); 
			}else{
				SetLevelScore(i, 0);//默认。
			}
		}
		
		
		// Play starts at the furthest passed level.
		CurrentLevel = passLevel;
	}
	
	public static void SubmitHighScores(){
	}
	
	public static void SubmitTotalStars(int stars){
	}
	
	static void HandleSubmit(bool success){
		if (success){
            Debug.Log("Posted: " + Social.localUser.userName);
        }else{
            Debug.Log("Failed to post: " + Social.localUser.userName);
        }
	}
	
	public static void AddShareCoins(){
		ShareCoins++;
		PlayerPrefs.SetInt("ShareCoins", ShareCoins);
	}
	
	public static void SaveShareDate(int date){
		ShareDate = date;
		PlayerPrefs.SetInt("ShareDate", ShareDate);
	}
	
	/// <summary>
	/// Counts one claim and stamps today's date. Every 20th claim resets the count and raises
	/// DailyBonusOpen; for example, a count of 19 goes to 20, then to 0, and DailyBonusOpen goes
	/// from 0 to 1. Each claim is also sent to Umeng Analytics.
	/// </summary>
	public static void GetTodayBonus(){
		GetDailyBonusCount++;
		DailyBonusDate = GameUtility.instance.GetDate();
		
		PlayerPrefs.SetInt("DailyBonusDate", DailyBonusDate);
		if(GetDailyBonusCount >= 20){
			GetDailyBonusCount=0;
			DailyBonusOpen++;
			PlayerPrefs.SetInt("DailyBonusOpen", DailyBonusOpen);
		}
		
		PlayerPrefs.SetInt("GetDailyBonusCount", GetDailyBonusCount);

		Analytics.Event("DailyBonus");
	}
	
	/// <summary>
	/// Stores the price strings of products 0 to 5 once. This happens only when IAPManager exists,
	/// its discount flag is off, product 0 is available and IapPrice0 is not yet saved; GetIapPrice
	/// then reads these stored strings.
	/// </summary>
	public static void SaveIapPrice(){
		
		if(IAPManager.instance!=null && !IAPManager.instance.discount){
			if(IAPManager.instance.GetProduct(0) != null && !PlayerPrefs.HasKey("IapPrice0") ){
				for(int i=0;i<6;i++){
					PlayerPrefs.SetString("IapPrice"+i, IAPManager.instance.GetProductPrice(i));
				}
			}
		}
		
	}
	
	public static bool HasSaveIapPrice(){
		return PlayerPrefs.HasKey("IapPrice0");
	}
	
	public static string GetIapPrice(int index){
		return PlayerPrefs.GetString("IapPrice" + index);
	}
	
	/// <summary>
	/// Records the current GAME_VERSION as the rated version, so RateAppVersion can later be
	/// compared with GAME_VERSION.
	/// </summary>
	public static void RateThisApp(){
		RateAppVersion = GAME_VERSION;
		PlayerPrefs.SetInt( "RateVersion" , RateAppVersion);
	}
	
	/// <summary>
	/// Saves the flag as 1 or 0 and mutes or unmutes the live audio at once. Each audio target is
	/// skipped if its instance is null.
	/// </summary>
	public static void SettingMusic(bool open){
		if(open){
			OpenMusic=1;
		}else{
			OpenMusic=0;
		}
		PlayerPrefs.SetInt("OpenMusic", OpenMusic);
	
		if(SoundFxManager.instance != null){
			SoundFxManager.instance.MuteMusic(!open);
		}
	
		if(MapManager.instance != null){
			MapManager.instance.MapSound.mute = !open;
		}
	}
	
	public static void SettingSound(bool open){
		if(open){
			OpenSound=1;
		}else{
			OpenSound=0;
		}
		PlayerPrefs.SetInt("OpenSound", OpenSound);
		
		if(SoundFxManager.instance != null){
			SoundFxManager.instance.MuteSound(!open);
		}
	}
	
	public static void SettingPush(bool open){
		if(open){
			OpenPush=1;
		}else{
			OpenPush=0;
		}
		PlayerPrefs.SetInt("OpenPush", OpenPush);
	}
	
	
	/// <summary>
	/// The prop adders add num as given, with no bounds check, so a negative num spends items and
	/// callers must check the count first.
	/// </summary>
	public static void AddPropAddTime(int num){//TIME
		PropAddTime += num;
		PlayerPrefs.SetInt("PropAddTime",PropAddTime);
	}
	
	public static void AddPropAddMove(int num){//MOVE
		PropAddMove += num;
		PlayerPrefs.SetInt("PropAddMove",PropAddMove);
	}
	
	public static void AddPropUniversal(int num){
		PropUniversal += num;
		PlayerPrefs.SetInt("PropUniversal",PropUniversal);
	}
	
	public static void AddPropRearrange(int num){
		PropRearrange += num;
		PlayerPrefs.SetInt("PropRearrange",PropRearrange);
	}
	
	public static void AddPropHammer(int num){
		PropHammer += num;
		PlayerPrefs.SetInt("PropHammer",PropHammer);
	}
	
	public static void AddPropFullLife(int num){
		PropFullLife += num;
		PlayerPrefs.SetInt("PropFullLife",PropFullLife);
	}
	
	
	
	
	/// <summary>
	/// Raises the cap to 8 and sets the fill time to 0. That value is in the past, so GetLives
	/// reports all 8 lives right away.
	/// </summary>
	public static void BuyMaxLife(){
		maxLive=8;
		SetFillAllTime(0);
		PlayerPrefs.SetInt("MaxLife", maxLive);
	}
	
	public static void BuySuperAngle(){
		SuperAngle=1;
		PlayerPrefs.SetInt("SuperAngle", SuperAngle);
	}
	
	
	/// <summary>
	/// needTime is the ticks left until lives are full, and each started interval of it counts as
	/// one missing life. With maxLive 5 and 1800 s per life, 2500 s left gives 2500/1800 + 1 = 2
	/// missing, so 3 lives.
	/// </summary>
	public static int GetLives(){
		
		long needTime = fillAllLifeTime- GameUtility.instance.GetSystemTime() ;
		if(needTime<0){
			return maxLive;
		}
		int lives = maxLive - (GetNeedTime(needTime)/getOneLiveSecs+1);
		// Reached when the time left is longer than maxLive lives can take, for example after the
		// device clock is moved back. Lives are clamped to 0, the wait restarts as a full refill
		// from now, and CheatTimes grows, which lengthens the interval on the next load.
		if(lives<0){
			lives = 0;
			
			long newtime = new DateTime(GameUtility.instance.GetSystemTime()).AddSeconds(getOneLiveSecs*maxLive).Ticks;
			SetFillAllTime(newtime);
			
			CheatTimes ++;
			PlayerPrefs.SetInt("CheatTimes", CheatTimes);
			
			Analytics.Event("CheatTime");
			
		}
		return lives;
	}
	
	/// <summary>
	/// Seconds until the next life, taken as the remainder within the current interval: 2500 s left
	/// with 1800 s per life gives 700.
	/// </summary>
	public static int GetLiveSecond(){
		long needTime = fillAllLifeTime- GameUtility.instance.GetSystemTime() ;
		
		if(needTime<0){
			return 0;
		}
		
		return GetNeedTime(needTime)%getOneLiveSecs;
	}
	
	/// <summary>
	/// Reads needTime as a DateTime and adds up only its hours, minutes and seconds. The result is
	/// therefore 0 to 86399, and any whole days in the span are dropped.
	/// </summary>
	public static int GetNeedTime(long needTime){
		DateTime time = new DateTime(needTime);
		return time.Second +time.Minute*60+time.Hour*60*60;
	}

	public static int GetGolds(){
		return golds;
	}
	
	public static void SetGolds(int gold){
		golds = gold;
		PlayerPrefs.SetInt("Golds", golds);
	}
	
	public static void AddGolds(int gold){
		golds += gold;
		PlayerPrefs.SetInt("Golds", golds);
	}
	
	public static long GetFillAllTime(){
		return fillAllLifeTime;
	}
	
	/// <summary>
	/// Spends one life by moving the full-again time one interval later. When lives are full, the
	/// interval starts from now instead of from the old tick value, which is already past; with 5
	/// of 5 lives the fill time becomes now + 1800 s.
	/// </summary>
	public static void AddOneFillTime(){
		if(GetLives()>= maxLive){//初始状态。
			fillAllLifeTime = new DateTime(GameUtility.instance.GetSystemTime()).AddSeconds(getOneLiveSecs).Ticks;
		}else{
			fillAllLifeTime = new DateTime(fillAllLifeTime).AddSeconds(getOneLiveSecs).Ticks;
		}
		PlayerPrefs.SetString("FillAllTime", fillAllLifeTime.ToString());
		
		// With no lives left, a notification is scheduled for the full-again time. Otherwise
		// pending notifications are cleared and the bonus notification is set instead.
		if(GetLives()<=0 && PushManager.instance != null){
			PushManager.instance.PushNotification(fillAllLifeTime);
		}else if(PushManager.instance != null){
			PushManager.instance.Clear();
			PushManager.instance.BonusNotification();
		}

	}
	
	
	
	/// <summary>
	/// Gives back one life by pulling the full-again time one interval earlier. Pending
	/// notifications are cleared because they were set for the old time.
	/// </summary>
	public static void MinusOneFillTime(){
		
		fillAllLifeTime = new DateTime(fillAllLifeTime).AddSeconds(-getOneLiveSecs).Ticks;
		PlayerPrefs.SetString("FillAllTime", fillAllLifeTime.ToString());
		
		
		if(PushManager.instance != null){
			PushManager.instance.Clear();
		}
		
	}

	public static void SetFillAllTime(long time){
		fillAllLifeTime = time;
		PlayerPrefs.SetString("FillAllTime", fillAllLifeTime.ToString()); 
	}
	
	public static int GetPassLevel(){
		return passLevel;
	}
	
	public static void SetPassLevel(int pass){
		passLevel = pass;
		PlayerPrefs.SetInt("PassLevel", passLevel);
	}
	
	
	public static int GetPassMap(){
		return passMap;
	}
	
	public static void SetPassMap(int pass){
		passMap = pass;
		PlayerPrefs.SetInt("PassMap", passMap);
	}

	public static int GetShowAnimLevel(){
		return showAnimLevel;
	}
	
	public static void SetShowAnimLevel(int show){
		showAnimLevel = show;
		PlayerPrefs.SetInt("ShowAnimLevel", showAnimLevel);
	}
	
	/// <summary>
	/// level must be 0 to totalLevel-1; any other index throws IndexOutOfRangeException.
	/// </summary>
	public static int GetLevelScore(int level){
		return levelScore[level];
	}
	
	public static void SetLevelScore(int level,int score){
		levelScore[level] = score;
		PlayerPrefs.SetInt("LevelScore" + level , score);
	}
	
	
	public static void SetTutorial(int index){
		ShowTutorial = index;
		PlayerPrefs.SetInt("ShowTutorial",ShowTutorial );
	}
	
	public static void AddBuyIapCoins(int coins){
		
		BuyIAPCoins += coins;
		PlayerPrefs.SetInt("BuyIAPCoins", BuyIAPCoins);
	}
	
	public static void BuyGift(){
		BuyGiftDone=1;
		PlayerPrefs.SetInt("BuyGiftDone", BuyGiftDone);
	}
	
	public static int GetVersion(){
		return version;
	}
	
	/// <summary>
	/// Stores GAME_VERSION as the save version, both in memory and in PlayerPrefs; GetVersion
	/// returns that value.
	/// </summary>
	public static void UpdateBonus(){
		version = GAME_VERSION;
		PlayerPrefs.SetInt("Version",version);
	}
	
	public static void AddAdPassLevel(){
		AdPassLevelNum++;
		PlayerPrefs.SetInt("AdPassLevelNum", AdPassLevelNum);
	}
	
	public static void AddAdTryLevel(){
		AdTryLevelNum++;
		PlayerPrefs.SetInt("AdTryLevelNum", AdTryLevelNum);
	}
	
	/// <summary>
	/// Sets both ad counters to zero, in memory and in PlayerPrefs.
	/// </summary>
	public static void ResetAd(){
		AdPassLevelNum=0;
		AdTryLevelNum=0;
		
		PlayerPrefs.SetInt("AdPassLevelNum", AdPassLevelNum);
		PlayerPrefs.SetInt("AdTryLevelNum", AdTryLevelNum);
	}
}
