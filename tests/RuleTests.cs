/*
 * Each test seeds a save and launches, then checks which panel a refused action opens instead and
 * what that action leaves unchanged. Tests relaunch between phases that need a different seed.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The rules and error paths the jobs rest on: too few coins, no lives, unpaid purchases, maps not reached.</summary>
	public class RuleTests : Jobs
	{
		[Fact]
		public void TooFewCoinsTurnTheShopToTheGoldPageAndABoosterToTheShop()
		{
			// 20 gold is too few for the hammer, so buying it goes straight to the gold page with
			// no confirm step.
			Saved(5, "PassLevel", 16, "Golds", 20);
			Launch();
			Click("Map/ShopButton");
			Click("ShopPanel/Tabs/Prop");
			Click("ShopPanel/PropPage/Panel ClipView/Hammer");
			Shown("ShopPanel/GoldPage");
			Shown("ShopPanel/PropPage", false);
			Shown("ShopPanel/ConfirmPanel", false);
			Click("ShopPanel/Close");
			Play(1);
			// Taking 15 leaves 5 gold, too few for a reshuffle, so confirming it opens the shop
			// while the confirm panel stays up.
			SaveData.AddGolds(-15);
			Click("UI/Rearrange");
			Click("ConfirmPanel/Yes");
			Shown("ShopPanel/GoldPage");
			Shown("ConfirmPanel");
			Assert.Equal("5", Text("UI/CoinLabel"));
			Click("ShopPanel/Close");
			Shown("ShopPanel", false);
			// Closing the shop must leave the game unpaused.
			Assert.False(Gm.IsGamePause());
		}

		[Fact]
		public void WithNoLivesPlayAndRetryShowTheNoLivesPanel()
		{
			Saved(0);
			Launch();
			Click(Level(1));
			Click("StartPanel/Play");
			// With zero lives, Play stays in the map scene and shows the no-lives panel.
			Assert.Equal("GameMap", EngineHost.SceneName);
			Shown("NoMoreLifePanel");
			Click("NoMoreLifePanel/Shop");
			Shown("NoMoreLifePanel", false);
			Shown("ShopPanel/PropPage");
			Relaunch();
			Saved(1);
			Launch();
			// The single seeded life goes to this level, so Retry finds none left.
			Play(1);
			RunOutOfMoves();
			Click("LosePanel/Retry");
			Assert.Equal("GameScene", EngineHost.SceneName);
			Shown("NoMoreLifePanel");
		}

		[Fact]
		public void TheGiftAnsweredUnpaidFailsAndPaidGivesGoldAndPacksOnce()
		{
			Saved(5);
			Launch();
			Assert.Equal("$0.99", Text("BuyGiftPanel/Price"));
			Click("Map/BuyGiftButton");
			Click("BuyGiftPanel/Buy");
			Shown("BuyGiftLoadingPanel", false);
			Shown("BuyGiftFinishPanel/FinishPanel/failLabel");
			Shown("BuyGiftFinishPanel/FinishPanel/doneLabel", false);
			Click("BuyGiftFinishPanel/OK");
			Shown("BuyGiftPanel", false);
			Click("Map/BuyGiftButton");
			// The first buy runs with AnswerPaid unset and fails, and setting it makes the second
			// buy succeed.
			GoogleIAB.AnswerPaid = true;
			Click("BuyGiftPanel/Buy");
			Shown("BuyGiftFinishPanel/FinishPanel/doneLabel");
			Shown("BuyGiftFinishPanel/FinishPanel/failLabel", false);
			Shown("Map/BuyGiftButton", false);
			// 100 gold and three full-life packs match the gift's 50 gold and 3 packs. The gift
			// button then stays hidden, also after a relaunch.
			Assert.Equal("100", Text("Map/GoldLabel"));
			Assert.Equal(3, PlayerPrefs.GetInt("PropFullLife"));
			Relaunch();
			Launch();
			Shown("Map/BuyGiftButton", false);
		}

		[Fact]
		public void AMapNotReachedWarnsAndAReachedOneIsBoughtFor50Gold()
		{
			// With level 5 passed, map 2 is not yet reached, so unlocking it only warns.
			Saved(5, "PassLevel", 5, "Golds", 100);
			Launch();
			Click("Map/Dot2");
			Click("MapList/Lock2/UnlockButton");
			Shown("UnlockWarningPanel");
			Shown("UnlockMapPanel", false);
			Relaunch();
			Saved(5, "PassLevel", 10);
			Launch();
			Assert.False(Find(Level(11)).GetComponent<BoxCollider>().enabled);
			Click("MapList/Lock2/UnlockButton");
			Shown("UnlockMapPanel/GoShop", false);
			Click("UnlockMapPanel/BuyMap");
			Shown("UnlockMapPanel", false);
			// Buying the map costs 50 gold, sets PassMap to 1 and enables level 11.
			Assert.Equal("50", Text("Map/GoldLabel"));
			Assert.Equal(1, PlayerPrefs.GetInt("PassMap"));
			Assert.True(Find(Level(11)).GetComponent<BoxCollider>().enabled);
			Shown("MapList/Lock2", false);
		}
	}
}
