/*
 * Shows a score label worth ten times one plus the GameOperations burst count, which drifts upward
 * until lifeTime runs out.
 */
using UnityEngine;

public class FloatScore : MonoBehaviour {
	public UILabel textLabel;
	public float lifeTime;
	void Start () {
		textLabel.text = "" + 10 * (GameOperations.instance.BrustTimes + 1);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(0,0.045f * Time.deltaTime,0);
		lifeTime -= Time.deltaTime;
		if(lifeTime < 0)
		{
			Destroy(gameObject);
		}
	}
}
