/*
 * Replaces its label's text, treated as a key, with the translation.
 */
using UnityEngine;

public class LanguageText : MonoBehaviour {

	void Start () {
		string currentText = gameObject.GetComponent<UILabel>().text;
		gameObject.GetComponent<UILabel>().text = LanguageManager.GetText(currentText);
	}
}
