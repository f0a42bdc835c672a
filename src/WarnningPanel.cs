using UnityEngine;

public class WarnningPanel : MonoBehaviour {

	public UILabel WarnningText;
	private float ShowTime;
	
	// Use this for initialization
	void OnEnable () 
	{
		GameManager.instance.PauseGame(true);
		transform.localScale = new Vector3(1f, 1f, 1f);	// HidePanel left it shrunk at 0.8
		iTween.ScaleFrom(this.gameObject, new Vector3(0.8f, 0.8f, 0.8f ), 0.2f);
		// The game stays paused while the popup shows. The shrink starts at 1 s and lasts 0.2 s,
		// so it ends as ShowTime runs out at 1.2 s and the panel is hidden and the game unpaused.
		ShowTime = 1.2f;
		Invoke("HidePanel", 1f);

	}
	
	// Update is called once per frame
	void Update () 
	{
		ShowTime -= Time.deltaTime;
		if(ShowTime < 0)
		{
			GameManager.instance.PauseGame(false);
			GameManager.instance.WarnningPanel.SetActive(false);
		}
	}

	void HidePanel()
	{
		iTween.ScaleTo(this.gameObject, new Vector3(0.8f, 0.8f, 0.8f ), 0.2f);	
	}
}
