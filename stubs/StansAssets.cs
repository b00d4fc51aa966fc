// Stand-in for Stan's Assets (Ultimate Mobile, Mobile Native, the Google plug-ins) and Google Analytics:
// AdMob ads that load at once, a game service that signs in at once and keeps what it is sent, sharing
// and a rate-us popup that are logged. Nothing reaches a network.
using System;
using System.Collections.Generic;
using System.Linq;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
	public delegate void DataEventHandlerFunction(CEvent e);

	public class EventDispatcher : MonoBehaviour
	{
		readonly List<KeyValuePair<string, Delegate>> m_listeners = new List<KeyValuePair<string, Delegate>>();

		public void addEventListener(string eventName, EventHandlerFunction handler) { m_listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler)); }
		public void addEventListener(string eventName, DataEventHandlerFunction handler) { m_listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler)); }
		public void removeEventListener(string eventName, DataEventHandlerFunction handler) { m_listeners.Remove(new KeyValuePair<string, Delegate>(eventName, handler)); }

		public void dispatch(string eventName, object data = null)
		{
			var e = new CEvent { data = data, dispatcher = this };
			foreach (var listener in m_listeners.Where(x => eventName == x.Key).ToList())
			{
				if (listener.Value is EventHandlerFunction)
					((EventHandlerFunction)listener.Value)();
				else
					((DataEventHandlerFunction)listener.Value)(e);
			}
		}
	}
}

public class CEvent
{
	public object data;
	public EventDispatcher dispatcher;
}

public enum MNDialogResult { YES, NO }

public enum GADBannerSize { SMART_BANNER, MEDIUM_RECTANGLE }

// One for the scene, made on first use.
public class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	static T s_instance;

	public static T instance
	{
		get
		{
			if (null == s_instance)
				s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return s_instance;
		}
	}
}

public class GoogleMobileAdBanner
{
	public readonly int id;
	public readonly GADBannerSize size;
	public TextAnchor anchor;

	public GoogleMobileAdBanner(int id, GADBannerSize size, TextAnchor anchor)
	{
		this.id = id;
		this.size = size;
		this.anchor = anchor;
	}

	public void SetBannerPosition(TextAnchor anchor) { this.anchor = anchor; }
}

public static class GoogleMobileAd
{
	public static UM_AdManager controller { get { return UM_AdManager.instance; } }
}

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
	readonly Dictionary<int, GoogleMobileAdBanner> m_banners = new Dictionary<int, GoogleMobileAdBanner>();

	public void Init() { Debug.Log("AdMob: initialized"); }

	public int CreateAdBanner(TextAnchor anchor, GADBannerSize size, bool isShowOnLoad, Action onLoaded, Action onLoadFailed)
	{
		var banner = new GoogleMobileAdBanner(m_banners.Count + 1, size, anchor);
		m_banners.Add(banner.id, banner);
		Debug.Log("AdMob: banner " + banner.id + " (" + size + ") loaded");
		if (isShowOnLoad)
			ShowBanner(banner.id);
		// Here onLoaded runs before CreateAdBanner returns and onLoadFailed never runs; the real
		// plug-in loads over the network and calls back later.
		onLoaded();
		return banner.id;
	}

	public bool IsBannerLoaded(int id) { return m_banners.ContainsKey(id); }
	public GoogleMobileAdBanner GetBanner(int id) { return m_banners[id]; }
	public void ShowBanner(int id) { Debug.Log("AdMob: banner " + id + " shown at " + m_banners[id].anchor); }
	public void HideBanner(int id) { Debug.Log("AdMob: banner " + id + " hidden"); }

	public void LoadInterstiticalAd()
	{
		Debug.Log("AdMob: interstitial loaded");
		dispatch("on_interstitial_ad_loaded");
	}

	public void ShowInterstiticalAd()
	{
		Debug.Log("AdMob: interstitial shown");
		// The closed event follows at once with nothing shown; the real plug-in sends it when the
		// player closes the ad.
		dispatch("on_interstitial_ad_closed");
	}

	public void StartInterstitialAd()
	{
		LoadInterstiticalAd();
		ShowInterstiticalAd();
	}
}

public class UM_Leaderboard
{
	public string id;
}

public class UM_Achievement
{
	public string id;
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	public readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

	public void Connect()
	{
		Debug.Log("Game service: player signed in");
		// Sign-in always succeeds here at once, with no prompt or failure, unlike the real
		// service.
		dispatch("player_connected");
	}

	public void Disconnect() { Debug.Log("Game service: player signed out"); }

	public void SubmitScore(UM_Leaderboard leaderboard, int score) { SubmitScore(leaderboard.id, score); }

	public void SubmitScore(string id, int score)
	{
		scores[id] = score;
		Debug.Log("Game service: score " + score + " sent to " + id);
	}

	public void IncrementAchievement(UM_Achievement achievement, float percentage) { IncrementAchievement(achievement.id, percentage); }

	public void IncrementAchievement(string id, float percentage)
	{
		float done;
		achievements.TryGetValue(id, out done);
		achievements[id] = Math.Min(100, done + percentage);
		Debug.Log("Game service: achievement " + id + " at " + achievements[id] + "%");
	}

	public void ShowLeaderBoardUI(UM_Leaderboard leaderboard)
	{
		int score;
		scores.TryGetValue(leaderboard.id, out score);
		Debug.Log("Game service: leaderboard " + leaderboard.id + ": " + score);
	}

	public void ShowLeaderBoardsUI() { Debug.Log("Game service: leaderboards: " + string.Join(", ", scores.Select(x => x.Key + " " + x.Value))); }
	public void ShowAchievementsUI() { Debug.Log("Game service: achievements: " + string.Join(", ", achievements.Select(x => x.Key + " " + x.Value + "%"))); }
}

public class GooglePlusAPI : SA_Singleton<GooglePlusAPI>
{
	public void ClearDefaultAccount() { Debug.Log("Google+: default account cleared"); }
}

public class MobileNativeRateUs
{
	readonly string m_title, m_message;
	string m_url;

	public MobileNativeRateUs(string title, string message)
	{
		m_title = title;
		m_message = message;
	}

	public void SetAppleId(string appleId) { }
	public void SetAndroidAppUrl(string url) { m_url = url; }
	public void Start() { Debug.Log("Rate us: \"" + m_title + "\" \"" + m_message + "\" for " + m_url); }
}

public static class UM_ShareUtility
{
	public static void TwitterShare(string message, Texture2D texture) { Debug.Log("Share: Twitter \"" + message + "\""); }
	public static void FacebookShare(string message, Texture2D texture) { Debug.Log("Share: Facebook \"" + message + "\""); }
}

public static class GoogleAnalytics
{
	public static void StartTracking() { Debug.Log("Google Analytics: tracking"); }
}
