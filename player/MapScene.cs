/*
 * Builds the map scene. A root carries MapManager with the shared level prefabs and the life, time
 * and gold labels. Below it come a sideways-scrolling list holding two pages of level buttons, a
 * lock after each page, one dot per page, the start panel, the shop, settings and life panels, the
 * rating, video, update and gift panels, the offer buttons and a main menu. Level buttons are made
 * before the locks because LockMapLevel looks up Level11 by name, and most buttons address the map
 * root, where MapManager lives.
 */
using UnityEngine;

namespace Player {

	public static partial class Scenes {

		static void GameMap() {
			GameObject go = Obj(null, "Map");
			MapManager m = go.AddComponent<MapManager>();
			m.levelPrefabs = Levels.All();
			Sounds(m);
			m.UICamera = Add<Camera>(go, "UICamera");
			m.LifeLabel = Label(go, "LifeLabel");
			m.TimeLabel = Label(go, "TimeLabel");
			m.GoldLabel = Label(go, "GoldLabel");
			m.PlayerAvatar = Label(go, "PlayerAvatar", "avatar").gameObject;
			m.BlockTouch = Obj(go, "BlockTouch", false);
			m.DiscountLabel = Label(go, "DiscountLabel", "sale", false).gameObject;

			// The level map: one page of 10 levels per map, scrolled sideways.
			m.MapList = Obj(null, "MapList");
			m.MapList.AddComponent<UIDraggablePanel>();
			m.MapList.AddComponent<SpringPanel>();
			GameObject[] groups = { Obj(m.MapList, "Map1"), Obj(m.MapList, "Map2") };
			// Levels 1 to 10 go to Map1 and levels 11 to 20 to Map2; level 14 gives (14 - 1) / 10
			// = 1. A 21st level would index groups[2], which does not exist.
			for (int n = 1; n <= m.levelPrefabs.Length; n++) MapLevelButton(groups[(n - 1) / 10], n);

			// The lock after each map, with the stars counted towards it; the last stands for
			// maps still to come.
			m.LockMapObject = new GameObject[2];
			m.HaveHeart = new GameObject[2];
			m.HaveHeartLabel = new UILabel[2];
			for (int i = 0; i < 2; i++) {
				// The locks are named Lock2 and Lock3 from i + 2; each one's Animator starts
				// disabled with endsHidden set.
				GameObject l = Obj(m.MapList, "Lock" + (i + 2));
				Animator unlock = l.AddComponent<Animator>();
				unlock.enabled = false;
				unlock.endsHidden = true;
				m.LockMapObject[i] = l;
				m.HaveHeart[i] = Obj(l, "HaveHeart");
				m.HaveHeartLabel[i] = Label(m.HaveHeart[i], "Stars");
			}
			// Only the first lock gets an unlock button; the second holds a NextLevel child whose
			// LevelButton collider starts disabled.
			Button(m.LockMapObject[0], "UnlockButton", go, "UnLockMap");
			Obj(Obj(m.LockMapObject[1], "NextLevel"), "LevelButton").AddComponent<BoxCollider>().enabled = false;
			// FindChild relies on the names made above: Level11 under Map2, and NextLevel under
			// the second lock. A missing child would give null here and throw on .gameObject.
			m.LockMapLevel = new GameObject[] { groups[1].transform.FindChild("Level11").gameObject, m.LockMapObject[1].transform.FindChild("NextLevel").gameObject };

			// One dot per page: dot i gets dotNum i, the scrolling list and page i - 1.
			for (int i = 1; i <= 2; i++) {
				MapDot d = Button(go, "Dot" + i, null, "GoThisMap").AddComponent<MapDot>();
				d.dotNum = i;
				d.highLight = Label(d.gameObject, "HighLight", "here", false).gameObject;
				d.MapList = m.MapList;
				d.MapLevelGroup = groups[i - 1];
			}

			// The level start panel.
			m.StartGame = Panel("StartPanel");
			StarGamePanel sp = m.StartGame.AddComponent<StarGamePanel>();
			sp.TitleText = Label(m.StartGame, "Title");
			sp.TargetText = Label(m.StartGame, "Target");
			sp.StarObject = Obj(m.StartGame, "StarObject");
			sp.Bowknot = Obj(m.StartGame, "Bowknot");
			sp.BowknotPurple = Obj(m.StartGame, "BowknotPurple");
			sp.Heart1 = Label(m.StartGame, "Star1", "*").gameObject;
			sp.Heart2 = Label(m.StartGame, "Star2", "*").gameObject;
			sp.Heart3 = Label(m.StartGame, "Star3", "*").gameObject;
			// Six LevelType children, named LevelType1 to LevelType6.
			sp.LevelType = new GameObject[6];
			for (int i = 0; i < 6; i++) sp.LevelType[i] = Obj(m.StartGame, "LevelType" + (i + 1), false);
			// The level type panel is opened and closed by messages to the start panel, while Play
			// is addressed to the map root.
			Button(m.StartGame, "TypeButton", m.StartGame, "ShowLevelTypePanel");
			sp.LevelTypePanel = Obj(m.StartGame, "LevelTypePanel", false);
			sp.LevelTypePanelText = Label(sp.LevelTypePanel, "Text");
			Button(sp.LevelTypePanel, "Close", m.StartGame, "HideLevelTypePanel");
			Button(m.StartGame, "Play", go, "PlayLevel");
			Opener(m.StartGame, "Close", m.StartGame);

			// The map's shop is built with no parent and passed on to LifePanels with PropShop,
			// where the game scene passes ShowShop and null.
			m.ShopPanel = Shop(null);
			m.SettingPanel = Settings();
			GameObject[] life = LifePanels(go, "PropShop", m.ShopPanel, out m.UseLifeLabel);
			m.UseLifePropPanel = life[0];
			m.NoMoreLifePanel = life[1];

			m.QuitPanel = Panel("QuitPanel", "quit");
			m.QuitPanel.AddComponent<WeakMusic>();
			Button(m.QuitPanel, "Yes", go, "QuitGame");
			Button(m.QuitPanel, "No", go, "BackGame");

			m.UnlockMapPanel = Panel("UnlockMapPanel");
			m.BuyMapButton = Button(m.UnlockMapPanel, "BuyMap", go, "BuyMap");
			// GoShop closes the unlock panel and is also tied to the shop through Toggle; the
			// value Toggle returns is stored as GoShopButton.
			m.GoShopButton = Toggle(Button(m.UnlockMapPanel, "GoShop", go, "CloseUnlockPanel"), m.ShopPanel);
			Button(m.UnlockMapPanel, "Close", go, "CloseUnlockPanel");
			m.UnlockWarningPanel = Panel("UnlockWarningPanel");
			Button(m.UnlockWarningPanel, "OK", go, "CloseUnlockWarning");

			m.RatePanel = Panel("RatePanel");
			Button(m.RatePanel, "Rate", go, "RateApp");
			Button(m.RatePanel, "Close", go, "CloseRatePanel");
			m.VideoPanel = Panel("VideoPanel");
			Button(m.VideoPanel, "Play", go, "PlayVideo");
			Button(m.VideoPanel, "Close", go, "CloseVideoPanel");
			m.UpdatePanel = Panel("UpdatePanel");
			Button(m.UpdatePanel, "Update", go, "UpdateApp");
			Button(m.UpdatePanel, "Close", go, "CloseUpdatePanel");
			m.UpdateBonusPanel = Panel("UpdateBonusPanel");
			Button(m.UpdateBonusPanel, "Get", go, "GetUpdateBonus");
			m.LevelFinishPanel = Panel("LevelFinishPanel");
			Button(m.LevelFinishPanel, "OK", go, "CloseLevelFinishPanel");

			m.BuyGiftPanel = Panel("BuyGiftPanel", "gift");
			Text(m.BuyGiftPanel, "Text", "giftdes");
			m.BuyGiftPriceLabel = Label(m.BuyGiftPanel, "Price");
			Button(m.BuyGiftPanel, "Buy", go, "BuyGift");
			Opener(m.BuyGiftPanel, "Close", m.BuyGiftPanel);
			m.BuyGiftLoadingPanel = Panel("BuyGiftLoadingPanel", "buying");
			m.BuyGiftFinishPanel = Panel("BuyGiftFinishPanel");
			GameObject fin = Obj(m.BuyGiftFinishPanel, "FinishPanel");
			Text(fin, "doneLabel", "buygiftdone");
			Text(fin, "failLabel", "buygiftfail");
			Button(m.BuyGiftFinishPanel, "OK", go, "CloseFinishPanel");

			// The map's buttons; those the code shows when their offer is ready start hidden.
			m.AddLifeButton = Button(go, "AddLifeButton", go, "AddLife");
			// AddLife switches off four tweens: the first opens the shop; the other three stand for
			// its opening animations and move nothing here.
			Toggle(m.AddLifeButton, m.ShopPanel);
			for (int i = 0; i < 3; i++) m.AddLifeButton.AddComponent<UIButtonTween>();
			// BuyGiftButton opens the gift panel through Opener and then starts inactive, like the
			// offer buttons switched off below.
			m.BuyGiftButton = Opener(go, "BuyGiftButton", m.BuyGiftPanel);
			m.BuyGiftButton.SetActive(false);
			m.PlayVideoButton = Button(go, "PlayVideoButton", go, "OpenVideoPanel");
			m.PlayVideoButton.AddComponent<TweenScale>();
			m.PlayVideoButton.SetActive(false);
			m.MoreAppsButton = Button(go, "MoreAppsButton", go, "ShowMoreApps");
			m.MoreAppsButton.SetActive(false);
			m.RateAppButton = Button(go, "RateAppButton", go, "OpenRatePanel");
			m.RateAppButton.SetActive(false);
			m.LeaderBoardButton = Button(go, "LeaderBoardButton", go, "ShowLeaderBoard");
			m.LeaderBoardButton.SetActive(false);
			// DailyBonusButton and AdColonyButton are made as plain objects, with no message.
			m.DailyBonusButton = Obj(go, "DailyBonusButton", false);
			m.AdColonyButton = Obj(go, "AdColonyButton", false);
			Opener(go, "ShopButton", m.ShopPanel);
			Opener(go, "SettingButton", m.SettingPanel);
			// The cheat button is placed inside the settings panel but addresses EnableCheat to
			// the map root.
			Button(m.SettingPanel, "Cheat", go, "EnableCheat");

			// The main menu gets its own panel and manager; its Start button addresses the menu
			// itself, and MenuButton on the map root opens it.
			GameObject menu = Panel("MainMenuPanel");
			menu.AddComponent<MainMenuManager>();
			Button(menu, "Start", menu, "StartGame");
			Opener(go, "MenuButton", menu);
		}

