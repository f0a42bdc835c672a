using UnityEngine;

/// <summary>
/// Empty, so attaching it adds no behaviour.
/// </summary>
public class MainCameraScript : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
