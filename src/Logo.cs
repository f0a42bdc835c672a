/*
 * Plays the opening sequence. Awake picks the title for the device language, Start shrinks it on
 * tall screens and delays the logo sound, and Update runs logoTime and then splashTime down before
 * loading a scene. A first run with no ShowStory key goes through Loading to level 0; later runs
 * open GameMap.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class Logo : MonoBehaviour {



	public float logoTime;

	public float splashTime;

	public GameObject logoTexture;

	public GameObject GameName;

	public GameObject PlayHavenControl;

	public GameObject AdColonyObject;

	public GameObject[] GameNameLan;

	public AudioSource LogoSound;

	public Camera UICamera;

	void Awake(){
		Application.targetFrameRate = 60;
		Invoke ("GetConfig", 0.01f);
		if (Application.systemLanguage == SystemLanguage.Russian) {
			GameNameLan[1].SetActive(true);
		}else{
			GameNameLan[0].SetActive(true);
		}
	}

	void Start(){
		// Screens taller than 1.7 times their width get a 0.85 title, e.g. 1136 by 640 gives
		// 1.775; the Russian title stays full size.
		if (((float)Screen.height/Screen.width)>1.7f && Application.systemLanguage != SystemLanguage.Russian) {
			GameName.transform.localScale = new Vector3(0.85f,0.85f,1);
		}
		Invoke ("PlayLogoSound", 0.1f);
	}

	void HandleAuthenticated(bool success) {
		if (success) {
			Debug.Log ("Authenticated: " + Social.localUser.userName);
			if(MapManager.instance != null){
				int tempHeart = 0;
				for(int i =0;i < MapManager.instance.HaveHeartNum.Length ;i ++){
					tempHeart += MapManager.instance.HaveHeartNum[i];
				}
				SaveData.SubmitTotalStars(tempHeart);
				SaveData.SubmitHighScores();
			}
		} else {
			Debug.Log ("Failed to authenticated: " + Social.localUser.userName);
		}
	}

	void PlayLogoSound(){
		LogoSound.Play ();
	}

	void GetConfig(){
		int version;
		// A value that fails to parse leaves AppStoreVersion as it was.
		if (int.TryParse(Umeng.Analytics.GetConfigParamForKey("AppStoreVersion"), out version)) {
			GameUtility.AppStoreVersion = version;
		}
	}

	// Update is called once per frame
	void Update () {
		logoTime -= Time.deltaTime;
		if (logoTime <= 0) {
			logoTexture.SetActive(false);
			splashTime -= Time.deltaTime;
			if(splashTime <= 0){
				if(PlayerPrefs.HasKey("ShowStory")){
					Application.LoadLevel("GameMap");
				}else{
					// LoadLevel completes after this frame, so the values set below are in place
					// when Loading starts.
					Application.LoadLevel("Loading");
					LoadingManager.loadScene = 1;
					SaveData.CurrentLevel = 0;
					PlayerPrefs.SetInt("ShowStory",1);
				}
			}
		}
	}
}
