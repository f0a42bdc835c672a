/*
 * Drives the level map screen: on load it reads saved progress to place the map, unlock maps and
 * choose which buttons and panels appear. Each frame it then refreshes lives, gold and the life
 * timer, and about once a second it re-checks the ad, gift, daily bonus and leaderboard buttons.
 * Maps hold ten levels each and sit 768 units apart, so level / 10 picks the map both for placing
 * the map and for unlocking. UI callbacks open and close panels, spend gold or props, and hand off
 * to IAPManager, ChartBoostManager and Umeng. The static instance is set in Awake, before Start
 * and MoveCameraToMap read it.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class MapManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the latest MapManager; Start and MoveCameraToMap read levelPrefabs through
	/// it.
	/// </summary>
	public static MapManager instance;

	/// <summary>
	/// Its length is the total level count: passLevel equal to it means every level is done, and
	/// levels past it are clamped to the last one.
	/// </summary>
	public GameObject[] levelPrefabs;
	public AudioSource MapSound;
	public AudioSource UnlockSound;
	public AudioSource BuyIapSound;
	public UILabel LifeLabel;
	public UILabel TimeLabel;
	public UILabel GoldLabel;
	public UILabel UseLifeLabel;

	public GameObject UseLifePropPanel;
	public GameObject NoMoreLifePanel;

	public GameObject PlayerAvatar;
	public GameObject StartGame;
	public GameObject MapList;
	public GameObject BlockTouch;

	public GameObject AddLifeButton;
	public GameObject AdColonyButton;
	public GameObject PlayVideoButton;
	public GameObject MoreAppsButton;
	public GameObject RateAppButton;
	public GameObject DailyBonusButton;

	public GameObject BuyGiftButton;
	public GameObject BuyGiftPanel;
	public UILabel BuyGiftPriceLabel;
	public GameObject BuyGiftLoadingPanel;
	public GameObject BuyGiftFinishPanel;

	public GameObject DiscountLabel;
	public GameObject UnlockMapPanel;
	public GameObject RatePanel;
	public GameObject VideoPanel;
	public GameObject UpdatePanel;

	public GameObject BuyMapButton;
	public GameObject GoShopButton;

	public GameObject LeaderBoardButton;
	public GameObject UnlockWarningPanel;
	public GameObject LevelFinishPanel;
	public GameObject UpdateBonusPanel;
	
	/// <summary>
	/// Entry k covers map k + 1: Start hides the first passMap entries, and BuyMap animates entry
	/// passMap - 1 after raising passMap.
	/// </summary>
	public GameObject[] LockMapObject;
	public GameObject[] LockMapLevel;
	public GameObject[] HaveHeart;
	public UILabel[] HaveHeartLabel;

	internal int[] HaveHeartNum = new int[11];
	public Camera UICamera;

	public GameObject SettingPanel;
	public GameObject ShopPanel;
	public GameObject QuitPanel;

	/// <summary>
	/// Seconds since the last slow check in Update; starting at 0.8 makes the first check run about
	/// 0.2 s after the scene starts.
	/// </summary>
	private float checkTime = 0.8f;
	/// <summary>
	/// Time of the last accepted back press, used to ignore presses less than 0.5 s apart.
	/// </summary>
	private float pressTime = 0;

	void Awake()
	{
		instance = this;
		// Only one heart marker is shown, the one for the map that can be bought next.
		for (int i = 0; i < HaveHeart.Length; i++) {
			HaveHeart [i].SetActive (false);
		}
		// Example: passLevel 23 gives 2, so with passMap 1 HaveHeart[1] is shown, while with
		// passMap 2 none is.
		int haveHeartMap = SaveData.GetPassLevel () / 10;
		if (SaveData.passMap < haveHeartMap) {
			HaveHeart [SaveData.passMap].SetActive (true);
		}
		for(int i = 0; i < HaveHeartLabel.Length; i++)
		{
			HaveHeartLabel[i].text = "0/22";
		}
		// Only when a GameUtility instance exists; Update's daily bonus check later reads GetDate
		// from it.
		if (GameUtility.instance != null) {
			GameUtility.instance.GetInternetTime ();
		}
	}

	// Use this for initialization
	void Start () {
		MoveCameraToMap (SaveData.CurrentLevel);
		// Also bounded by LockMapObject.Length, so a passMap larger than the array never indexes
		// past its end.
		for (int i = 0; i < SaveData.GetPassMap() && i < LockMapObject.Length; i++) {
			LockMapObject [i].SetActive (false);
		}

        if (GameUtility.ShowVideoAD && ChartBoostManager.instance != null && ChartBoostManager.instance.hasCacheVideo)
        {
            PlayVideoButton.SetActive(true);
            PlayVideoButton.GetComponent<TweenScale>().enabled = true;
        }

		if (GameUtility.ShowMoreApps && ChartBoostManager.instance != null && ChartBoostManager.instance.hasCacheMoreApps) {
            MoreAppsButton.SetActive(true);
		}

		// Shown once per game version: only while the last rated version is older than
		// GAME_VERSION and more than 17 levels are passed.
		if (GameUtility.ShowRateApp && SaveData.RateAppVersion < SaveData.GAME_VERSION && SaveData.passLevel > 17) {
			RateAppButton.SetActive (true);
		}
        
        // Product 0 is the gift; the button appears only while it is unbought and the store has
        // returned that product, so its price can fill the label.
        if(!Umeng.Analytics.IsJailBroken() && GameUtility.ShowBuyGift && SaveData.BuyGiftDone == 0 && IAPManager.instance != null && IAPManager.instance.GetProduct(0) != null)
        {
            BuyGiftButton.SetActive(true);
            BuyGiftPriceLabel.text = IAPManager.instance.GetProductPrice(0);
        }

        MapSound.Play();
        MapSound.mute = (SaveData.OpenMusic == 0);

		// At 8 lives the add button is hidden.
		if (SaveData.GetLives () == 8) {
			AddLifeButton.SetActive (false);
		}

        // With every level passed, the last map's heart marker is hidden because no map is left to
        // buy; for example 60 levels hides HaveHeart[5].
        if (SaveData.GetPassLevel() == instance.levelPrefabs.Length)
        {
            HaveHeart[instance.levelPrefabs.Length / 10 - 1].SetActive(false);
            // The finish panel plays only when the stored animation level is one past the final
            // level; resetting it to 0 stops the panel from coming back on the next map load.
            if (SaveData.GetShowAnimLevel() - 1 == instance.levelPrefabs.Length)
            {
                LevelFinishPanel.SetActive(true);
                SaveData.SetShowAnimLevel(0);
                UnlockSound.mute = (SaveData.OpenSound == 0);
                UnlockSound.Play();
                Umeng.Analytics.Event("FinishLevel");
            }
        }

        // Launch interstitials show at most once per launch: the flag is cleared whether or not an
        // ad played, and only players past level 10 see one.
        if (GameUtility.ShowLaunchAdmob)
        {
            if (GameUtility.interstitial.IsLoaded()
                && SaveData.GetPassLevel() > 10)
            {
                GameUtility.interstitial.Show();
            }

            GameUtility.ShowLaunchAdmob = false;
        }

        if(GameUtility.ShowLaunchAD)
        {
            if(ChartBoostManager.instance != null && ChartBoostManager.instance.hasCacheInterstitial && SaveData.GetPassLevel() > 10)
            {
                ChartBoostManager.instance.ShowInterstitial();
            }
            GameUtility.ShowLaunchAD = false;
        }

        if(!GameUtility.ShowAnnouncement)
        {
            GameUtility.ShowAnnouncement = true;
        }

        if(IAPManager.instance != null && IAPManager.instance.discount)
        {
            DiscountLabel.SetActive(true);
        }
        
        // A newer store version shows the update prompt once per run via hasShowUpdatePanel;
        // otherwise a saved version older than GAME_VERSION brings up the update bonus panel.
        if(GameUtility.AppStoreVersion > SaveData.GAME_VERSION && !GameUtility.hasShowUpdatePanel)
        {
            UpdatePanel.SetActive(true);
            GameUtility.hasShowUpdatePanel = true;
        }else if(GameUtility.AppStoreVersion <= SaveData.GAME_VERSION && SaveData.GetVersion() < SaveData.GAME_VERSION)
        {
            //添加常规的奖励
            UpdateBonusPanel.SetActive(true);
        }

        if (!GameUtility.CloseLeaderBoard && checkLeaderBoard())
        {
            LeaderBoardButton.SetActive(true);
        }

        // Invoke calls SubmitToLeaderBoard by its name string half a second after Start, so
        // renaming that method silently breaks the call.
        Invoke("SubmitToLeaderBoard", 0.5f);
	}

    private void SubmitToLeaderBoard()
    {
        if (checkLeaderBoard())
        {
            int totalStars = 0;
            for (int i = 0; i < HaveHeartNum.Length; i++)
            {
                totalStars += HaveHeartNum[i];
            }
            SaveData.SubmitTotalStars(totalStars);
            SaveData.SubmitHighScores();
        }
    }

    private bool checkLeaderBoard()
    {
        return false;
    }

	void OnApplicationPause()
	{
	}

    /// <summary>
    /// Clamps level to the last level, then slides to its map: each map is 768 units wide and holds
    /// ten levels, so level 25 gives targetPosX = -768 * 2 = -1536.
    /// </summary>
    public void MoveCameraToMap(int level)
    {
        if (level >= instance.levelPrefabs.Length)
        {
            level = instance.levelPrefabs.Length-1;
        }
		float targetPosX = -768 * (level / 10);

		// MoveRelative takes an offset, hence the subtraction of the current x; the SpringPanel
		// target is set to the same x so the spring's target matches the new position.
		MapList.GetComponent<UIDraggablePanel> ().MoveRelative (new Vector3(targetPosX - MapList.transform.localPosition.x, 0, 0));
        MapList.GetComponent<SpringPanel>().target.x = targetPosX;
    }

	/// <summary>
	/// Costs 50 gold and works only while passMap is below passLevel / 10. Example: passLevel 20
	/// and passMap 1 set passMap to 2, animate LockMapObject[1] and enable the level button
	/// collider under LockMapLevel[1]. The unlock panel closes first, whether or not the purchase
	/// goes through.
	/// </summary>
	public void BuyMap()
	{
        UnlockMapPanel.SetActive (false);
		if (SaveData.GetGolds () >= 50 && SaveData.passMap < SaveData.GetPassLevel() / 10) {
			SaveData.AddGolds (-50);
			int lockedMap = SaveData.GetPassLevel () / 10;
			SaveData.SetPassMap (lockedMap);
			LockMapObject [lockedMap - 1].GetComponent<Animator> ().enabled = true;
			LockMapLevel [lockedMap - 1].transform.FindChild ("LevelButton").GetComponent<BoxCollider> ().enabled = true;
            UnlockSound.mute = (SaveData.OpenSound == 0);
            UnlockSound.Play();
		}
	}

    /// <summary>
    /// Finds the map on screen from the list's x position: posX = 400 - x, cast to int, then
    /// divided by 768. For example x = -1536 gives 1936 / 768 = 2. A map beyond passLevel / 10 gets
    /// a warning; otherwise the unlock panel offers buying for 50 gold or, when gold is short, the
    /// shop.
    /// </summary>
    public void UnLockMap()
    {
        float posX = 400 - MapList.transform.localPosition.x;
        int mapNum = (int)posX / 768;
        int passMap = SaveData.GetPassLevel() / 10;
        if (passMap < mapNum)
        {
            UnlockWarningPanel.SetActive(true);
        }
        else
        {
            UnlockMapPanel.SetActive(true);
            if (SaveData.GetGolds() < 50)
            {
                BuyMapButton.SetActive(false);
                GoShopButton.SetActive(true);
            }
            else
            {
                BuyMapButton.SetActive(true);
                GoShopButton.SetActive(false);
            }
        }
    }

    public void CloseUnlockWarning()
    {
        UnlockWarningPanel.SetActive(false);
    }

    public void CloseUnlockPanel()
    {
        UnlockMapPanel.SetActive(false);
    }

    public void OpenRatePanel()
    {
        RatePanel.SetActive(true);
    }

    public void OpenVideoPanel()
    {
        VideoPanel.SetActive(true);
    }

    public void CloseRatePanel()
    {
        RatePanel.SetActive(false);
    }

    public void CloseVideoPanel()
    {
        VideoPanel.SetActive(false);
    }

    public void UpdateApp()
    {
        CloseUpdatePanel();
        Application.OpenURL("itms-apps://itunes.apple.com/app/monster-bang-2d/idAPP_STORE_ID?ls=1&mt=8");
        Umeng.Analytics.Event("UpdateApp");
    }

    public void CloseUpdatePanel()
    {
        UpdatePanel.SetActive(false);
    }

    /// <summary>
    /// Hides the panel, calls SaveData.UpdateBonus, then grants 10 gold and one each of the
    /// full-life, universal and hammer props.
    /// </summary>
    public void GetUpdateBonus()
    {
        UpdateBonusPanel.SetActive(false);
        SaveData.UpdateBonus();
        SaveData.AddGolds(10);
        SaveData.AddPropFullLife(1);
        SaveData.AddPropUniversal(1);
        SaveData.AddPropHammer(1);
    }
    
	/// <summary>
	/// Starts a level while a life is left; with none it offers a full-life prop if one is owned,
	/// else the no-life panel.
	/// </summary>
	void PlayLevel()
	{
        if (SaveData.GetLives() > 0)
        {
            // Clearing ShowLaunchAD stops Start from offering the launch interstitial when the map
            // loads again.
            GameUtility.ShowLaunchAD = false;
            Application.LoadLevel("Loading");
            LoadingManager.loadScene = 1;
        }
        else if (SaveData.PropFullLife > 0)
        {
            UseLifePropPanel.SetActive(true);
            // The localized "usefulllife" text is used as a format string, filled with the number
            // of props owned.
            UseLifeLabel.text = string.Format(LanguageManager.GetText("usefulllife"), SaveData.PropFullLife);
        }
        else
        {
            NoMoreLifePanel.SetActive(true);
        }
	}

    public void CloseNoMoreLifePanel()
    {
        NoMoreLifePanel.SetActive(false);
    }

	// Update is called once per frame
	void Update () {

		// Read from SaveData every frame, not only when a value changes.
		LifeLabel.text = "" + SaveData.GetLives ();
        GoldLabel.text = "" + SaveData.GetGolds();
		int second = SaveData.GetLiveSecond ();
		// Formats the countdown as m:ss; for example 125 seconds gives 2:05.
		string minute = "" + second / 60;
		string s = "" + second % 60;
		if (second % 60 < 10) {
			s = "0" + second % 60;
		}

		// The timer is blank only when lives are at maxLive and no countdown remains.
		if (second <= 0 && SaveData.GetLives () == SaveData.maxLive) {
			TimeLabel.text = string.Empty;
		} else {
			TimeLabel.text = minute + ":" + s;
		}
        
        // These checks repeat about once a second, so ad caches and store products that become
        // ready after Start still bring up their buttons.
        checkTime += Time.deltaTime;
        if(checkTime > 1)
        {
            if(GameUtility.ShowMoreApps && !MoreAppsButton.activeSelf && ChartBoostManager.instance != null && ChartBoostManager.instance.hasCacheMoreApps)
            {
                MoreAppsButton.SetActive(true);
            }

            if (GameUtility.ShowVideoAD && ChartBoostManager.instance != null && ChartBoostManager.instance.hasCacheVideo)
            {
                PlayVideoButton.SetActive(true);
                PlayVideoButton.GetComponent<TweenScale>().enabled = true;
            }

            // Needs DailyBonusOpenNum above both 0 and the saved open count, fewer than 2 cheat
            // marks, and a date later than the saved bonus date.
            if (GameUtility.DailyBonusOpenNum > 0 && GameUtility.DailyBonusOpenNum > SaveData.DailyBonusOpen
                && SaveData.CheatTimes < 2 && !DailyBonusButton.activeSelf && GameUtility.instance.GetDate() > SaveData.DailyBonusDate)
            {
                DailyBonusButton.SetActive(true);
            }

            if(GameUtility.ShowBuyGift && !BuyGiftButton.activeSelf && SaveData.BuyGiftDone == 0 && IAPManager.instance != null && IAPManager.instance.GetProduct(0) != null && !Umeng.Analytics.IsJailBroken())
            {
                BuyGiftButton.SetActive(true);
                BuyGiftPriceLabel.text = IAPManager.instance.GetProductPrice(0);
            }

            if (!LeaderBoardButton.activeSelf && !GameUtility.CloseLeaderBoard && checkLeaderBoard())
            {
                LeaderBoardButton.SetActive(true);
            }

            checkTime = 0;
        }

        // GetKeyDown is true only in the frame the key goes down, so one press, however long it is
        // held, closes one panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonPressed();
        }
	}

    /// <summary>
    /// Ignores presses within 0.5 s of the last accepted one. The gift loading panel closes on its
    /// own; then only the first open panel, in the order gift, settings, shop, start game, quit, is
    /// closed. When none is open the quit panel opens, so a second press closes it again.
    /// </summary>
    private void OnBackButtonPressed()
    {
        if(Time.time - pressTime < 0.5f)
            return;
        pressTime = Time.time;
        if (BuyGiftLoadingPanel.activeSelf)
        {
            BuyGiftLoadingPanel.SetActive(false);
        }

        if (BuyGiftPanel.activeSelf)
        {
            BuyGiftPanel.SetActive(false);
        }
        else if (SettingPanel.activeSelf)
        {
            SettingPanel.SetActive(false);
        }
        else if (ShopPanel.activeSelf)
        {
            ShopPanel.SetActive(false);
        }
        else if (StartGame.activeSelf)
        {
            StartGame.SetActive(false);
        }
        else if (QuitPanel.activeSelf)
        {
            QuitPanel.SetActive(false);
        }
        else
        {
            QuitPanel.SetActive(true);
        }
    }

    private void BackGame()
    {
        QuitPanel.SetActive(false);
    }

    private void QuitGame()
    {
        QuitPanel.SetActive(false);
        // The quit panel is hidden first, then Unity is asked to quit the application.
        Application.Quit();
    }

	/// <summary>
	/// With exactly 5 lives and no countdown left it flags the prop shop; otherwise an owned
	/// full-life prop opens the use panel, and without one the shop is flagged through
	/// GameUtility.EnterBuyProp.
	/// </summary>
	public void AddLife()
	{
        if (SaveData.GetLives() == 5 && SaveData.GetLiveSecond() <= 0)
        {
            GameUtility.EnterBuyProp = true;
        }
        else if (SaveData.PropFullLife > 0)
        {
            // Turns off the first four UIButtonTween components while the panel is open; this
            // needs at least four, and CloseUsePropPanel turns all of them back on.
            this.AddLifeButton.GetComponents<UIButtonTween>()[0].enabled = false;
            this.AddLifeButton.GetComponents<UIButtonTween>()[1].enabled = false;
            this.AddLifeButton.GetComponents<UIButtonTween>()[2].enabled = false;
            this.AddLifeButton.GetComponents<UIButtonTween>()[3].enabled = false;
            UseLifePropPanel.SetActive(true);
            UseLifeLabel.text = string.Format(LanguageManager.GetText("usefulllife"), SaveData.PropFullLife);
        }
        else
        {
            GameUtility.EnterBuyProp = true;
        }
	}

	public void PropShop()
	{
        GameUtility.EnterBuyProp = true;
	}

	/// <summary>
	/// Spends one full-life prop and calls SetFillAllTime(0); if lives then read 8 the add button
	/// is hidden, and closing the panel turns its tweens back on.
	/// </summary>
	public void UseLifeProp()
	{		
		SaveData.AddPropFullLife (-1);
		SaveData.SetFillAllTime (0);
		if (SaveData.GetLives () == 8) {
			AddLifeButton.SetActive (false);
		}
        CloseUsePropPanel();
        Umeng.GA.Use("lifepack", 1, 50);
	}

	public void CloseUsePropPanel()
	{
		UseLifePropPanel.SetActive (false);
		foreach (UIButtonTween t in AddLifeButton.GetComponents<UIButtonTween>()) t.enabled = true;
	}

	public void CloseLevelFinishPanel()
	{
		LevelFinishPanel.SetActive (false);
	}

    public void BuyGift()
    {
        // Relies on IAPManager.instance existing, which Start and Update check before they show
        // the gift button.
        IAPManager.instance.PurchaseGift();
    }

    public void CloseFinishPanel()
    {
        BuyGiftFinishPanel.SetActive(false);
        BuyGiftPanel.SetActive(false);
    }

	/// <summary>
	/// Hides the button and opens the review page when the remote config value RateLink is "yes",
	/// or the app page otherwise; it then records the rating and grants 1 gold, logging both to
	/// analytics.
	/// </summary>
	public void RateApp()
	{
        RateAppButton.SetActive(false);
        CloseRatePanel();
        if (Umeng.Analytics.GetConfigParamForKey("RateLink") == "yes") 
        {
            Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=APP_STORE_ID");
        } 
        else 
        {
            Application.OpenURL("itms-apps://itunes.apple.com/app/monster-bang-2d/idAPP_STORE_ID?ls=1&mt=8");
        }	
        SaveData.RateThisApp();
        SaveData.AddGolds(1);
        Umeng.GA.Bonus(1, Umeng.GA.BonusSource.RateBonus);
        Umeng.Analytics.Event("RateApp");
	}
	
	public void ShowMoreApps()
	{
        Umeng.Analytics.Event("Touch_MoreApps");
        if(ChartBoostManager.instance != null && ChartBoostManager.instance.hasCacheMoreApps)
        {
            ChartBoostManager.instance.ShowMoreApps();
        }
	}

    public void ShowLeaderBoard()
    {
    }

	public void PlayVideo()
	{
        ChartBoostManager.instance.ShowVideo();
        VideoPanel.SetActive(false);
	}

	public void EnableCheat()
	{
        SaveData.passLevel = levelPrefabs.Length;
		SaveData.golds = 10000;
        Application.LoadLevel("GameMap");
	}
}
