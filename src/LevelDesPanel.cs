/*
 * Shows a level description that closes itself. Start moves the panel to z -1000 and, 0.1 s later,
 * builds the text from the level type and LevelStructure values. Update counts ShowTime down each
 * frame, then unpauses the game and destroys the panel. BeginGame ends the countdown early.
 */
using UnityEngine;

public class LevelDesPanel : MonoBehaviour
{
	public UILabel DesText;
	public float ShowTime;
	
	void Start()
	{
		gameObject.transform.localPosition = new Vector3(0, 0, -1000);
		Invoke("initText", 0.1f);
	}
	
	void initText()
	{
		// Normal and time levels show the star-one score plus moves or time; the others show moves
		// only. Any other type leaves the text as it was.
		if(LevelStructure.instance.levelType == LevelType.Normal)
			DesText.text = string.Format(LanguageManager.GetText("leveldes1"), LevelStructure.instance.ScoreStar1, LevelStructure.instance.LevelMoves);
		else if(LevelStructure.instance.levelType == LevelType.TimeLevel)
			DesText.text = string.Format(LanguageManager.GetText("leveldes2"), LevelStructure.instance.ScoreStar1, LevelStructure.instance.LevelTime);
		else if(LevelStructure.instance.levelType == LevelType.ClearGlass)
			DesText.text = string.Format(LanguageManager.GetText("leveldes3"), LevelStructure.instance.LevelMoves);
		else if(LevelStructure.instance.levelType == LevelType.ClearObject)
			DesText.text = string.Format(LanguageManager.GetText("leveldes4"), LevelStructure.instance.LevelMoves);
		else if(LevelStructure.instance.levelType == LevelType.FallObject)
			DesText.text = string.Format(LanguageManager.GetText("leveldes5"), LevelStructure.instance.LevelMoves);
		else if(LevelStructure.instance.levelType == LevelType.SpecialObject)
			DesText.text = string.Format(LanguageManager.GetText("leveldes6"), LevelStructure.instance.LevelMoves);
		
		// When SuperAngle is 1, an extra sentence is added; time levels get their own variant.
		if(SaveData.SuperAngle == 1) {
			if(LevelStructure.instance.levelType == LevelType.TimeLevel) DesText.text += " " + LanguageManager.GetText("leveldessuper2");
			else DesText.text += " " + LanguageManager.GetText("leveldessuper1");
		}
	}
	
	void Update()
	{
		ShowTime -= Time.deltaTime;
		// With ShowTime at 3, the panel closes after about three seconds; destroying it makes the
		// unpause happen once.
		if(ShowTime < 0) {
			GameManager.instance.PauseGame(false);
			Destroy(gameObject);
		}
	}
	
	void BeginGame()
	{
		// Zero closes the panel on the next frame, because a positive deltaTime then takes
		// ShowTime below 0.
		ShowTime = 0;
	}	
}
