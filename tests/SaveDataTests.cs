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
	}
}
