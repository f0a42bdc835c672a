using UnityEngine;

public class MainMenuManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	void StartGame(){
		Application.LoadLevel("GameMap");
	}
	
}
