// Stand-in for the ad service ChartBoostManager caches and shows from (interstitials, more apps, video, in-play ads): caching succeeds at once, and it prints what it shows.
using System.Collections.Generic;

namespace AdService
{
	public enum AdKind { Interstitial, MoreApps, Video, InPlay }

	public static class AdNetwork
	{
		// The kinds of ad cached now; showing one uses it up.
		private static HashSet<AdKind> cached = new HashSet<AdKind>();

		public static void Cache(AdKind kind)
		{
			if(cached.Add(kind))
				UnityEngine.Debug.Log("AdService: cached " + kind);
		}

		public static bool Has(AdKind kind)
		{
			return cached.Contains(kind);
		}

		public static bool Show(AdKind kind)
		{
			if(!cached.Remove(kind))
				return false;
			UnityEngine.Debug.Log("AdService: shown " + kind);
			return true;
		}
	}
}
