using UnityEngine;

public class MapLevel : MonoBehaviour {
	
	public int levelNo;
	public GameObject HaloDot;
	public GameObject[] RoadDot;
	private int highScore = 0;
	
	void Awake(){
		HideLockAnim();
	}
	
	// Use this for initialization
	void Start () {
		if(SaveData.GetPassLevel() >= levelNo){
			transform.FindChild("LevelButton").FindChild("BG").FindChild("Star").gameObject.SetActive(true);
			int HeartNum = 1;
			highScore = SaveData.GetLevelScore(levelNo-1);
			if(highScore >= MapManager.instance.levelPrefabs[levelNo-1].GetComponent<LevelStructure>().ScoreStar2){
				transform.FindChild("LevelButton").FindChild("BG").FindChild("Star").FindChild("StarEmpty2").gameObject.SetActive(false);
				transform.FindChild("LevelButton").FindChild("BG").FindChild("Star").FindChild("Star2").gameObject.SetActive(true);
				HeartNum = 2;
			}
			if(highScore >= MapManager.instance.levelPrefabs[levelNo-1].GetComponent<LevelStructure>().ScoreStar3){
				transform.FindChild("LevelButton").FindChild("BG").FindChild("Star").FindChild("StarEmpty3").gameObject.SetActive(false);
				transform.FindChild("LevelButton").FindChild("BG").FindChild("Star").FindChild("Star3").gameObject.SetActive(true);
				transform.FindChild("LevelButton").FindChild("BG").FindChild("Background0").gameObject.SetActive(true);
				transform.FindChild("LevelButton").FindChild("BG").FindChild("EmptyBackground").gameObject.SetActive(false);
				HeartNum = 3;
			}
			MapManager.instance.HaveHeartNum[(levelNo-1)/10] += HeartNum;
			MapManager.instance.HaveHeartLabel[(levelNo -1) / 10].text = string.Empty + MapManager.instance.HaveHeartNum[(levelNo -1) / 10]+"/22";
		}else if(SaveData.GetPassLevel() == levelNo - 1){	
			HaloDot.SetActive(true);
		}
		if(SaveData.GetPassLevel() >= levelNo-1){
			transform.FindChild("LevelButton").FindChild("LevelLabel").gameObject.SetActive(true);
			transform.FindChild("LevelButton").FindChild("LevelLabel").GetComponent<UILabel>().text = string.Empty + levelNo;
		}
		if((levelNo % 10 != 1) && (levelNo == SaveData.GetShowAnimLevel())){
			/*Show Unlock Anim*/
			MapManager.instance.BlockTouch.SetActive(true);
			Invoke("showPathAnim",0.2f);
			Invoke("MoveAvatar",RoadDot.Length * 0.3f + 1f);
		}else if((levelNo % 10 != 0) && (levelNo == SaveData.GetShowAnimLevel() - 1)) {
			showPath();
			MapManager.instance.PlayerAvatar.transform.parent = transform;		
			float posX = transform.FindChild("Avatar").transform.localPosition.x;
			float posY = transform.FindChild("Avatar").transform.localPosition.y;
			MapManager.instance.PlayerAvatar.transform.localPosition = new Vector3(posX,posY,-2);
		}else if(SaveData.GetPassLevel() >= levelNo - 1){
			showPath();
			if(((SaveData.GetPassLevel() == levelNo - 1)) || ((SaveData.GetPassLevel() == MapManager.instance.levelPrefabs.Length) && (SaveData.GetPassLevel() == levelNo))){
				MapManager.instance.PlayerAvatar.transform.parent = transform;		
				float posX = transform.FindChild("Avatar").transform.localPosition.x;
				float posY = transform.FindChild("Avatar").transform.localPosition.y;
				MapManager.instance.PlayerAvatar.transform.localPosition = new Vector3(posX,posY,-2);
			}
		}
		if(SaveData.GetPassLevel() >= levelNo-1){
			transform.FindChild("LevelButton").GetComponent<UIButtonTween>().tweenTarget = MapManager.instance.StartGame;
		}
		if(((levelNo > SaveData.GetPassLevel() + 1))||(SaveData.GetPassMap() < ((levelNo - 1)/10))){
			transform.FindChild("LevelButton").GetComponent<BoxCollider>().enabled = false;
		}
		if((levelNo != 1)&&(levelNo % 10 == 1) && (levelNo == SaveData.passLevel +1)){
			showPath();
			MapManager.instance.MoveCameraToMap(levelNo);
			Invoke("CheckLockMap",0.1f);
		}
	}

	void CheckLockMap(){
		#if UNITY_EDITOR || ((UNITY_ANDROID || UNITY_IPHONE) && !(UNITY_EDITOR || UNITY_WEBPLAYER))
		if((MapManager.instance.HaveHeartNum[levelNo/10 - 1] >= 22) && (SaveData.passMap < levelNo/10)){
			MapManager.instance.BlockTouch.SetActive(true);
			MapManager.instance.MapSound.volume = 0.15f;
			SaveData.SetPassMap(levelNo/10);
			transform.FindChild("LevelButton").GetComponent<BoxCollider>().enabled = true;
			Invoke("HideLockMap",0.8f);
		}
		#else
		if(SaveData.passMap < levelNo/10){
			MapManager.instance.BlockTouch.SetActive(true);
			MapManager.instance.MapSound.volume = 0.15f;
			SaveData.SetPassMap(levelNo/10);
			transform.FindChild("LevelButton").GetComponent<BoxCollider>().enabled = true;
			Invoke("HideLockMap",0.8f);
		}
		#endif
	}
	
