/*
 * Runs one level of the match board scene. Awake registers the singleton and starts paused. Start
 * instantiates the level prefab, builds the star progress bar from the LevelStructure star
 * thresholds, and schedules SetGamePanel to fill the move or time counter and the target icons.
 * Update handles Escape at all times; when not paused it counts down time, refreshes the targets
 * and, once a goal is met or moves run out while the board is idle, sets levelEnd and either asks
 * GameOperations to CheckBoardState or calls LevelEnd. Other game code reports progress through
 * AddScore, ReduceMove, ReduceObject and ReduceKey, and WinLevel or LoseLevel show the panels,
 * save progress and show the banners requested in Start.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour
{	
	/// <summary>
	/// Top banner used on the lose screen; RequestBanner or RequestLoseBanner creates it, and
	/// LoseLevel shows it.
	/// </summary>
	internal BannerView bannerView;

	/// <summary>
	/// Bottom banner used on the win screen; it is hidden when it first loads and shown later by
	/// ShowWinAD.
	/// </summary>
	internal BannerView bannerView2;

	
	public GameObject[] levelPrefabs;						// prefabs for different level structures, i.e. different columns and rows setup
	/// <summary>
	/// Level structure instantiated instead of levelPrefabs when no FontManager instance exists,
	/// the same case in which Awake loads the English language file.
	/// </summary>
	public GameObject tempLevelPrefabs;

	public GameObject[] playingObjectPrefabs;				// objects for all game level playing object types (i.e. bear, candy..) 
	
	public GameObject[] horizontalPrefabs;					// special effect for horizontal line
	public GameObject[] verticalPrefabs;					// special effect for vertical line
	public GameObject[] bombPrefabs;						// special effect for bomb
	
	public GameObject universalPlayingObjectPrefab;			// prefab of special playing object with universal special effect
	
	public GameObject keyPlayingObjectPrefab;
	public GameObject stonePlayingObjectPrefab;
		
	public GameObject[] cellPrefab;							// cell's prefab
	
	
	public Camera MainCamera;								// game main camera
	public Camera UICamera;
	private GameObject StarObject1;
	private GameObject StarObject2;
	private GameObject StarObject3;
	private GameObject StarBarPos;
	internal int numberOfColumns;							// number of columns in the game level
	internal int numberOfRows;								// number of rows in the game level	
	
	public float gapBetweenObjects = 0.7f;					// gap between objects
	public float swappingTime = 0.6f;						// time required to swap between 2 objects
	
	public float objectFallingDuration = 0.5f;				// duration to fall an object from current position to new position
	internal float initialObjectFallingDuration;			// initial object falling duration
	
	internal bool isBusy;									// to check if user input is allowed or not
	internal bool isFallDone;
	internal bool isDestoryOne;
	
	public int totalNoOfJellies ;							// total remaining jellies in the level	
	
	// Inspector Related Variables //
	
	public iTween.EaseType objectfallingEase;									// ease type for object falling animation
	/// <summary>
	/// Normal colour of MovesLabel, restored whenever the counter leaves its red warning range.
	/// </summary>
	internal Color laberColor=new Color(0.985f,0.914f,0.674f,1.0f);
	// Local Variables //
	
	private int score = 0;						// to store current game score
	/// <summary>
	/// Counts down through ReduceMove in non-time levels and may drop below zero; Update ends the
	/// level once it is zero or less and the board is idle.
	/// </summary>
	private int moveRemain;						// to store current available moves count
	/// <summary>
	/// Seconds left in a time level; Update subtracts the frame time, except while isBombBurst is
	/// set.
	/// </summary>
	private float timeRemain;
	/// <summary>
	/// Static, so it outlives the scene; Start resets it to zero for each level.
	/// </summary>
	internal static int numberOfItemsPoppedInaRow;
	
	/// <summary>
	/// Compared with the remaining key target in ReduceKey; Awake resets it.
	/// </summary>
	internal int keyCreated=0;
	/// <summary>
	/// Latches once the end of the level has been triggered, so Update does not schedule
	/// CheckBoardState again on later frames.
	/// </summary>
	internal bool levelEnd;
	/// <summary>
	/// Cleared when leftover moves are turned into bonuses, and set by BeginRemoveSpecial after the
	/// last bonus step or after the bonus panel delay.
	/// </summary>
	internal bool beginSpecial;
	// Internal Variables //

	public UILabel ScoreLabel;						// UI label to show current game score
	public UILabel MovesLabel;						// UI label to show current available moves count
	/// <summary>
	/// Pulse tween on MovesLabel, switched on as a warning when few moves or little time remain;
	/// SetGamePanel fetches it, so it is null until that delayed call has run.
	/// </summary>
	private TweenScale MovesLabelTS;
	public UILabel MovesTimesLabel;
	public UILabel[] TargetLabel;					// UI label to show target items
	public GameObject[] TargetGameObject;			// UI game object containing target items (like keys, glasses)
	
	public GameObject BonusPanel;					// UI panel to show bonus when a level is completed
	
	public GameObject WinPanel;						// UI panel when you win
	
	public GameObject LosePanel;					// UI panel when you lose
	public GameObject ConfirmPanel;
	
	public GameObject ShopPanel;
	
	public GameObject WarnningPanel;
	public GameObject HintContent;
	
	public GameObject PausePanel;
	
	
	public GameObject SettingPanel;
	public GameObject QuitPanel;
	
	/// <summary>
	/// World Y at which Start places the star bar and all of its star markers.
	/// </summary>
	public float StarBarY;
	internal PlayingObject activeFacePlayingObject;
	/// <summary>
	/// Hides the shop and resumes the game through the singleton.
	/// </summary>
	private void CloseShop() {
		ShopPanel.SetActive(false);
		instance.PauseGame(false);
	}
	// Singleton instance
	public static GameManager instance = null;
	/// <summary>
	/// Registers the singleton and starts paused; only the Escape handling in Update runs until
	/// PauseGame(false) is called.
	/// </summary>
	void Awake ()
	{
		keyCreated=0;
		
		instance = this;
		levelEnd=false;
		beginSpecial=false;
		isPauseGame =true;
		isBombBurst = false;
		isContinueLevel = false;
		// Without a FontManager the English text is loaded here, so the labels can still resolve
		// their strings.
		if(FontManager.instance == null) {
			LanguageManager.LoadLanguageFile(Language.English);
		}
		// The cast keeps this a float division. For example, a 1920 by 1080 screen gives about
		// 1.78, which sets IsIPhone5.
		if((float)Screen.height/Screen.width >1.7f ) {
			IsIPhone5 = true;
		}
	}
	


	/// <summary>
	/// Gate for the game logic in Update; PauseGame and IsGamePause are its only accessors.
	/// </summary>
	private bool isPauseGame ;

	internal bool isBombBurst = false;
	private bool IsIPhone5 = false;
	public GameObject GameBG;
	public GameObject[] GameLevelBG;
	internal bool IsIPhone4 = false;
	internal bool IsIPad1 =false;
	void Start ()
	{
		ShopPanel.transform.position = new Vector3(0,0,ShopPanel.transform.position.z);
		ShopPanel.SetActive(false);
		// Tall screens enlarge both orthographic sizes and the background by the same factor of
		// 1.1.
		if(IsIPhone5) {
			MainCamera.camera.orthographicSize = 1.1f;
			UICamera.camera.orthographicSize = 1.1f;
			GameBG.transform.localScale = new Vector3(1.1f,1.1f,1.0f);
		}
		// Each background covers ten levels; for example, level index 23 activates GameLevelBG[2].
		GameLevelBG[SaveData.CurrentLevel/10].SetActive(true);
		if(FontManager.instance != null) {
			Instantiate(levelPrefabs[SaveData.CurrentLevel],Vector3.zero,Quaternion.identity);	// create the level structure
		} else {
			Instantiate(tempLevelPrefabs,Vector3.zero,Quaternion.identity);	// create the level structure
		}
		float targetX = 0.56f;
		
		float targetLength = 0.60f;
		// Star markers sit to the left of targetX by their threshold's share of the 0.60 bar
		// length. With ScoreStar1 at 1000 and ScoreStar3 at 4000, star 1 is placed at 0.56 - 0.15
		// = 0.41. The float cast stops integer division from truncating the ratio to 0.
		float star1Px = (float)LevelStructure.instance.ScoreStar1/LevelStructure.instance.ScoreStar3*targetLength;
		float star2Px = (float)LevelStructure.instance.ScoreStar2/LevelStructure.instance.ScoreStar3*targetLength;
		
		GameObject StarBar = (GameObject)Instantiate(GamePrefabs.instance.StarBarPrefab, new Vector3(0.27f,StarBarY,-0.5f), Quaternion.identity);
		
		GameObject EmptyStarObject1 = (GameObject)Instantiate(GamePrefabs.instance.EmpStar1Prefab, new Vector3(targetX- star1Px,StarBarY+0.005f,-0.49f), Quaternion.identity);
		EmptyStarObject1.transform.localEulerAngles = new Vector3(0,0,0);
		
		GameObject EmptyStarObject2 = (GameObject)Instantiate(GamePrefabs.instance.EmpStar2Prefab, new Vector3(targetX- star2Px,StarBarY+0.005f,-0.49f), Quaternion.identity);
		EmptyStarObject2.transform.localEulerAngles = new Vector3(0,0,0);
		
		// The filled stars sit slightly nearer the camera (z -0.48) than the empty ones (-0.49),
		// so they cover them once AddScore activates them.
		StarObject1 = (GameObject)Instantiate(GamePrefabs.instance.Star1Prefab, new Vector3(targetX- star1Px,StarBarY+0.005f,-0.48f), Quaternion.identity);
		StarObject1.transform.localEulerAngles = new Vector3(0,0,0);
		
		StarObject2 = (GameObject)Instantiate(GamePrefabs.instance.Star2Prefab, new Vector3(targetX- star2Px,StarBarY+0.005f,-0.48f), Quaternion.identity);
		StarObject2.transform.localEulerAngles = new Vector3(0,0,0);
		
		// The third star is not scaled by its threshold; it sits at a fixed point at the full end
		// of the bar.
		StarObject3 = (GameObject)Instantiate(GamePrefabs.instance.Star3Prefab, new Vector3(-0.038f,StarBarY+0.006f,-0.48f), Quaternion.identity);
		StarObject3.transform.localEulerAngles = new Vector3(0,0,0);
		
		StarObject1.SetActive(false);
		StarObject2.SetActive(false);
		StarObject3.SetActive(false);
		
		// Update sets the x scale of this child to score / ScoreStar3 to fill the bar.
		StarBarPos = StarBar.transform.FindChild("FillObject").gameObject;
		
		// Initializations
		initialObjectFallingDuration = objectFallingDuration;
		numberOfColumns = LevelStructure.instance.numberOfColumns;
		numberOfRows = LevelStructure.instance.numberOfRows;
		numberOfItemsPoppedInaRow = 0;
		
		// Show the current scores and available moves
		ScoreLabel.text = "" + score.ToString();
		// SetGamePanel fills the move or time counter and the target icons 0.1 s later, so
		// totalNoOfJellies is read at that moment rather than now.
		Invoke("SetGamePanel", 0.1f);
		
		// The tutorial opens only when the level has one and the saved tutorial progress is below
		// its index; otherwise the level description panel opens.
		if(LevelStructure.instance.TutorialIndex >0 && SaveData.ShowTutorial < LevelStructure.instance.TutorialIndex) {
			GameUIManager.instance.TutorialPanel.SetActive(true);
		} else {
			GameUIManager.instance.LevelDesPanel.SetActive(true);
		}
		if(LevelStructure.instance.MaxBombCount >0 || LevelStructure.instance.RandomChangeRatio >0) {
			GameObject tempPrefab = (GameObject)Instantiate(GamePrefabs.instance.tempTextMeshPrefab,Vector3.zero,Quaternion.identity);
			tempPrefab.SetActive(false);
		}
		// Banners are requested up front so they can load during play; their load handlers hide
		// them until a win or a loss.
		if(GameUtility.ShowWinAdmobAD || GameUtility.ShowLoseAdmobAD) {
			RequestBanner();
		}
	}
	
	/// <summary>
	/// Fills the counter and the target slots according to level type. SuperAngle adds 15 s in a
	/// time level or 5 moves in any other level. Each objectType entry needs a matching
	/// TargetGameObject and TargetLabel slot.
	/// </summary>
	private void SetGamePanel() {
		if(LevelStructure.instance.levelType == LevelType.TimeLevel) {
			timeRemain = LevelStructure.instance.LevelTime;
			if(SaveData.SuperAngle == 1) {
				timeRemain += 15.0f;
			}
			// Adding 0.99 before truncating rounds up to whole seconds: 75.2 s becomes 76 and
			// shows as 1:16, while 60.0 becomes 60 and shows as 1:00.
			string timeMinStr = ((int)(timeRemain+0.99f)/60).ToString();
			int secondTemp = (int)(timeRemain +0.99f) % 60;
			string timeSecondStr = secondTemp.ToString();
			if(secondTemp < 10) {
				timeSecondStr = "0" + secondTemp.ToString();
			}
			MovesLabel.text = "" +  timeMinStr + ":" + timeSecondStr;
			MovesTimesLabel.text = "Time:";
		} else {
			moveRemain = LevelStructure.instance.LevelMoves;
			if(SaveData.SuperAngle == 1) {
				moveRemain += 5;
			}
			MovesLabel.text = "" + moveRemain.ToString();
		}
		MovesLabelTS = MovesLabel.GetComponent<TweenScale>();
		if(LevelStructure.instance.levelType == LevelType.ClearObject) {
			for (int i = 0; i < LevelStructure.instance.objectType.Length; i++) {
				TargetGameObject[i].SetActive(true);
				// ClearObject types index normalIconPrefab from 1 (type - 1), while SpecialObject
				// below uses the type directly as its index.
				GameObject Target = (GameObject) Instantiate(GamePrefabs.instance.normalIconPrefab[LevelStructure.instance.objectType[i]-1], TargetGameObject[i].transform.position, Quaternion.identity);
				Target.transform.localScale = new Vector3(0.2f,0.2f,0.2f); 
				Target.transform.Translate(0,0,1);
				Target.transform.Rotate(0,180,0);
				Target.name="Target icon"+i;
				TargetLabel[i].text = "" + LevelStructure.instance.objectCount[i].ToString();
			}
			
		} else if (LevelStructure.instance.levelType == LevelType.ClearGlass) {
			TargetGameObject[0].SetActive(true);
			GameObject Target = (GameObject)Instantiate(GamePrefabs.instance.glassIconPrefab,TargetGameObject[0].transform.position,Quaternion.identity);
			Target.transform.localScale = new Vector3(0.2f,0.2f,0.2f); 
			Target.transform.Translate(0,0,1);
			Target.transform.Rotate(0,0,0);
			Target.name="Target icon";
			// Shows totalNoOfJellies as it stands when this delayed call runs.
			TargetLabel[0].text = "" + totalNoOfJellies;
		} else if (LevelStructure.instance.levelType == LevelType.SpecialObject) {
			for (int i = 0; i < LevelStructure.instance.objectType.Length; i++) {
				TargetGameObject[i].SetActive(true);
				GameObject Target = (GameObject) Instantiate(GamePrefabs.instance.specialIconPrefab[LevelStructure.instance.objectType[i]], TargetGameObject[i].transform.position, Quaternion.identity);
				Target.transform.localScale = new Vector3(0.2f,0.2f,0.2f); 
				Target.transform.Translate(0,0,1);
				Target.transform.Rotate(0,180,0);
				Target.name="Target icon"+i;
				TargetLabel[i].text = "" + LevelStructure.instance.objectCount[i].ToString();
			}
		} else if (LevelStructure.instance.levelType == LevelType.FallObject) {
			TargetGameObject[0].SetActive(true);
			GameObject Target = (GameObject)Instantiate(GamePrefabs.instance.keyIconPrefab,TargetGameObject[0].transform.position,Quaternion.identity);
			Target.transform.localScale = new Vector3(0.2f,0.2f,0.2f); 
			Target.transform.Translate(0,0,1);
			Target.transform.Rotate(0,180,0);
			Target.name="Target icon";
			TargetLabel[0].text = "" + LevelStructure.instance.objectCount[0].ToString();
		}
	}
	
	public void PauseGame(bool pause) {
		isPauseGame = pause;
	}
	
	public bool IsGamePause() {
		return isPauseGame;
	}
	/// <summary>
	/// Writes the score only when it beats the saved best for the current level.
	/// </summary>
	public void SaveScore() {
		if(score >SaveData.GetLevelScore(SaveData.CurrentLevel))
		{
			SaveData.SetLevelScore(SaveData.CurrentLevel, score);
		}
	}
	
	private float pressTime;
	
	/// <summary>
	/// Presses within 0.5 s of the last accepted press are ignored. Panels close in this order: the
	/// quit dialog, then settings (which also resumes play). During play a press opens the quit
	/// dialog instead; when paused with the pause panel showing, the shop or the confirm panel
	/// closes before the pause panel itself.
	/// </summary>
	private void OnBackButtonPressed ()
	{
		if (Time.time - pressTime < 0.5f) {
			return;
		}
		pressTime = Time.time;
		if(QuitPanel.activeSelf) {	// if there is a UI window open
			QuitPanel.SetActive(false);
		} else if (SettingPanel.activeSelf) {
			SettingPanel.SetActive(false);
			PauseGame(false);
		} else if(!isPauseGame) {
			QuitPanel.SetActive(true);
		} else if(PausePanel.activeSelf) {
			if(ShopPanel.activeSelf) {
				ShopPanel.SetActive(false);
			} else if (ConfirmPanel.activeSelf) {
				ConfirmPanel.SetActive(false);
			} else {
				PausePanel.SetActive(false);
				PauseGame(false);
			}
		}
	}
	
	void BackLevel()
	{
		QuitPanel.SetActive(false);
	}
	/// <summary>
	/// Loads the Loading scene, sets LoadingManager to target scene 0 with an ad, and records the
	/// level as failed; level numbers are reported counting from 1.
	/// </summary>
	void QuitLevel()
	{
		QuitPanel.SetActive(false);
		Application.LoadLevel("Loading");
		LoadingManager.loadScene = 0;
		LoadingManager.showAD = true;
		Umeng.GA.FailLevel("level__"+(SaveData.CurrentLevel+1));
	}
	/// <summary>
	/// Set once the player continues after a loss; LoseLevel then skips the fail report and
	/// requests a new top banner.
	/// </summary>
	private bool isContinueLevel=false;
	
	void Update (){
		if(Input.GetKeyDown(KeyCode.Escape)){
			OnBackButtonPressed();
		}
		if(isPauseGame) {
			return;
		}
		// The clock freezes while a bomb burst is pending.
		if(LevelStructure.instance.levelType == LevelType.TimeLevel) {
			if(!isBombBurst) {
				timeRemain -= Time.deltaTime;
			}
			string timeMinStr = ((int)(timeRemain+0.99f)/60).ToString();
			int secondTemp = (int)(timeRemain +0.99f) % 60;
			string timeSecondStr = secondTemp.ToString();
			if(secondTemp < 10) {
				timeSecondStr = "0" + secondTemp.ToString();
			}
			MovesLabel.text = "" +  timeMinStr + ":" + timeSecondStr;
			// At zero the clock is clamped to 0:00. If the board is idle, reaching ScoreStar1
			// leads to the end-of-board check and anything less is a loss. Below 15 s the label
			// turns red and pulses.
			if(timeRemain <= 0.0f) {
				timeRemain = 0.0f;
				MovesLabel.text = "0:00";
				if(!levelEnd && !isBusy) {
					if(score >= LevelStructure.instance.ScoreStar1){ 
						levelEnd = true;
						GameOperations.instance.Invoke("CheckBoardState",0.3f);
					} else {
						LoseLevel();
					}
				}
				MovesLabelTS.enabled = false;
			} else if(timeRemain <= 15.0f){
				MovesLabel.color = Color.red;
				MovesLabelTS.enabled = true;
			} else {
				MovesLabel.color = laberColor;
				MovesLabelTS.enabled = false;
			}
		}  else if(LevelStructure.instance.levelType == LevelType.ClearGlass ) {
			
			// Waits until ColumnManager has built its columns before showing and testing
			// totalNoOfJellies.
			if(ColumnManager.instance.numberOfColumns >0) {
				TargetLabel[0].text = "" + totalNoOfJellies;
				if(totalNoOfJellies <= 0 && !levelEnd && !isBusy) {
					levelEnd = true;
					GameOperations.instance.Invoke("CheckBoardState",0.3f);
				}
			}
		} else if(LevelStructure.instance.levelType==LevelType.SpecialObject && ColumnManager.instance.numberOfColumns>0 && !levelEnd)
		{
			// levelEnd is set provisionally and cleared if any target still needs more special
			// objects. For example, a target of 3 with 1 on the board shows 2 and play continues.
			levelEnd=true;
			for(int i=0;i < LevelStructure.instance.objectType.Length;i++)
			{
				
				int target = LevelStructure.instance.objectCount[i] - LevelStructure.instance.GetSpecialObjectCount(LevelStructure.instance.objectType[i]);
				if(target <= 0) {
					target = 0;
				} else {
					levelEnd = false;
				}
				TargetLabel[i].text = "" + target.ToString();
			}
			if (levelEnd && !isBusy) {
				GameOperations.instance.Invoke("CheckBoardState",0.3f);
			}
		} else if(LevelStructure.instance.levelType == LevelType.ClearObject && !isBusy && !levelEnd) {
			// The level ends only when every objectCount has reached zero; ReduceObject keeps them
			// from going below zero.
			int tempCount=0;
			for(int i=0;i < LevelStructure.instance.objectType.Length;i++)
			{
				tempCount += LevelStructure.instance.objectCount[i];
			}
			if(tempCount ==0 )
			{
				levelEnd=true;
				GameOperations.instance.Invoke("CheckBoardState",0.3f);
			}
		} else if(LevelStructure.instance.levelType == LevelType.FallObject && !isBusy && !levelEnd) {
			if(LevelStructure.instance.objectCount[0]<=0) {
				levelEnd = true;
				GameOperations.instance.Invoke("CheckBoardState",0.3f);
			}
		} else if(LevelStructure.instance.levelType == LevelType.NormalMove && moveRemain <= 0 && !levelEnd && !isBusy) {
			if(score >= LevelStructure.instance.ScoreStar1 ){ 
				levelEnd=true;
				GameOperations.instance.Invoke("CheckBoardState",0.3f);
			}
		}
		
		if(LevelStructure.instance.levelType != LevelType.TimeLevel) {
			// Fewer than 5 moves turns the label red, but it pulses only while moves remain above
			// zero.
			if(moveRemain <  5) {
				MovesLabel.color = Color.red;
				if(moveRemain > 0) {
					MovesLabelTS.enabled = true;
				} else {
					MovesLabelTS.enabled = false;
				}
			}else {
				MovesLabel.color = laberColor;
				MovesLabelTS.enabled = false;
			}
		}
		
		// Any level other than a time level that runs out of moves without having ended goes to
		// LevelEnd once the board is idle.
		if(LevelStructure.instance.levelType != LevelType.TimeLevel && !levelEnd && moveRemain <= 0 && !isBusy) {
				LevelEnd();
		}
		// The fill is capped at 1; for example, 3000 points of a 4000 ScoreStar3 fills 0.75 of the
		// bar.
		float currentScore = (float)score/LevelStructure.instance.ScoreStar3;
		if(currentScore > 1.0f) {
			currentScore = 1.0f;
		}
		StarBarPos.transform.localScale = new Vector3(currentScore,1.0f,1.0f);
	}
	
	#region Score Operations
	
	internal int GetScore()
	{
		return score;
	}
	
	/// <summary>
	/// Stars are only ever switched on here, so a star stays lit once its threshold is passed.
	/// </summary>
	internal void AddScore(int num)
	{
		score+=num;
		
		ScoreLabel.text = "" + score.ToString();
		if(score >= LevelStructure.instance.ScoreStar1) {
			StarObject1.SetActive(true);
		}
		if(score >= LevelStructure.instance.ScoreStar2) {
			StarObject2.SetActive(true);
		}
		if(score >= LevelStructure.instance.ScoreStar3) {
			StarObject3.SetActive(true);
		}
	}
	
	#endregion 
	
	#region Moves Operations
	
	/// <summary>
	/// In move levels the counter can fall below zero, but the label then shows 0. In every level
	/// type, each column's bombs count down once per move.
	/// </summary>
	internal void ReduceMove()
	{
		if(LevelStructure.instance.levelType != LevelType.TimeLevel) {
			moveRemain --;
			if(moveRemain < 0) {
				MovesLabel.text = "0";
			} else {
				MovesLabel.text = "" + moveRemain.ToString();
			}
		}
		for(int i=0;i < ColumnManager.instance.gameColumns.Length ;i++) {	// update all the bombs on the board
			ColumnManager.instance.gameColumns[i].ReduceObjectBombCount();
		}
		
	}
		
	/// <summary>
	/// Time levels ignore this. The label grows to 36, and normalMoveLable returns it to 32 after
	/// 0.2 s.
	/// </summary>
	internal void AddMoves(int num)
	{
		if(LevelStructure.instance.levelType != LevelType.TimeLevel) {
			moveRemain +=num;
			MovesLabel.text = "" + moveRemain.ToString();
			iTween.ScaleTo(MovesLabel.transform.gameObject, new Vector3(36.0f,36.0f,0.0f), 0.2f);
			Invoke("normalMoveLable",0.2f);
			SoundFxManager.instance.AddMoveSound.Play();
		}
	}
	
	/// <summary>
	/// Only time levels are affected; the label pulses the same way as in AddMoves.
	/// </summary>
	internal void AddTime(int sec) {
		if(LevelStructure.instance.levelType == LevelType.TimeLevel) {
			timeRemain += sec;
			iTween.ScaleTo(MovesLabel.transform.gameObject, new Vector3(36.0f,36.0f,0.0f), 0.2f);
			Invoke("normalMoveLable",0.2f);
			SoundFxManager.instance.AddMoveSound.Play();
		}
	}
	
	internal void normalMoveLable(){
		iTween.ScaleTo(MovesLabel.transform.gameObject, new Vector3(32.0f,32.0f,0.0f), 0.2f);
	}
	
	#endregion 
	
	#region Target Operations
	
	/// <summary>
	/// Only ClearObject levels count here. The target type number has to appear in name after its
	/// first character; every matching target is decremented, clamped at zero, and relabelled.
	/// </summary>
	internal void ReduceObject(string name)
	{
		if(LevelStructure.instance.levelType == LevelType.ClearObject) {
	
			for(int i=0;i < LevelStructure.instance.objectType.Length;i++)
			{
				if(name.IndexOf(""+LevelStructure.instance.objectType[i])>0)
				{
					LevelStructure.instance.objectCount[i]--;
					if(LevelStructure.instance.objectCount[i] <0) {
						LevelStructure.instance.objectCount[i] = 0;
					}
					TargetLabel[i].text = "" + LevelStructure.instance.objectCount[i].ToString();
				}
			}
	
		}
	}
	
	
	/// <summary>
	/// Public counter that ReduceKey increments.
	/// </summary>
	public int needAddKeyNum =0;
	/// <summary>
	/// Only in FallObject levels: each key gives 1500 points and lowers the remaining key target.
	/// While keys are still required and the remaining count is not below keyCreated, needAddKeyNum
	/// grows; for example, 3 keys left becomes 2, and with keyCreated at 1, 2 - 1 &gt;= 0
	/// increments it. Neighbours are reassigned 0.2 s later.
	/// </summary>
	internal void ReduceKey()
	{
		if(LevelStructure.instance.levelType == LevelType.FallObject) {
			AddScore(1500);
			LevelStructure.instance.objectCount[0]--;
			TargetLabel[0].text = "" + LevelStructure.instance.objectCount[0].ToString();
			if(LevelStructure.instance.objectCount[0] <=0 ) {
				
			} else {
				if(LevelStructure.instance.objectCount[0] - keyCreated >=0) {
					needAddKeyNum ++;
				}
				
			}
			GameOperations.instance.Invoke("AssignNeighbours",0.2f);
			SoundFxManager.instance.GetKeySound.Play();
		}
	}
	
	
	#endregion 
	
	#region Level End Process
	/// <summary>
	/// One leftover move's bonus: ColumnManager turns one piece into a line effect, a move is spent
	/// and 1200 points are added. The call that brings moves to zero schedules BeginRemoveSpecial
	/// and neighbour reassignment 0.6 s later.
	/// </summary>
	internal void BonusTime () {
		ColumnManager.instance.ChangeOneToLine();
		moveRemain--;
		MovesLabel.text = "" + moveRemain.ToString();
		AddScore(1200);

		if(moveRemain <=0){
			
			Invoke("BeginRemoveSpecial",0.6f);
			GameOperations.instance.Invoke("AssignNeighbours",0.6f);
		}
	}
	/// <summary>
	/// With moves left, this schedules one BonusTime per remaining move, 0.2 s apart (3 moves fire
	/// at 0, 0.2 and 0.4 s), and decides no result; the loop bound is read now because BonusTime
	/// lowers moveRemain only when it fires. With no moves left, the result depends on level type:
	/// a win appears after 0.5 s and a loss at once.
	/// </summary>
	internal void LevelEnd ()
	{
		MovesLabelTS.enabled = false;
		normalMoveLable();
		if(moveRemain >0) {
			beginSpecial = false;
			for(int i=0;i<moveRemain;i++){
				Invoke("BonusTime",0.2f*i);
			}
		}else if(LevelStructure.instance.levelType == LevelType.ClearObject)
		{
			int tempCount=0;
			for(int i=0;i < LevelStructure.instance.objectType.Length;i++)
			{
				tempCount += LevelStructure.instance.objectCount[i];
			}
			if(tempCount ==0 )
			{
				Invoke("WinLevel",0.5f);
			}
			else
			{
				LoseLevel();
			}
		} else if(LevelStructure.instance.levelType == LevelType.ClearGlass) {
			
			if(totalNoOfJellies <=0) {
				Invoke("WinLevel",0.5f);
			} else {
				LoseLevel();
			}
		}else if(LevelStructure.instance.levelType == LevelType.FallObject) {
			if(LevelStructure.instance.objectCount[0]<=0){
				Invoke("WinLevel",0.5f);
			} else {
				LoseLevel();
			}
		}else if(LevelStructure.instance.levelType == LevelType.SpecialObject) {
			
			// The level is won only if every special-object target is met, using the same formula
			// as Update.
			bool isWin = true;
			for(int i=0;i < LevelStructure.instance.objectType.Length;i++)
			{
				
				int target = LevelStructure.instance.objectCount[i] - LevelStructure.instance.GetSpecialObjectCount(LevelStructure.instance.objectType[i]);
				if(target <= 0) {
					target = 0;
				} else {
					isWin = false;
				}
			}
			if(isWin){
				Invoke("WinLevel",0.5f);
			} else {
				LoseLevel();
			}
		}else {
			// Any other level type wins by reaching ScoreStar1.
			if(score >= LevelStructure.instance.ScoreStar1 ){ 
				Invoke("WinLevel",0.5f);
			} else {	// if score is lesser than the required 
				LoseLevel();
			}
		}
	}
	
	/// <summary>
	/// Blocks input and shows the lose panel 2 s later.
	/// </summary>
	internal void NoMoreArrange()
	{
		instance.isBusy=true;
		Invoke("LoseLevel",2);
	}
	
	/// <summary>
	/// Freezes the time-level clock through isBombBurst, blocks input and loses after 1.2 s.
	/// </summary>
	internal void CountBombBurst()
	{
		instance.isBusy=true;
		isBombBurst = true;
		Invoke("LoseLevel",1.2f);
	}
	
	/// <summary>
	/// The bonus start, the sound and the win banner are scheduled only while the panel is still
	/// hidden, so repeated calls do not schedule them again.
	/// </summary>
	internal void LevelComplete()	// show the bonus panel when level is complete
	{
		
		if(!BonusPanel.activeSelf) {
			Invoke("BeginRemoveSpecial", 1.5f);
			Invoke ("PlayBonusSound",0.13f);
			Invoke ("ShowWinAD", 0.5f);
		}
		BonusPanel.SetActive(true);
		
	}
	internal void PlayBonusSound() {
		SoundFxManager.instance.BonusSound.Play();
	}
	internal void ShowWinAD() {
		// bannerView2 is created by RequestBanner under this same flag.
		if(GameUtility.ShowWinAdmobAD)
		{
			bannerView2.Show();
		}
	}
	internal void BeginRemoveSpecial()
	{
		beginSpecial = true;
	}

	/// <summary>
	/// Guarded by WinPanel, so repeated calls act once. A win below ScoreStar1 is raised to exactly
	/// ScoreStar1 so the first star is lit. A new best score is saved. The next level unlocks only
	/// if this is the furthest level passed: passing level index 4 with a pass level of 4 sets the
	/// pass level to 5 and the animation level to 6.
	/// </summary>
	internal void WinLevel ()
	{
		if(WinPanel.activeSelf) {
			return;
		}
		if(score < LevelStructure.instance.ScoreStar1) {
			score = LevelStructure.instance.ScoreStar1;
			
			ScoreLabel.text = "" + score.ToString();
			StarObject1.SetActive(true);
		}
		WinPanel.SetActive(true);
		if(score >SaveData.GetLevelScore(SaveData.CurrentLevel)) {
			SaveData.SetLevelScore(SaveData.CurrentLevel, score);
			SaveData.AddAdPassLevel();
		}
		if(SaveData.GetPassLevel() <= SaveData.CurrentLevel) {
			SaveData.SetPassLevel(SaveData.CurrentLevel + 1);
			SaveData.SetShowAnimLevel(SaveData.CurrentLevel+2);
		}
		SaveData.MinusOneFillTime();
		Umeng.GA.FinishLevel("level__"+(SaveData.CurrentLevel+1));
	}
	internal void BackToMap()
	{
		Application.LoadLevel("GameMap");
	}
	/// <summary>
	/// Guarded by LosePanel, so repeated calls act once; the fail report is sent only for the first
	/// loss of the level.
	/// </summary>
	internal void LoseLevel()
	{			
		if(LosePanel.activeSelf) {
			return;
		}
		LosePanel.SetActive(true);
		if(!isContinueLevel) {
			Umeng.GA.FailLevel("level__"+(SaveData.CurrentLevel+1));
		}
		//Below porition for Admbo Ad showing.
		if(GameUtility.ShowLoseAdmobAD)
		{
			if(isContinueLevel) {	// ContinueLevel destroyed the banner: a new one shows once loaded
				RequestLoseBanner();
			} else {
				bannerView.Show();
			}
		}		
		if(ChartBoostManager.instance != null && ChartBoostManager.instance.hasCacheInPlay) {
		}

	}
	/// <summary>
	/// Resumes play after a loss; the top banner is hidden and destroyed, which is why LoseLevel
	/// then requests a new one.
	/// </summary>
	internal void ContinueLevel () {
		isContinueLevel = true;
		LosePanel.SetActive(false);
		SoundFxManager.instance.PlayBGMusic();
		
		
		if(GameUtility.ShowLoseAdmobAD)
		{
			bannerView.Hide();
			bannerView.Destroy();
		}
	}
	/// <summary>
	/// Sets the destroy-one flag and slides HintContent left over 0.2 s.
	/// </summary>
	internal void DestoryOne () {
		isDestoryOne = true;
		iTween.MoveAdd(HintContent,new Vector3(-0.48828125f,0,0),0.2f);
	}
	
	#endregion 
	
	/// <summary>
	/// Uses the GameUtility unit id only when it starts with the ad-unit prefix and ShowMyAdmob is
	/// set; the bottom banner shows as soon as it loads.
	/// </summary>
	private void RequestWinBanner()
	{
		string adUnitId=GoogleAdId_MIVITO;
		if(GameUtility.MyAdUnitId.StartsWith("ca-app-pub") && GameUtility.ShowMyAdmob) {
			adUnitId = GameUtility.MyAdUnitId;
		}

		bannerView2 = new BannerView(adUnitId,
		                            AdSize.SmartBanner,AdPosition.Bottom);
		bannerView2.AdLoaded +=HandleWinAdLoaded;
		// Load the banner with the request.
		bannerView2.LoadAd(createAdRequest());
	}
	/// <summary>
	/// Same unit id choice as the win banner, but at the top; HandleLoseAdLoaded shows it once it
	/// loads.
	/// </summary>
	private void RequestLoseBanner()
	{
		string adUnitId=GoogleAdId_MIVITO;
		if(GameUtility.MyAdUnitId.StartsWith("ca-app-pub") && GameUtility.ShowMyAdmob) {
			adUnitId = GameUtility.MyAdUnitId;
		}
		bannerView = new BannerView(adUnitId,
		                            AdSize.SmartBanner,AdPosition.Top);
		bannerView.AdLoaded +=HandleLoseAdLoaded;
		bannerView.LoadAd(createAdRequest());
	}
	//Loaded and shows banner ads.
	public void HandleWinAdLoaded (object sender, EventArgs args) {
		bannerView2.Show();
		print ("HandleWinAdLoaded event received.");
	}
	//Loaded and shows banner ads.
	public void HandleLoseAdLoaded (object sender, EventArgs args) {
		bannerView.Show();
		print ("HandleLoseAdLoaded event received.");
	}
	
	
	
	
	/// <summary>
	/// Picks the GameUtility unit id with a chance of MyAdPercent in 100: Range(0,100) yields 0 to
	/// 99, so a setting of 30 switches on rolls 0 to 29. Both banners share the chosen id and stay
	/// hidden after loading until ShowWinAD or LoseLevel shows them.
	/// </summary>
	private void RequestBanner()
	{
		string adUnitId=GoogleAdId_MIVITO;
		if(GameUtility.MyAdPercent >0 && GameUtility.MyAdUnitId.StartsWith("ca-app-pub")) {
			int randSeed = UnityEngine.Random.Range(0,100);
			if(randSeed < GameUtility.MyAdPercent) {
				adUnitId = GameUtility.MyAdUnitId;
			}
		}
		if(GameUtility.ShowLoseAdmobAD) {
			bannerView = new BannerView(adUnitId,
		                            AdSize.SmartBanner,AdPosition.Top);
			bannerView.AdLoaded +=HandleAdLoaded;
			bannerView.LoadAd(createAdRequest());
		}
		
		if(GameUtility.ShowWinAdmobAD) {
			
			bannerView2 = new BannerView(adUnitId,
		                            AdSize.SmartBanner,AdPosition.Bottom);
			bannerView2.AdLoaded +=HandleAdLoaded2;
			// Load the banner with the request.
			bannerView2.LoadAd(createAdRequest());
		}
		
		
	}


	
	// Returns an ad request.
	private AdRequest createAdRequest ()
	{
		return new AdRequest.Builder().Build();
	}
	
	public void HandleAdLoaded (object sender, EventArgs args) {
		// Keeps the preloaded top banner off screen until LoseLevel shows it.
		bannerView.Hide();
		print ("HandleAdLoaded event received.");
	}
	public void HandleAdLoaded2 (object sender, EventArgs args) {
		// Keeps the preloaded bottom banner off screen until ShowWinAD shows it.
		bannerView2.Hide();
		print ("HandleAdLoaded event2 received.");
	}
	private string GoogleAdId_iOS="YOUR_IOS_AD_UNIT_ID";
	private string GoogleAdId_GP="YOUR_GOOGLE_PLAY_AD_UNIT_ID";
	/// <summary>
	/// Default ad unit id for every banner request, unless a GameUtility id replaces it.
	/// </summary>
	private string GoogleAdId_MIVITO="YOUR_AD_UNIT_ID";
}	// end class
