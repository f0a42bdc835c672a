/*
 * End-to-end jobs that launch the game, drive it with clicks, back-key presses and timed runs,
 * then check panels, labels, colliders, PlayerPrefs and the engine-host, ad, analytics and
 * notification records. Most tests seed a save before launching. A Relaunch followed by Launch
 * checks what survived the restart. The test that swaps process-wide hooks puts them back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AdService;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests
{
	public class MapJobTests : Jobs
	{
		// Levels 1-10 at their top score: 30 stars.
		static object[] TenLevelsWith(int score, params object[] more)
		{
			// The array holds the PassLevel pair at 0–1, ten score pairs at 2–21 and the caller's
			// extra items from 22 on, so two extra items give 24 slots.
			object[] kv = new object[22 + more.Length];
			kv[0] = "PassLevel";
			kv[1] = 10;
			for (int i = 0; i < 10; i++) {
				// Keys run LevelScore0 to LevelScore9: for i = 0 the key lands at index 2 and its
				// score at 3, and for i = 9 at 20 and 21.
				kv[2 + 2 * i] = "LevelScore" + i;
				kv[3 + 2 * i] = score;
			}
			// Extra pairs go after the scores, so callers add keys without disturbing the
			// ten-level layout.
			more.CopyTo(kv, 22);
			return kv;
		}

		[Fact]
		public void Job13_TheNextMapOpensWith22Stars()
		{
			Saved(5, TenLevelsWith(9999));
			Launch();
			Run(3);
			Assert.Equal(1, PlayerPrefs.GetInt("PassMap"));
			// Level 11 is the first level past the ten seeded ones, so its enabled collider shows
			// the second map is open.
			Assert.True(Find(Level(11)).GetComponent<BoxCollider>().enabled);
			Assert.True(Find("MapList/Lock2").GetComponent<Animator>().enabled);
			Shown("MapList/Lock2", false);
			Assert.Equal("Level 11", Text("StartPanel/Title"));
		}

		[Fact]
		public void Job14_SettingsAreSavedAndAppliedOnTheNextRun()
		{
			Saved(5);
			Launch();
			Click("Map/SettingButton");
			Shown("SettingPanel/Music/StateOn");
			Click("SettingPanel/Music");
			Click("SettingPanel/Sound");
			Click("SettingPanel/Push");
			Shown("SettingPanel/Music/StateOff");
			Assert.True(MapManager.instance.MapSound.mute);
			// The three flags are checked as one sum of zero after one click on each toggle.
			Assert.Equal(0, PlayerPrefs.GetInt("OpenMusic") + PlayerPrefs.GetInt("OpenSound") + PlayerPrefs.GetInt("OpenPush"));
			Relaunch();
			Launch();
			// After the restart, the stored music flag must keep the map sound from being heard at
			// all.
			Assert.DoesNotContain("MapSound", EngineHost.Heard);
			Click("Map/SettingButton");
			Shown("SettingPanel/Sound/StateOff");
			Click("SettingPanel/Close");
			Play(1);
			Assert.True(SoundFxManager.instance.BG[SoundFxManager.instance.BGMusciIndex].mute);
			Assert.True(SoundFxManager.instance.AddMoveSound.mute);
			Assert.True(SoundFxManager.instance.columnFallSound.mute);
			// With push turned off, playing a level schedules no notification.
			Assert.Empty(DeviceNotifications.Scheduled);
		}

		[Fact]
		public void Job15_ALifeSpentClearsAndSetsTheReminderAndTheLastOneTheLivesFullNotice()
		{
			Saved(2);
			Launch();
			Play(1);
			LocalNotification n = Assert.Single(DeviceNotifications.Scheduled);
			Assert.Equal("The monsters miss you. Come back for a new level!", n.Body);
			// The 23.9–24 hour window allows for time elapsed since the reminder was scheduled.
			Assert.InRange((n.FireDate - DateTime.Now).TotalHours, 23.9, 24);
			Quit();
			Play(1);
			// The second play, after Quit, adds the lives-full notice as a second entry.
			Assert.Equal(2, DeviceNotifications.Scheduled.Count);
			n = DeviceNotifications.Scheduled[1];
			Assert.Equal("Your lives are full again. Come back and play!", n.Body);
			// 9000 seconds is 2.5 hours, and the 100-second margin again absorbs elapsed time.
			Assert.InRange((n.FireDate - DateTime.Now).TotalSeconds, 8900, 9000);
		}

		[Fact]
		public void Job16_UpdateBonusRateTheAppAndTheUpdatePrompt()
		{
			Saved(5, "Version", 999, "PassLevel", 18);
			Launch();
			Click("UpdateBonusPanel/Get");
			// Taking the update bonus gives 60 gold and one full-life pack, and rating then adds
			// one gold, giving 61.
			Assert.Equal("60", Text("Map/GoldLabel"));
			Assert.Equal(1, PlayerPrefs.GetInt("PropFullLife"));
			Click("Map/RateAppButton");
			Click("RatePanel/Rate");
			Shown("RatePanel", false);
			Shown("Map/RateAppButton", false);
			Assert.Equal("61", Text("Map/GoldLabel"));
			Relaunch();
			// The config is found through the GAME_CONFIG variable, and an AppStoreVersion of 1001
			// brings up the update prompt on this launch.
			string config = SavePath + ".config";
			File.WriteAllText(config, "AppStoreVersion=1001\n");
			Environment.SetEnvironmentVariable("GAME_CONFIG", config);
			List<string> log = new List<string>();
			// Debug output goes to the list so that the opened store link can be asserted.
			Debug.Output = log.Add;
			try {
				Launch();
				Shown("UpdateBonusPanel", false);
				Shown("Map/RateAppButton", false);
				Click("UpdatePanel/Update");
				Shown("UpdatePanel", false);
				Assert.Contains(log, l => l.StartsWith("Open URL: itms-apps://itunes.apple.com/app/"));
				Play(1);
				Quit();
				// The prompt must not return after a level is played and quit.
				Shown("UpdatePanel", false);
			} finally {
				// Restoring the variable, the output sink and the file keeps this config out of
				// later tests.
				Environment.SetEnvironmentVariable("GAME_CONFIG", null);
				Debug.Output = Console.WriteLine;
				File.Delete(config);
			}
		}

		[Fact]
		public void Job17_MoreAppsVideoTheLoseBannerAndTheInterstitialBackToTheMap()
		{
			Saved(5);
			Launch();
			Click("Map/MoreAppsButton");
			Assert.False(AdNetwork.Has(AdKind.MoreApps));
			Click("Map/PlayVideoButton");
			Click("VideoPanel/Play");
			Assert.False(AdNetwork.Has(AdKind.Video));
			Shown("VideoPanel", false);
			Play(1);
			RunOutOfMoves();
			// The banner is held in a local so the same object can be checked after the scene
			// returns to the map.
			GoogleMobileAds.Api.BannerView banner = Gm.bannerView;
			Assert.True(banner.IsShown);
			Assert.True(GameUtility.interstitial.IsLoaded());
			Click("LosePanel/Map");
			Until("GameMap");
			Assert.False(banner.IsShown);
			// After the return the banner is hidden and the interstitial no longer reads as
			// loaded.
			Assert.False(GameUtility.interstitial.IsLoaded());
		}

		[Fact]
		public void Job18_AnalyticsRecordTheSessionAndEachLevelStartedAndFailed()
		{
			// Launching with no seeded save records the session start and level 1's start, and
			// Quit records that level's failure.
			Launch();
			Assert.Contains("Start Google Play MIVITO", Umeng.Analytics.Recorded);
			Assert.Contains("StartLevel level__1", Umeng.Analytics.Recorded);
			Quit();
			Assert.Contains("FailLevel level__1", Umeng.Analytics.Recorded);
		}

		[Fact]
		public void Job19_TheBackKeyClosesAPanelThenAsksToQuit()
		{
			Saved(5);
			Launch();
			Click("Map/SettingButton");
			// The first back press closes settings without opening the quit prompt, and only a
			// second press asks to quit.
			Key();
			Shown("SettingPanel", false);
			Shown("QuitPanel", false);
			Key();
			Shown("QuitPanel");
			Click("QuitPanel/No");
			Shown("QuitPanel", false);
			Key();
			Click("QuitPanel/Yes");
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void Job20_ALevelWonIsKeptForTheNextRun()
		{
			Launch();
			Run(2);
			// 3000 added points before the moves run out turn the end of the level into a win.
			Gm.AddScore(3000);
			RunOutOfMoves();
			Shown("WinPanel");
			Assert.True(Gm.bannerView2.IsShown); // the win banner
			Click("WinPanel/Next");
			Until("GameMap");
			Run(3);
			// An alpha of 0 on level 2's lock label means the lock is drawn invisible.
			Assert.Equal(0, Find("MapList/Map1/Level2/lock").GetComponent<UILabel>().color.a);
			Relaunch();
			Launch();
			// No save was seeded, yet five lives show after the win and the restart.
			Assert.Equal("5", Text("Map/LifeLabel"));
			Shown(Level(1) + "/BG/Star/Star3");
			Assert.Equal("2", Text(Level(2) + "/LevelLabel"));
			Assert.True(Find(Level(2)).GetComponent<BoxCollider>().enabled);
		}

		[Fact]
		public void Job21_LabelsShowTheTextsOfTheirKeys()
		{
			Saved(5);
			Launch();
			Click("Map/SettingButton");
			Assert.Equal("Settings", Text("SettingPanel/Title"));
			Click("SettingPanel/Close");
			Click("Map/BuyGiftButton");
			Assert.Equal("Gift pack", Text("BuyGiftPanel/Title"));
			Assert.Equal("50 gold, 3 full-life packs, 3 universal pieces and 3 reshuffles.", Text("BuyGiftPanel/Text"));
		}

		[Fact]
		public void Job22_TheCheatOpensEveryLevelWith10000Gold()
		{
			Saved(5);
			Launch();
			Click("Map/SettingButton");
			// The cheat sets gold to 10000 and opens levels at least up to 20.
			Click("SettingPanel/Cheat");
			Run(1);
			Assert.Equal("10000", Text("Map/GoldLabel"));
			Assert.Equal("20", Text(Level(20) + "/LevelLabel"));
			Assert.True(Find(Level(10)).GetComponent<BoxCollider>().enabled);
		}

		[Fact]
		public void Job23_TheMainMenuStartButtonOpensTheMap()
		{
			Saved(5);
			Launch();
			Click("Map/MenuButton");
			Shown("MainMenuPanel");
			Click("MainMenuPanel/Start");
			// Run(0.5f) lets the scene change to GameMap before the checks.
			Run(0.5f);
			Assert.Equal("GameMap", EngineHost.SceneName);
			Shown("MainMenuPanel", false);
			Assert.Equal("5", Text("Map/LifeLabel"));
		}
	}
}