	void HideLockMap(){
		MapManager.instance.LockMapObject[levelNo/10 - 1].GetComponent<Animator>().enabled = true;
		SaveData.SetShowAnimLevel(0);
		Invoke("ShowStartPanel",2);
		MapManager.instance.UnlockSound.mute = SaveData.OpenSound == 0;
		MapManager.instance.UnlockSound.Play();
	}

	void showPath() {
		if ((levelNo % 10 != 1)) {
			for(int i =0;i < RoadDot.Length;i ++){
				RoadDot[i].transform.FindChild("emptydot").gameObject.SetActive(false);
				RoadDot[i].transform.FindChild("dot").gameObject.SetActive(true);
			}
		}
		HideLock ();
		HideLockAnim ();
	}
	
	void showPathAnim() {
		float delay = 0;
		for(int i =0;i < RoadDot.Length;i ++){
			Invoke("showDot"+i.ToString(),delay);
			delay += 0.3f;
		}
		Invoke ("PlayLockAnim", delay);
		delay += 1.7f;
		Invoke ("HideLockAnim", delay);
		delay += 0.3f;
		Invoke("ShowStartPanel",delay);
	}
	
	void ShowStartPanel(){
		MapManager.instance.BlockTouch.SetActive(false);
		SaveData.CurrentLevel = levelNo - 1;
		MapManager.instance.StartGame.SetActive(true);
		MapManager.instance.MapSound.volume = 0.5f;
	}
	
	void MoveAvatar(){
		iTween.Defaults.easeType = iTween.EaseType.easeInOutCirc;
		iTween.MoveTo(MapManager.instance.PlayerAvatar,transform.FindChild("Avatar").position,1f);
		MapManager.instance.PlayerAvatar.transform.parent = transform;
		SaveData.SetShowAnimLevel(0);
	}

	#region Show Dot
	void showDot0() {		
		RoadDot[0].transform.FindChild("emptydot").gameObject.SetActive(false);
		RoadDot[0].transform.FindChild("dot").gameObject.SetActive(true);
	}
	
	void showDot1() {		
		RoadDot[1].transform.FindChild("emptydot").gameObject.SetActive(false);
		RoadDot[1].transform.FindChild("dot").gameObject.SetActive(true);
	}
	
	void showDot2() {		
		RoadDot[2].transform.FindChild("emptydot").gameObject.SetActive(false);
		RoadDot[2].transform.FindChild("dot").gameObject.SetActive(true);
	}
	
	void showDot3() {		
		RoadDot[3].transform.FindChild("emptydot").gameObject.SetActive(false);
		RoadDot[3].transform.FindChild("dot").gameObject.SetActive(true);
	}
	
	void showDot4() {		
		RoadDot[4].transform.FindChild("emptydot").gameObject.SetActive(false);
		RoadDot[4].transform.FindChild("dot").gameObject.SetActive(true);
	}
	
	void showDot5() {		
		RoadDot[5].transform.FindChild("emptydot").gameObject.SetActive(false);
		RoadDot[5].transform.FindChild("dot").gameObject.SetActive(true);
	}
	#endregion

	#region SetUp Lock

	void HideLock() {
		transform.FindChild("chain").gameObject.SetActive(false);
		transform.FindChild("lock").gameObject.SetActive(false);
	}
	
	void HideTweenPosition() {
		transform.FindChild("chain").gameObject.GetComponent<TweenPosition>().enabled = false;
	}
	
	void HideLockAnim() {
		transform.FindChild("chain").gameObject.GetComponent<TweenPosition>().enabled = false;
		transform.FindChild("chain").gameObject.GetComponent<TweenScale>().enabled = false;
		transform.FindChild("chain").gameObject.GetComponent<TweenAlpha>().enabled = false;
		transform.FindChild("lock").gameObject.GetComponent<TweenRotation>().enabled = false;
		transform.FindChild("lock").gameObject.GetComponent<TweenScale>().enabled = false;
		transform.FindChild("lock").gameObject.GetComponent<TweenAlpha>().enabled = false;
	}
	
	void PlayLockAnim() {
		transform.FindChild("chain").gameObject.GetComponent<TweenPosition>().enabled = true;
		transform.FindChild("chain").gameObject.GetComponent<TweenScale>().enabled = true;
		transform.FindChild("chain").gameObject.GetComponent<TweenAlpha>().enabled = true;
		transform.FindChild("lock").gameObject.GetComponent<TweenRotation>().enabled = true;
		transform.FindChild("lock").gameObject.GetComponent<TweenScale>().enabled = true;
		transform.FindChild("lock").gameObject.GetComponent<TweenAlpha>().enabled = true;
	}
	
	#endregion
	
	void OnMouseDown(){
		if(SaveData.GetPassLevel() >= levelNo - 1){
			SaveData.CurrentLevel = levelNo - 1;
		}
	}
}
