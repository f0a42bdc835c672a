/*
 * A confirmation dialog for in-game props, which also confirms quitting or retrying a level. Other
 * scripts reach it through the static instance and set which method its Yes button calls by name;
 * GameUIManager does this for RetryGame and QuitGame. Each Use method closes the dialog, takes one
 * prop from saved stock, applies the prop's effect through GameManager or ColumnManager, and logs
 * the use to analytics. Each Buy method checks saved gold against an index in ShopPanel's
 * InGamePropPrice table. If the player has too little gold, the shop opens and the dialog stays
 * up; otherwise the price is deducted and the effect is applied.
 */
using UnityEngine;

public class GamePropConfirm : MonoBehaviour {

	/// <summary>
	/// Set in Awake. Other scripts change the label text and the Yes button's target through this
	/// reference.
	/// </summary>
	public static GamePropConfirm instance;
	public UIButton YesButton;
	public UILabel ConfirmPropLabel;
	
    void Awake()
    {
        instance = this;
    }

	void OnEnable()
	{
		// Each time the dialog is shown, it scales up from 80% to full size over 0.15 seconds.
		iTween.ScaleFrom(gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.15f);
	}
	
	void ConfirmNO()
	{
		gameObject.SetActive(false);
	}
    void UseAddMove()
    {
        ConfirmNO();
        SaveData.AddPropAddMove(-1);
        GameManager.instance.AddMoves(5);
        Umeng.GA.Use("use_addmove", 1, 50);
        // If the prop was taken from the lose screen, the level resumes; during normal play, only
        // moves are added.
        if (GameManager.instance.LosePanel.activeSelf)
        {
            GameManager.instance.ContinueLevel();
        }
    }
    void UseAddTime()
    {
        ConfirmNO();
        SaveData.AddPropAddTime(-1);
        GameManager.instance.AddTime(15);
        Umeng.GA.Use("use_addtime", 1, 50);
        if (GameManager.instance.LosePanel.activeSelf)
        {
            GameManager.instance.ContinueLevel();
        }
    }
    void UseHammer()
    {
        ConfirmNO();
        GameManager.instance.DestoryOne();
    }
    void UseRearrange()
    {
        ConfirmNO();
        SaveData.AddPropRearrange(-1);
        ColumnManager.instance.ReArrange();
        Umeng.GA.Use("use_rearrange", 1, 15);
    }
    void UseUniversal()
    {
        ConfirmNO();
        SaveData.AddPropUniversal(-1);
        ColumnManager.instance.ChangeOneUniversal();
        Umeng.GA.Use("use_universal", 1, 40);
    }
    void BuyAddMove()
    {
        // Index 5 is the add-move price. For example, with a price of 60 and 50 gold, 50 < 60, so
        // the shop opens and no gold is spent.
        if (SaveData.GetGolds() < ShopPanel.instance.InGamePropPrice[5])
        {
            GameManager.instance.ShopPanel.SetActive(true);
        }
        else
        {
            ConfirmNO();
            SaveData.AddGolds(-ShopPanel.instance.InGamePropPrice[5]);
            GameManager.instance.AddMoves(5);
            Umeng.GA.Buy("addmove_game", 1, ShopPanel.instance.InGamePropPrice[5]);
            // The purchase is logged both as a buy and as an immediate use, because no prop is
            // stored.
            Umeng.GA.Use("addmove_game", 1, ShopPanel.instance.InGamePropPrice[5]);
            if(GameManager.instance.LosePanel.activeSelf)
            {
                GameManager.instance.ContinueLevel();
            }
        }
    }
    void BuyAddTime()
    {
        // Unlike BuyAddMove, this branch also pauses the game while the shop is open.
        if (SaveData.GetGolds() < ShopPanel.instance.InGamePropPrice[6])
        {
            GameManager.instance.ShopPanel.SetActive(true);
            GameManager.instance.PauseGame(true);
        }
        else
        {
            ConfirmNO();
            SaveData.AddGolds(-ShopPanel.instance.InGamePropPrice[6]);
            GameManager.instance.AddTime(15);
            Umeng.GA.Buy("addtime_game", 1, ShopPanel.instance.InGamePropPrice[6]);
            Umeng.GA.Use("addtime_game", 1, ShopPanel.instance.InGamePropPrice[6]);
            if (GameManager.instance.LosePanel.activeSelf)
            {
                GameManager.instance.ContinueLevel();
            }
        }
    }
    void BuyHammer()
    {
        if (SaveData.GetGolds() < ShopPanel.instance.InGamePropPrice[2])
        {
            GameManager.instance.ShopPanel.SetActive(true);
            // Only timed levels are paused while the shop is open.
            if (LevelStructure.instance.levelType == LevelType.TimeLevel)
            {
                GameManager.instance.PauseGame(true);
            }
        }
        else
        {
            ConfirmNO();
            SaveData.AddGolds(-ShopPanel.instance.InGamePropPrice[2]);
            SaveData.AddPropHammer(1);
            GameManager.instance.DestoryOne();
            Umeng.GA.Buy("hammer_game", 1, ShopPanel.instance.InGamePropPrice[2]);
        }
    }
    void BuyRearrange()
    {
        if (SaveData.GetGolds() < ShopPanel.instance.InGamePropPrice[4])
        {
            GameManager.instance.ShopPanel.SetActive(true);
            if (LevelStructure.instance.levelType == LevelType.TimeLevel)
            {
                GameManager.instance.PauseGame(true);
            }
        }
        else
        {
            ConfirmNO();
            SaveData.AddGolds(-ShopPanel.instance.InGamePropPrice[4]);
            ColumnManager.instance.ReArrange();
            Umeng.GA.Buy("rearrange_game", 1, ShopPanel.instance.InGamePropPrice[4]);
            Umeng.GA.Use("rearrange_game", 1, ShopPanel.instance.InGamePropPrice[4]);
        }
    }
    void BuyUniversal()
    {
        if (SaveData.GetGolds() < ShopPanel.instance.InGamePropPrice[3])
        {
            GameManager.instance.ShopPanel.SetActive(true);
            if (LevelStructure.instance.levelType == LevelType.TimeLevel)
            {
                GameManager.instance.PauseGame(true);
            }
        }
        else
        {
            ConfirmNO();
            SaveData.AddGolds(-ShopPanel.instance.InGamePropPrice[3]);
            ColumnManager.instance.ChangeOneUniversal();
            Umeng.GA.Buy("universal_game", 1, ShopPanel.instance.InGamePropPrice[3]);
            Umeng.GA.Use("universal_game", 1, ShopPanel.instance.InGamePropPrice[3]);
        }
    }
	void QuitGame()
	{
		// loadScene is 0 here and 1 in RetryGame. The failure is reported with the level number
		// shifted by one, so CurrentLevel 0 is logged as level__1.
		Application.LoadLevel("Loading");
		LoadingManager.loadScene = 0;
		LoadingManager.showAD = true;
		Umeng.GA.FailLevel("level__" + (SaveData.CurrentLevel + 1));
	}
	void RetryGame()
	{
		Application.LoadLevel("Loading");
		LoadingManager.loadScene = 1;
		Umeng.GA.FailLevel("level__" + (SaveData.CurrentLevel + 1));
	}
}
