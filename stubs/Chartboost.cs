// Stand-in for the Chartboost SDK (an ad service): each ad asked for is logged and closed at once.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();

		public override string ToString() { return "Default"; }
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didCloseInterstitial;

		public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost: interstitial cached at " + location); }
		public static void cacheMoreApps(CBLocation location) { Debug.Log("Chartboost: more apps cached at " + location); }
		public static void cacheRewardedVideo(CBLocation location) { Debug.Log("Chartboost: rewarded video cached at " + location); }
		public static void showMoreApps(CBLocation location) { Debug.Log("Chartboost: more apps shown at " + location); }
		public static void showRewardedVideo(CBLocation location) { Debug.Log("Chartboost: rewarded video shown at " + location); }

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: interstitial shown at " + location);
			// Closes at once here; the real SDK raises this only when the user dismisses the ad.
			if (null != didCloseInterstitial)
				didCloseInterstitial(location);
		}
	}

	public static class CBExternal
	{
		// True when an ad took the back key; none stays open here.
		public static bool onBackPressed() { return false; }
	}
}
