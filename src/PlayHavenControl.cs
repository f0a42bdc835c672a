/*
 * Keeps one object alive across scene loads: the first copy persists and any later copy destroys
 * itself.
 */
using UnityEngine;

public class PlayHavenControl : MonoBehaviour {
    
	public static PlayHavenControl instance;

	void Awake()
	{        
		if (instance == null) 
		{ 
			DontDestroyOnLoad(gameObject); 
		} 
		else 
		{ 
			Destroy(gameObject); 
			return;
		} 
		
		instance = this; 
	}

	// Update is called once per frame
	void Update () {
	}

}
