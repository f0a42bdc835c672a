/*
 * While enabled, turns the background music down to 0.12 and the map sound down to 0.15. On
 * disable it sets them to fixed values of 0.4 and 0.5, not to the volumes they had before, and
 * skips any manager that is absent.
 */
using UnityEngine;

public class WeakMusic : MonoBehaviour {

	// Use this for initialization
	void OnEnable () 
	{
		if(SoundFxManager.instance != null)
			SoundFxManager.instance.BG[SoundFxManager.instance.BGMusciIndex].volume = 0.12f;
		if(MapManager.instance != null)
			MapManager.instance.MapSound.volume = 0.15f;

	}

	void OnDisable()
	{
		if(SoundFxManager.instance != null)
			SoundFxManager.instance.BG[SoundFxManager.instance.BGMusciIndex].volume = 0.4f;
		if(MapManager.instance != null && MapManager.instance.MapSound != null)
			MapManager.instance.MapSound.volume = 0.5f;
	
	}

}
