/*
 * Plays the game's jobs end to end from the Logo scene, the way a player would. Saved writes
 * PlayerPrefs, and each test that calls it does so before Launch boots. Until, Play and Quit move
 * between scenes by clicking hierarchy paths, and RunOutOfMoves ends a level. Each JobTests test
 * then checks label texts, what is shown and what the save holds. Harness gives every test its own
 * save file, and its Find fails the test naming the path when an object is absent.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The jobs of JOBS.md run from the Logo scene as the start runs them, on saves written first.</summary>
	public abstract class Jobs : Harness
	{
		protected static GameManager Gm { get { return GameManager.instance; } }

		// A save past the first run with this many of 5 lives (as the refill time implies them), then key, value pairs.
		protected static void Saved(int lives, params object[] kv)
		{
			PlayerPrefs.SetInt("ShowStory", 1);
			// Each missing life counts as 1800 seconds of refill, less 10. With 3 lives the fill
			// time is 3590 seconds away, leaving 1790 seconds (29:50) to the next life, which is
			// why the map timer starts "29:4".
			if (lives < 5) PlayerPrefs.SetString("FillAllTime", DateTime.Now.AddSeconds((5 - lives) * 1800 - 10).Ticks.ToString());
			for (int i = 0; i < kv.Length; i += 2) {
				// An int value is saved as an int; any other value is cast to string and saved as
				// a string.
				if (kv[i + 1] is int) PlayerPrefs.SetInt((string)kv[i], (int)kv[i + 1]);
				else PlayerPrefs.SetString((string)kv[i], (string)kv[i + 1]);
			}
		}

		protected static void Launch()
		{
			Boot();
			Run(3);
		}

		protected static void Until(string scene)
		{
			// At most 600 frames; the Assert then names the scene that was expected.
			for (int i = 0; i < 600 && EngineHost.SceneName != scene; i++) EngineHost.Step();
			Assert.Equal(scene, EngineHost.SceneName);
		}

		protected static void Shown(string path, bool shown = true)
		{
			// Goes by activeInHierarchy, so an object under a hidden parent counts as hidden.
			Assert.True(Find(path).activeInHierarchy == shown, path + (shown ? " is hidden" : " is shown"));
		}

		protected static void Key()
		{
			Run(0.5f);
			EngineHost.Press(KeyCode.Escape);
			EngineHost.Step();
		}

		/// <summary>
		/// Ten levels to a map: (n + 9) / 10 gives Map1 for levels 1 to 10 and Map2 for level 11.
		/// </summary>
		protected static string Level(int n) { return "MapList/Map" + ((n + 9) / 10) + "/Level" + n + "/LevelButton"; }

		// From the map: the level's button, Play, and its description left to pass.
		protected static void Play(int n)
		{
			Click(Level(n));
			Click("StartPanel/Play");
			Until("GameScene");
			// Three seconds for the level description to pass before play is checked to be
			// unpaused.
			Run(3);
			Assert.False(Gm.IsGamePause());
		}

		// Spends the moves left, as swaps do, and lets the level end.
		protected static void RunOutOfMoves()
		{
			// Reads the moves still left from the label and takes them one ReduceMove at a time,
			// as swaps would.
			for (int i = int.Parse(Gm.MovesLabel.text); i > 0; i--) Gm.ReduceMove();
			Run(1.5f);
		}

		protected static void Quit()
		{
			Click("UI/PauseButton");
			Click("PausePanel/Quit");
			Click("ConfirmPanel/Yes");
			Until("GameMap");
			Run(0.5f);
		}
	}

	public class JobTests : Jobs
	{
		[Fact]
		public void Job01_TheLogoThenLevel1OnTheFirstRunAndTheMapOnLaterRuns()
		{
			Boot();
			Run(0.5f);
			Assert.Contains("LogoSound", EngineHost.Heard);
			Shown("Logo/LogoTexture");
			Run(0.7f);
			Shown("Logo/LogoTexture", false);
			Until("Loading");
			Assert.Equal("Loading...", Text("Loading/Label"));
			Until("GameScene");
			Run(0.5f);
			Assert.Equal("Reach 1200 points in 15 moves.", Text("LevelDesPanel/Text"));
			// Relaunch resets the statics as a new process would; the second boot is then expected
			// to skip to the map, as on a later run.
			Relaunch();
			Launch();
			Assert.Equal("GameMap", EngineHost.SceneName);
			Assert.Equal("4", Text("Map/LifeLabel"));
		}

		[Fact]
		public void Job02_TheMapShowsLivesTimerGoldStarsLocksDotsAndTheAvatar()
		{
			// LevelScore0 is level 1's score. 3000 must show three stars on level 1, and 2100 two
			// stars on level 2.
			Saved(3, "PassLevel", 3, "LevelScore0", 3000, "LevelScore1", 2100, "Golds", 123);
			Launch();
			Assert.Equal("3", Text("Map/LifeLabel"));
			Assert.StartsWith("29:4", Text("Map/TimeLabel"));
			Assert.Equal("123", Text("Map/GoldLabel"));
			Shown(Level(1) + "/BG/Star/Star3");
			Shown(Level(2) + "/BG/Star/Star2");
			Shown(Level(2) + "/BG/Star/Star3", false);
			Shown(Level(3) + "/BG/Star");
			Shown(Level(3) + "/BG/Star/Star2", false);
			Assert.Equal("6/22", Text("MapList/Lock2/HaveHeart/Stars"));
			Assert.Equal("4", Text(Level(4) + "/LevelLabel"));
			// Level 4, next after the three passed, carries the halo and the avatar.
			Shown("MapList/Map1/Level4/HaloDot");
			Shown("MapList/Map1/Level4/RoadDot0/dot");
			Shown("MapList/Map1/Level5/RoadDot0/emptydot");
			Assert.True(Find("MapList/Map1/Level4/PlayerAvatar") != null);
			Shown(Level(5) + "/LevelLabel", false);
			// Level 5 is locked: its label is hidden and its collider can't be clicked.
			Assert.False(Find(Level(5)).GetComponent<BoxCollider>().enabled);
			Shown("Map/Dot1/HighLight");
			Shown("Map/Dot2/HighLight", false);
		}

		[Fact]
		public void Job03_ALevelOpensItsStartPanelWithTitleTargetStarsAndType()
		{
			// Level 5's score sits under LevelScore4; 2600 must show two stars against its 3800
			// target.
			Saved(5, "PassLevel", 5, "LevelScore4", 2600);
			Launch();
			Click(Level(5));
			Assert.Equal("Level 5", Text("StartPanel/Title"));
			Assert.Equal("Target: 3800", Text("StartPanel/Target"));
			Shown("StartPanel/Star2");
			Shown("StartPanel/Star3", false);
			Shown("StartPanel/LevelType2");
			Click("StartPanel/TypeButton");
			Assert.Equal("Time level: reach the target score before the time runs out.", Text("StartPanel/LevelTypePanel/Text"));
			Click("StartPanel/Close");
			Click(Level(6));
			Assert.Equal("Level 6", Text("StartPanel/Title"));
			Assert.Equal("Target: 600", Text("StartPanel/Target"));
			Shown("StartPanel/Star1", false);
			Shown("StartPanel/LevelType4");
		}

		[Fact]
		public void Job07_LosingShowsTheReasonThenContinuesWithMovesOrRetries()
		{
			Saved(5, "PassLevel", 14, "Golds", 50);
			Launch();
			Play(1);
			RunOutOfMoves();
			Shown("LosePanel");
			Assert.Equal("Level 1", Text("LosePanel/Title"));
			Assert.Equal("You did not reach the target score.", Text("LosePanel/Failed"));
			Click("UI/AddMove");
			Assert.Equal("Buy and use 5 extra moves?", Text("ConfirmPanel/Text"));
			Click("ConfirmPanel/Yes");
			Shown("LosePanel", false);
			Assert.Equal("5", Text("UI/MovesLabel"));
			// Five extra moves cost 9 coins: 50 becomes 41.
			Assert.Equal(41, SaveData.GetGolds());
			Gm.AddScore(100);
			RunOutOfMoves();
			Assert.Equal("Score: 100", Text("LosePanel/Score"));
			Click("LosePanel/Retry");
			Until("GameScene");
			Run(3);
			Assert.Equal("15", Text("UI/MovesLabel"));
			Assert.Equal(3, SaveData.GetLives());
		}

		[Fact]
		public void Job08_ABoosterIsUsedWhenOwnedAndBoughtWithCoinsOtherwise()
		{
			Saved(5, "PassLevel", 18, "PropHammer", 1, "Golds", 50);
			Launch();
			Play(1);
			Assert.Equal("1", Text("UI/DestoryOne/Number"));
			Click("UI/DestoryOne");
			Assert.Equal("Use a hammer? Tap a piece to smash it.", Text("ConfirmPanel/Text"));
			Click("ConfirmPanel/Yes");
			PlayingObject piece = GameOperations.instance.At(3, 3);
			Player.Board.Tap(3, 3);
			Run(2);
			Assert.True(piece == null);
			// Once the owned hammer is used, the count label empties and the coin price shows
			// instead.
			Assert.Equal("", Text("UI/DestoryOne/Number"));
			Assert.Equal("10", Text("UI/DestoryOne/NeedBuy/Price"));
			Click("UI/Universal");
			Assert.Equal("Buy and use a universal piece?", Text("ConfirmPanel/Text"));
			Click("ConfirmPanel/Yes");
			Run(1);
			// The owned hammer costs nothing; the bought universal takes 8 of the 50 coins.
			Assert.Equal("42", Text("UI/CoinLabel"));
			Assert.Contains(" U ", Player.Board.Grid());
		}

		[Fact]
		public void Job09_PauseResumeTheBackKeyRetryAndQuitWithConfirm()
		{
			Saved(5);
			Launch();
			Play(1);
			Click("UI/PauseButton");
			Shown("PausePanel");
			Assert.True(Gm.IsGamePause());
			Click("PausePanel/Resume");
			Shown("PausePanel", false);
			Assert.False(Gm.IsGamePause());
			Key();
			Shown("QuitPanel");
			Click("QuitPanel/No");
			Shown("QuitPanel", false);
			Click("UI/PauseButton");
			Click("PausePanel/Retry");
			Assert.Equal("Are you sure?", Text("ConfirmPanel/Text"));
			Click("ConfirmPanel/Yes");
			// Confirming the retry goes through Loading before GameScene comes back.
			Assert.Equal("Loading", EngineHost.SceneName);
			Until("GameScene");
			Run(3);
			Assert.Equal(3, SaveData.GetLives());
			Quit();
			Assert.Equal("3", Text("Map/LifeLabel"));
		}

		[Fact]
		public void Job10_PowerUpsAreBoughtWithCoinsAndShownInTheBag()
		{
			Saved(5, "Golds", 40);
			Launch();
			Click("Map/ShopButton");
			Shown("ShopPanel/GoldPage");
			Click("ShopPanel/Tabs/Prop");
			Shown("ShopPanel/PropPage");
			Assert.Equal("30", Text("ShopPanel/PropPage/Panel ClipView/Hammer/Price"));
			Click("ShopPanel/PropPage/Panel ClipView/Hammer");
			Assert.Equal("Buy a hammer?", Text("ShopPanel/ConfirmPanel/Text"));
			Click("ShopPanel/ConfirmPanel/Yes");
			Shown("ShopPanel/PropFinishPanel");
			// A hammer bought for 30 of the 40 coins leaves 10, and one purchase adds three
			// hammers to a save that had none.
			Assert.Equal("10", Text("Map/GoldLabel"));
			Click("ShopPanel/PropFinishPanel/OK");
			Click("ShopPanel/Tabs/Bag");
			Assert.Equal("Bag", Text("ShopPanel/Title"));
			Assert.Equal("3", Text("ShopPanel/BagPage/Panel ClipView/DestoryOne/Number"));
			Assert.Equal(3, PlayerPrefs.GetInt("PropHammer"));
		}

		[Fact]
		public void Job11_ACoinPackAnsweredUnpaidFailsAndPaidAddsItsCoins()
		{
			Saved(5);
			Launch();
			Click("Map/ShopButton");
			Assert.Equal("60 coins", Text("ShopPanel/GoldPage/Panel ClipView/Pack2/Coins"));
			Assert.Equal("$4.99", Text("ShopPanel/GoldPage/Panel ClipView/Pack2/Price"));
			Click("ShopPanel/GoldPage/Panel ClipView/Pack2");
			Shown("ShopPanel/IAPLoadingPanel", false);
			Shown("ShopPanel/IAPFinishPanel");
			Assert.Equal("Purchase failed.", Text("ShopPanel/IAPFinishPanel/FinishPanel/doneLabel"));
			Assert.Equal("50", Text("Map/GoldLabel"));
			Click("ShopPanel/IAPFinishPanel/OK");
			// Until this is set, the store answers as unpaid, as the first click showed.
			GoogleIAB.AnswerPaid = true;
			Click("ShopPanel/GoldPage/Panel ClipView/Pack2");
			Assert.Equal("Purchase complete! coins + 60", Text("ShopPanel/IAPFinishPanel/FinishPanel/doneLabel"));
			// 50 coins plus the pack's 60 make 110.
			Assert.Equal("110", Text("Map/GoldLabel"));
			Assert.Equal(110, PlayerPrefs.GetInt("Golds"));
		}

		[Fact]
		public void Job12_AFullLifePackFillsTheLivesThenTheAddLifeButtonOpensTheShop()
		{
			// No lives left and one full-life pack, so playing offers the pack first.
			Saved(0, "PropFullLife", 1);
			Launch();
			Assert.Equal("0", Text("Map/LifeLabel"));
			Assert.StartsWith("29:4", Text("Map/TimeLabel"));
			Click(Level(1));
			Click("StartPanel/Play");
			Assert.Equal("Use a full-life pack? You have 1.", Text("UseLifePropPanel/Text"));
			Click("UseLifePropPanel/No");
			Click("StartPanel/Close");
			// With lives missing, the add-life button offers the pack and not the shop; once the
			// lives are full, the same button opens the shop's prop page.
			Click("Map/AddLifeButton");
			Shown("ShopPanel", false);
			Click("UseLifePropPanel/Yes");
			Shown("UseLifePropPanel", false);
			Assert.Equal("5", Text("Map/LifeLabel"));
			// At full lives there is no refill left to show, so the timer is empty.
			Assert.Equal("", Text("Map/TimeLabel"));
			Assert.Equal(0, PlayerPrefs.GetInt("PropFullLife"));
			Click("Map/AddLifeButton");
			Shown("ShopPanel/PropPage");
		}
	}
}