		// One level on the map, with the children MapLevel looks up by name.
		static void MapLevelButton(GameObject group, int n) {
			GameObject lv = Obj(group, "Level" + n);
			GameObject b = Obj(lv, "LevelButton");
			b.AddComponent<BoxCollider>();
			b.AddComponent<UIButtonTween>();
			// The first star is the Star label itself; Star2, Star3 and their empty forms hang
			// under it.
			GameObject bg = Obj(b, "BG");
			GameObject star = Label(bg, "Star", "*", false).gameObject;
			Obj(star, "StarEmpty2");
			Obj(star, "StarEmpty3");
			Label(star, "Star2", "*", false);
			Label(star, "Star3", "*", false);
			Obj(bg, "Background0", false);
			Obj(bg, "EmptyBackground");
			Label(b, "LevelLabel", "", false);
			Obj(lv, "Avatar");
			// The lock's tweens start switched off; its fade ends with the lock gone.
			GameObject chain = Obj(lv, "chain");
			chain.AddComponent<TweenPosition>().enabled = false;
			chain.AddComponent<TweenScale>().enabled = false;
			GameObject lk = Label(lv, "lock", "locked").gameObject;
			lk.AddComponent<TweenRotation>().enabled = false;
			lk.AddComponent<TweenScale>().enabled = false;
			foreach (GameObject part in new GameObject[] { chain, lk }) {
				TweenAlpha fade = part.AddComponent<TweenAlpha>();
				fade.to = 0;
				fade.enabled = false;
			}
			// levelNo is the 1-based level number, the same n that chose the page.
			MapLevel ml = lv.AddComponent<MapLevel>();
			ml.levelNo = n;
			ml.HaloDot = Label(lv, "HaloDot", "next", false).gameObject;
			// The first level of each page gets no road dots and every other level gets three;
			// level 11 gives 11 % 10 = 1 and no dots, while level 12 gets three.
			ml.RoadDot = new GameObject[n % 10 == 1 ? 0 : 3];
			for (int i = 0; i < ml.RoadDot.Length; i++) {
				ml.RoadDot[i] = Obj(lv, "RoadDot" + i);
				Obj(ml.RoadDot[i], "emptydot");
				Label(ml.RoadDot[i], "dot", "dot", false);
			}
		}
	}
}
