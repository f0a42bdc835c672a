using UnityEngine;

public class Girl : MonoBehaviour {

	Animator GirlAnmator;
	// Use this for initialization
	void Start () {
		GirlAnmator = transform.gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		// The animator stops while paused so the character freezes with the game.
		if(GameManager.instance.IsGamePause())
		{
			GirlAnmator.enabled = false;
		}
		else
		{
			GirlAnmator.enabled = true;
		}
	}
}
