/*
 * Removes its own game object as soon as Awake runs, before Start.
 */
using UnityEngine;

public class DestroyOnStart : MonoBehaviour {
	void Awake () {
		Destroy (gameObject);
	}
}
