// Stand-in for Unity Ads (UnityEngine.Advertisements, an ad service): an ad shown is logged and watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static string s_appId;

		public static bool allowPrecache;

		public static bool isSupported { get { return RuntimePlatform.Android == Application.platform || RuntimePlatform.IPhonePlayer == Application.platform; } }

		public static void Initialize(string appId, bool testMode)
		{
			s_appId = appId;
			Debug.Log("Unity Ads: initialized for " + appId);
		}

		public static bool isReady(string zone = null) { return null != s_appId; }

		public static void Show(string zone = null, ShowOptions options = null)
		{
			Debug.Log("Unity Ads: " + (zone ?? "default zone") + " shown");
			// Always Finished, and at once; Unity Ads reports after the ad closes, sometimes
			// Skipped or Failed.
			if (null != options && null != options.resultCallback)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
