/*
 * Runs the loading screen. Awake recolours it by level range, and Start loads the game or map
 * scene 0.1 s later, as the static loadScene says. The game path updates save counters, caches ads
 * and logs the level start. The map path shows an interstitial if showAD was set, then clears the
 * flag.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {
	
	public static int loadScene=0;
	public static bool showAD=false;
	
	public Camera camera;
	public UILabel loadingLabel;
	
	void Awake () {
		// Levels below 30 keep the editor colours; channels are 0 to 255 values divided by 255.
		if(SaveData.CurrentLevel >= 30 && SaveData.CurrentLevel < 60) {
			camera.backgroundColor = new Color(52f/255, 22f/255, 53f/255);
			loadingLabel.color = new Color(202f/255, 107f/255, 170f/255);
		} else if(SaveData.CurrentLevel >= 60) {
			camera.backgroundColor = new Color(55f/255, 43f/255, 29f/255);
			loadingLabel.color = new Color(232f/255, 171f/255, 75f/255);
		}
	}
	
	void Start()
	{
		// Any value other than 0 or 1 loads nothing.
		if(loadScene==1){
			Invoke("LoadLevel", 0.1f);
		}else if(loadScene==0){
			Invoke("LoadMap", 0.1f);
		}
	}
	
	void LoadLevel()
	{
		Application.LoadLevel("GameScene");
		
		SaveData.AddOneFillTime();
		SaveData.AddAdTryLevel();
		if(ChartBoostManager.instance != null)
			ChartBoostManager.instance.CacheCB_Game();
		
		// The logged name is one-based: level 0 is logged as "level__1".
		Umeng.GA.StartLevel("level__" + (SaveData.CurrentLevel + 1));
		if(GameUtility.ShowExitAdmob) {
			GameUtility.RequestInterstitial();
		}
	}
	
	void LoadMap()
	{
		Application.LoadLevel("GameMap");
		
		if(ChartBoostManager.instance != null)
			ChartBoostManager.instance.CacheCB_Map();
		
		if(showAD) {
			// The GameUtility interstitial is tried first, and the other interstitial is shown
			// only if that one is off or not loaded.
			if(GameUtility.ShowExitAdmob && GameUtility.interstitial.IsLoaded()) {
				GameUtility.interstitial.Show();
			} else if(GameUtility.ShowExitAD && ChartBoostManager.instance != null && ChartBoostManager.instance.hasCacheInterstitial) {
				ChartBoostManager.instance.ShowInterstitial();
			}
		}
		// Clearing the flag means one request gives at most one ad.
		showAD = false;
	}
}
