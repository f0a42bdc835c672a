/*
 * Runs the in-level HUD. Update rewrites the coin label from saved gold every frame. The pause,
 * resume and shop buttons are forwarded to GameManager. The retry and quit options reuse the
 * GamePropConfirm dialog by setting its label and retargeting its Yes button.
 */
using UnityEngine;

public class GameUIManager : MonoBehaviour {

	public static GameUIManager instance;
	public UILabel UseLifeLabel, CoinLabel;
	public GameObject UseLifePropPanel, NoMoreLifePanel, TutorialPanel, LevelDesPanel;
	
	
    void Awake()
    {
        instance = this;
    }
	
    void Update()
	{
		CoinLabel.text = "" + SaveData.GetGolds();
	}

	void PauseGame()
	{
		GameManager.instance.PauseGame(true);
	}

	void ResumeGame()
	{
		GameManager.instance.PauseGame(false);
	}

	void ShowShop()
	{
		GameManager.instance.ShopPanel.SetActive(true);
	}

	void RetryGameOption ()
	{
		// Retrying costs a life. With no lives left, the player is offered a stored full-life
		// prop, or told no lives remain.
		if(SaveData.GetLives() > 0)
		{
			GameManager.instance.ConfirmPanel.SetActive(true);
			GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("rusure");
			// The Yes button will now call GamePropConfirm.RetryGame by name.
			GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "RetryGame";
		}
		else if(SaveData.PropFullLife > 0)
		{
			UseLifePropPanel.SetActive(true);
			UseLifeLabel.text = string.Format(LanguageManager.GetText("usefulllife"), SaveData.PropFullLife);
		}
		else
		{
			NoMoreLifePanel.SetActive(true);
		}
	}

	public void UseLifeProp()
	{
		SaveData.AddPropFullLife(-1);
		// Uses one stored full-life prop, then closes the offer panel; it does not retry the
		// level.
		SaveData.SetFillAllTime(0);
		CloseUsePropPanel();
		Umeng.GA.Use("lifepack", 1, 50);
	
	}
	
	public void CloseUsePropPanel()
	{
		UseLifePropPanel.SetActive(false);
	}
	
	public void CloseNoMoreLifePanel()
	{
		NoMoreLifePanel.SetActive(false);
	}

	public void CloseTutorialPanel()
	{
		TutorialPanel.SetActive(false);
		// Closing the tutorial always brings up the level description next.
		LevelDesPanel.SetActive(true);
	}
	
	void QuitGameOption ()
	{
		GameManager.instance.ConfirmPanel.SetActive(true);
		GamePropConfirm.instance.ConfirmPropLabel.text = LanguageManager.GetText("rusure");
		GamePropConfirm.instance.YesButton.GetComponent<UIButtonMessage>().functionName = "QuitGame";
	}
}
