// Stand-in for the GoogleMobileAds plug-in (banners and interstitials): plain ads that load at once and print what they show.
using System;

namespace GoogleMobileAds
{
}

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

		private string name;

		private AdSize(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public enum AdPosition { Top, Bottom }

	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> AdLoaded;

		public bool IsShown;

		private string adUnitId;
		private AdSize size;
		private AdPosition position;
		private bool destroyed;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.size = size;
			this.position = position;
		}

		/// <summary>
		/// Both LoadAd methods here ignore the request and finish at once, whereas the plug-in
		/// sends the request to the ad network and the load completes later.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			UnityEngine.Debug.Log("Ads: banner " + adUnitId + " loaded at " + position);
			if(AdLoaded != null)
				AdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			if(destroyed)
				return;
			IsShown = true;
			UnityEngine.Debug.Log("Ads: banner shown at " + position);
		}

		public void Hide()
		{
			IsShown = false;
			UnityEngine.Debug.Log("Ads: banner hidden at " + position);
		}

		public void Destroy()
		{
			IsShown = false;
			destroyed = true;
			UnityEngine.Debug.Log("Ads: banner destroyed at " + position);
		}
	}

	public class InterstitialAd
	{
		private string adUnitId;
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			UnityEngine.Debug.Log("Ads: interstitial " + adUnitId + " loaded");
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// An interstitial shows once; it must be loaded again for the next time.
		public void Show()
		{
			if(!loaded)
				return;
			loaded = false;
			UnityEngine.Debug.Log("Ads: interstitial " + adUnitId + " shown");
		}
	}
}
