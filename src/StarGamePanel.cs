/*
 * Fills the pre-level panel each time it is enabled. It reads the current level's LevelStructure
 * from its map prefab, shows the hearts already earned and the next score target, and lights the
 * icon for the level type. It also caches that type's description, which Update copies to a label
 * every frame along with the level title.
 */
using UnityEngine;

public class StarGamePanel : MonoBehaviour {


	public UILabel TitleText;
	public UILabel TargetText;

	public GameObject StarObject;
	public GameObject Bowknot;
	public GameObject BowknotPurple;

	public GameObject Heart1;
	public GameObject Heart2;
	public GameObject Heart3;


	public GameObject LevelTypePanel;
	public UILabel LevelTypePanelText;
	public GameObject[] LevelType;

	private string TypeDes;
	
	// Use this for initialization
	void Start () 
	{
	}

	
	
	void OnEnable()
	{
		Init();
	}

	void Init()
	{
		LevelStructure level = MapManager.instance.levelPrefabs[SaveData.CurrentLevel].GetComponent<LevelStructure>();

		StarObject.SetActive(true);

		// A level counts as passed when the pass count is greater than its zero-based index.
		if(SaveData.GetPassLevel() >= SaveData.CurrentLevel+1)
		{
			Bowknot.SetActive(true);
			BowknotPurple.SetActive(false);
			Heart1.SetActive(true);

			int score = SaveData.GetLevelScore(SaveData.CurrentLevel);
			// topstar ends as the lowest star threshold not yet reached. For example, with
			// ScoreStar2 2000 and ScoreStar3 5000, a score of 1000 sets it to 5000 and then 2000,
			// while a score of 3000 keeps 5000.
			int topstar = 0;
			if(score >= level.ScoreStar3)
			{
				Heart3.SetActive(true);
				StarObject.SetActive(false);
			}else{
				Heart3.SetActive(false);
				topstar = level.ScoreStar3;
			}
			
			if(score >= level.ScoreStar2)
			{
				Heart2.SetActive(true);
			}else{
				Heart2.SetActive(false);
				topstar = level.ScoreStar2;
			}
			if(score >= level.ScoreStar3)
			{
				TargetText.text = LanguageManager.GetText("highscore") + " " + score;
			}else{
				TargetText.text = LanguageManager.GetText("target") + " "  + topstar;
			}

		}else{
			Bowknot.SetActive(false);
			BowknotPurple.SetActive(true);
			Heart1.SetActive(false);
			Heart2.SetActive(false);
			Heart3.SetActive(false);
			TargetText.text = LanguageManager.GetText("target") + " "  + level.ScoreStar1;
		}

		// The level type's enum value selects the icon by array index and builds the text key as
		// "leveltype" plus the index + 1, so type 0 uses leveltype1.
		int t = (int)level.levelType;

		for(int i=0; i<LevelType.Length; i++)
		{
			if(i==t)
				LevelType[i].SetActive(true);
			else
				LevelType[i].SetActive(false);
		}

		TypeDes = LanguageManager.GetText("leveltype" + (t+1));

	}

	void ShowLevelTypePanel()
	{
		LevelTypePanel.SetActive(true);

	}

	void HideLevelTypePanel()
	{
		LevelTypePanel.SetActive(false);
	}
	// Update is called once per frame
	void Update () 
	{
		TitleText.text = LanguageManager.GetText("level") + " " + (SaveData.CurrentLevel + 1);
		LevelTypePanelText.text = TypeDes;
	}


}
