using UnityEngine;

/// <summary>
/// Lives in the Logo scene: loads the language once and persists, so later scenes find it loaded.
/// </summary>
public class FontManager : MonoBehaviour {
	
	public static FontManager instance = null;
	
	void Awake () {
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		LanguageManager.LoadLanguageFile(Language.English);
	}
}
