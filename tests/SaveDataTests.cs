/*
 * Loads SaveData on bare GameObjects to check that gold survives a PlayerPrefs reload and that
 * lives follow the stored FillAllTime.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SaveDataTests : Harness
	{
		[Fact]
		public void GoldIsKeptAcrossAFreshLoadOfPlayerPrefs()
		{
			new GameObject("SaveData").AddComponent<SaveData>();
			Assert.Equal(50, SaveData.GetGolds());
			SaveData.AddGolds(25);
			Relaunch();
			new GameObject("SaveData").AddComponent<SaveData>();
			Assert.Equal(75, SaveData.GetGolds());
		}

		[Fact]
		public void TheLastLifeIsSpentWhereNoPushManagerIsLoaded()
		{
			// A fill time 7190 seconds ahead, just under four 1800-second periods, must leave one
			// life.
			PlayerPrefs.SetString("FillAllTime", DateTime.Now.AddSeconds(4 * 1800 - 10).Ticks.ToString());
			new GameObject("GameUtility").AddComponent<GameUtility>();
			new GameObject("SaveData").AddComponent<SaveData>();
			Assert.Equal(1, SaveData.GetLives());
			SaveData.AddOneFillTime();
			Assert.Equal(0, SaveData.GetLives());
		}
	}
}
