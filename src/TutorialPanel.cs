/*
 * Shows the current level's tutorial. In Start it clones the prefab chosen by
 * LevelStructure.instance.TutorialIndex under this panel and records that index in SaveData. For
 * some indices it also grants two free props and reports each grant to Umeng as a bonus.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {


	public static TutorialPanel instance;

	public GameObject[] TutorialGameObject;
	// Use this for initialization
	void Awake()
	{
		instance = this;
	}
	void Start () 
	{
		// TutorialIndex is one-based, so index 1 picks the first prefab; an index of zero would
		// read outside the array.
		GameObject obj = Object.Instantiate(TutorialGameObject[LevelStructure.instance.TutorialIndex-1], Vector3.zero, Quaternion.identity) as GameObject;
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(0, 0, -1f);
		obj.transform.localRotation = new Quaternion();
		obj.transform.localScale = new Vector3(1, 1, 1);

		SaveData.SetTutorial(LevelStructure.instance.TutorialIndex);

		// Only indices 9, 10, 11, 13 and 14 carry a prop reward; any other index grants nothing.
		if(LevelStructure.instance.TutorialIndex == 9)
		{
			SaveData.AddPropAddMove(2);
			Umeng.GA.Bonus("baddmove", 2, 50, Umeng.GA.BonusSource.DailyPropBonus);
		}else if(LevelStructure.instance.TutorialIndex == 10)
		{
			SaveData.AddPropRearrange(2);
			Umeng.GA.Bonus("brearrange", 2, 15, Umeng.GA.BonusSource.DailyPropBonus);

		}else if(LevelStructure.instance.TutorialIndex == 11)
		{
			SaveData.AddPropUniversal(2);
			Umeng.GA.Bonus("buniversal", 2, 40, Umeng.GA.BonusSource.DailyPropBonus);

		}else if(LevelStructure.instance.TutorialIndex == 13)
		{
			SaveData.AddPropHammer(2);
			Umeng.GA.Bonus("bhammer", 2, 50, Umeng.GA.BonusSource.DailyPropBonus);

		}else if(LevelStructure.instance.TutorialIndex == 14)
		{
			SaveData.AddPropAddTime(2);
			Umeng.GA.Bonus("baddtime", 2, 50, Umeng.GA.BonusSource.DailyPropBonus);

		}

	}
	
	
}
