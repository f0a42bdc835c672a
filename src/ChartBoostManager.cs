using UnityEngine;
using AdService;

public class ChartBoostManager : MonoBehaviour {
	
	public static ChartBoostManager instance = null;
	
	public bool hasCacheInterstitial {
		get { return AdNetwork.Has(AdKind.Interstitial); }
	}
	
	public bool hasCacheVideo {
		get { return AdNetwork.Has(AdKind.Video); }
	}
	
	public bool hasCacheMoreApps {
		get { return AdNetwork.Has(AdKind.MoreApps); }
	}
	
	public bool hasCacheInPlay {
		get { return AdNetwork.Has(AdKind.InPlay); }
	}
	
	void Awake () {
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}
	
	void Start () {
		CacheCB_Map();
	}
	
	// Before a level: the interstitial shown on the way back to the map, and the in-play ad.
	public void CacheCB_Game () {
		AdNetwork.Cache(AdKind.Interstitial);
		AdNetwork.Cache(AdKind.InPlay);
	}
	
	// On the map: the interstitial, more apps and the video.
	public void CacheCB_Map () {
		AdNetwork.Cache(AdKind.Interstitial);
		AdNetwork.Cache(AdKind.MoreApps);
		AdNetwork.Cache(AdKind.Video);
	}
	
	public void ShowInterstitial () {
		AdNetwork.Show(AdKind.Interstitial);
	}
	
	public void ShowMoreApps () {
		AdNetwork.Show(AdKind.MoreApps);
	}
	
	public void ShowVideo () {
		AdNetwork.Show(AdKind.Video);
	}
}
