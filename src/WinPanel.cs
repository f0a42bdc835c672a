/*
 * Plays the level-won screen. Awake fills in the title and score and decides whether the share
 * button and its coin reward appear. Start stops the music and schedules one to three heart
 * reveals, based on the score against the level's star thresholds. Each reveal pops a heart,
 * spawns a star effect, jiggles the win panel and plays its own sound. NextLevel and ReplayLevel
 * remove the banner ad, save the score and go through the Loading scene, telling LoadingManager
 * which way to continue.
 */
using UnityEngine;

public class WinPanel : MonoBehaviour {

	public UILabel TitleText;
	public UILabel ScoreText;

	public GameObject Heart1;
	public GameObject Heart2;
	public GameObject Heart3;

	public GameObject ShareButton;
	public GameObject AddCoinObject;

	// Use this for initialization

	void Awake () 
	{
		TitleText.text = LanguageManager.GetText("level") + " " + (SaveData.CurrentLevel+1);
		ScoreText.text = LanguageManager.GetText("score") + " " + GameManager.instance.GetScore();

		if(GameUtility.ShowShare)
		{
			ShareButton.SetActive(true);
			// The share reward appears only when the network date is positive and differs from the
			// last share date, and while shared coins are below the cap, so it can be earned at
			// most once per date.
			if(GameUtility.ShareAddCoin && GameUtility.instance.GetNetworkDate() > 0 
			   && GameUtility.instance.GetNetworkDate() != SaveData.ShareDate 
			   && SaveData.ShareCoins < GameUtility.ShareMaxAddCoins)
			{
				AddCoinObject.SetActive(true);
			}
		}
	}

	void Start (){

		SoundFxManager.instance.StopBGMusic();

		// winSoundDelay: 1 s plus 0.5 s per extra star, always 0.5 s after the last
		// star. With three stars, star 3 appears at 1.5 s and the sound plays at 2.0 s.
		float winSoundDelay = 1f;
		// Heart 1 shows for any score; hearts 2 and 3 require ScoreStar2 and ScoreStar3.
		Invoke("ShowHeart1", 0.5f);
		if(GameManager.instance.GetScore() >= LevelStructure.instance.ScoreStar2)
		{
			Invoke("ShowHeart2", 1f);
			winSoundDelay += 0.5f;
		}

		if(GameManager.instance.GetScore() >= LevelStructure.instance.ScoreStar3)
		{
			Invoke("ShowHeart3", 1.5f);
			winSoundDelay += 0.5f;
		}


			
		SoundFxManager.instance.Invoke("PlayWinLevelSound", winSoundDelay);
	}



	void ShowHeart1()
	{
		// Sets iTween's shared default ease to bounce, which also applies to later tweens that do
		// not set their own ease.
		iTween.Defaults.easeType = iTween.EaseType.bounce;
		Heart1.SetActive(true);
		// ScaleFrom starts the heart at the large scale and shrinks it to its scene scale over 0.3
		// s.
		iTween.ScaleFrom(Heart1, new Vector3(268, 262, 100), 0.3f);
		Object.Instantiate(GamePrefabs.instance.winStarPrefab, Heart1.gameObject.transform.position + new Vector3(0f, 0f, 0.1f), Quaternion.identity);

		// The two moves shift the panel down 0.005 and then back up 0.005, so it ends where it
		// started.
		Invoke("ShakeWinPanel1", 0.1f);
		Invoke("ShakeWinPanel2", 0.2f);


		Invoke("PlaySound1", 0.1f);

	}


	void ShowHeart2()
	{
		Heart2.SetActive(true);
		iTween.ScaleFrom(Heart2, new Vector3(268, 262, 100), 0.3f);
		Object.Instantiate(GamePrefabs.instance.winStarPrefab, Heart2.gameObject.transform.position + new Vector3(0f, 0f, 0.1f), Quaternion.identity);

		Invoke("ShakeWinPanel1", 0.1f);
		Invoke("ShakeWinPanel2", 0.2f);

		Invoke("PlaySound2", 0.1f);
	}

	void ShowHeart3()
	{
		Heart3.SetActive(true);
		iTween.ScaleFrom(Heart3, new Vector3(268, 262, 100), 0.3f);
		Object.Instantiate(GamePrefabs.instance.winStarPrefab, Heart3.gameObject.transform.position + new Vector3(0f, 0f, 0.1f), Quaternion.identity);

		Invoke("ShakeWinPanel1", 0.1f);
		Invoke("ShakeWinPanel2", 0.2f);
		Invoke("PlaySound3", 0.1f);
	}

	void PlaySound1()
	{
		SoundFxManager.instance.StarSound1.Play();
	}
	void PlaySound2()
	{
		SoundFxManager.instance.StarSound2.Play();
	}

	void PlaySound3()
	{
		SoundFxManager.instance.StarSound3.Play();
	}

	void NextLevel()
	{

		 


		if(GameUtility.ShowWinAdmobAD )
		{  
			if(GameManager.instance.bannerView2 != null)
			{
				GameManager.instance.bannerView2.Hide();
				GameManager.instance.bannerView2.Destroy();
			}

		}


		GameManager.instance.SaveScore();
		Application.LoadLevel("Loading");
		

		
		// The value 0 here and 1 in ReplayLevel tell LoadingManager which path to take after
		// loading.
		LoadingManager.loadScene = 0;
		

		// After level 10, an ad is flagged once enough levels were passed or tried since the last
		// one. For example, 3 passes with 12 tries qualifies, but 2 passes with 12 tries does not;
		// the counters then reset.
		if(SaveData.GetPassLevel() > 10)
		{
			if(SaveData.AdPassLevelNum>=4 || (SaveData.AdPassLevelNum==3 && SaveData.AdTryLevelNum>=10)
			   || (SaveData.AdPassLevelNum==2 && SaveData.AdTryLevelNum>=15))
			{
				LoadingManager.showAD = true;
				SaveData.ResetAd();
			}
		}

	}

	void ReplayLevel()
	{
		 
		if(GameUtility.ShowWinAdmobAD )
		{
			if(GameManager.instance.bannerView2 != null)
			{
				GameManager.instance.bannerView2.Hide();
				GameManager.instance.bannerView2.Destroy();
			}
		}
		 

		GameManager.instance.SaveScore();
		Application.LoadLevel("Loading");

		LoadingManager.loadScene = 1;


	}

	void ShakeWinPanel1()
	{
		iTween.MoveAdd(GameManager.instance.WinPanel, new Vector3(0f, -0.005f, 0f), 0.1f);
	}

	void ShakeWinPanel2()
	{
		iTween.MoveAdd(GameManager.instance.WinPanel, new Vector3(0f, 0.005f, 0f), 0.1f);
	}

	void WinShare()
	{
 
	}

}
