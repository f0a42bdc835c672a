/*
 * Starts the Umeng analytics session with an app key and channel, then requests Umeng's online
 * configuration.
 */
using UnityEngine;

public class UmengObject : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{

		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Google Play MIVITO"); 

		Umeng.Analytics.UpdateOnlineConfig();
	}

}
