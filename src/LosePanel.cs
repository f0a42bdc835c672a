using UnityEngine;

public class LosePanel : MonoBehaviour {
	
	public UILabel TitleText;
	public UILabel ScoreText;
	public UILabel FailedText;
	
	void Awake(){
		TitleText.text = LanguageManager.GetText("level") + " " + (SaveData.CurrentLevel+1);
		if(LevelStructure.instance.levelType == LevelType.ScoreLevel ||
		   LevelStructure.instance.levelType == LevelType.TimeLevel){
			FailedText.text = LanguageManager.GetText("scorefail");
		}else if(LevelStructure.instance.levelType == LevelType.ClearGlass){
			FailedText.text = LanguageManager.GetText("glassfail");
		}else if(LevelStructure.instance.levelType == LevelType.ClearObject){
			FailedText.text = LanguageManager.GetText("objectfail");
		}else if(LevelStructure.instance.levelType == LevelType.FallObject){
			FailedText.text = LanguageManager.GetText("fallfail");
		}else if(LevelStructure.instance.levelType == LevelType.SpecialObject){
			FailedText.text = LanguageManager.GetText("specialfail");
		}

	}

	void OnEnable(){
		ScoreText.text = LanguageManager.GetText("score") +" "+ GameManager.instance.GetScore();
		SoundFxManager.instance.StopBGMusic ();
		SoundFxManager.instance.PlayLoseLevelSound ();
	}
	
	void BackMap(){
		#if ((UNITY_ANDROID || UNITY_IPHONE) && !(UNITY_EDITOR || UNITY_WEBPLAYER))
		if(GameUtility.ShowLoseAdmobAD){
			GameManager.instance.bannerView.Hide();
			GameManager.instance.bannerView.Destroy();
		}
		#endif
		Application.LoadLevel("Loading");
		LoadingManager.loadScene = 0;
		LoadingManager.showAD = true;
	}
	
	void RetryLevel(){
		if(SaveData.GetLives() > 0){
			#if ((UNITY_ANDROID || UNITY_IPHONE) && !(UNITY_EDITOR || UNITY_WEBPLAYER))
			if(GameUtility.ShowLoseAdmobAD){
				GameManager.instance.bannerView.Hide();
				GameManager.instance.bannerView.Destroy();
			}
			#endif
			Application.LoadLevel("Loading");
			LoadingManager.loadScene = 1;
		}else{
			if(SaveData.PropFullLife > 0){
				GameUIManager.instance.UseLifePropPanel.SetActive(true);
				GameUIManager.instance.UseLifeLabel.text = string.Format(LanguageManager.GetText("usefulllife"),SaveData.PropFullLife);
			}else{
				GameUIManager.instance.NoMoreLifePanel.SetActive(true);		
			}
		}
	}
}
