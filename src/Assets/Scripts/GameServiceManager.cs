/*
 * Wraps the UM_GameServiceManager singleton to connect to the platform game service, submit scores
 * and achievements, and open its screens. Initialize keeps that service object alive across scene
 * loads, listens for its "player_connected" event, and decides whether to log in automatically
 * from two PlayerPrefs flags. The connected flag, set only by the event handler, gates score and
 * achievement calls, which are dropped silently while disconnected. The screen methods instead ask
 * for a connection and then open the screen either way.
 */
using UnityEngine;
using UnionAssets.FLE;
using PelbeLor.Library.Unity;

namespace PelbeLor {
	public class GameServiceManager : TMonoSingleton<GameServiceManager> 
	{
		private const string m_kGooglePlayLoginSuccessKey = "GooglePlaySuccess";
		private const string m_kGooglePlayLoginTryKey = "GooglePlayTry";
		
		/// <summary>
		/// Cleared in Initialize and set to true in OnAndroidPlayerConnected; Logout leaves it
		/// unchanged.
		/// </summary>
		private bool m_isConnected;

		public bool isConnected 
		{
			get {
				return m_isConnected;
			}
		}

		void Start ()
		{
			
		}
		
		void Update ()
		{
			
		}

		public override void Initialize ()
		{
			GameObject.DontDestroyOnLoad(SA_Singleton<UM_GameServiceManager>.instance); 
			
			m_isConnected = false;

			SA_Singleton<UM_GameServiceManager>.instance.addEventListener("player_connected", OnAndroidPlayerConnected);
			
			// First run: neither key exists, so the try flag is written and Login runs. If that
			// attempt never connected, the success flag stays absent and later launches skip
			// auto-login. Once any connection succeeds, every launch logs in.
			if(false == PlayerPrefs.HasKey(m_kGooglePlayLoginTryKey)
			   || PlayerPrefs.HasKey(m_kGooglePlayLoginSuccessKey))
			{
				PlayerPrefs.SetInt(m_kGooglePlayLoginTryKey, 1);
				
				Login();
			}
		}

		public void Login()
		{
			SA_Singleton<UM_GameServiceManager>.instance.Connect();
		}

		public void Logout()
		{
			SA_Singleton<UM_GameServiceManager>.instance.Disconnect();
			
			// The default-account clear runs only when the platform is not iOS.
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			{
				SA_Singleton<GooglePlusAPI>.instance.ClearDefaultAccount();
			}
		}

		public void OnAndroidPlayerConnected(CEvent e)
		{
			// This is the flag that makes Initialize log in on later launches.
			if(false == PlayerPrefs.HasKey(m_kGooglePlayLoginSuccessKey))
			{
				PlayerPrefs.SetInt(m_kGooglePlayLoginSuccessKey, 1);
			}
			
			m_isConnected = true;
		}

		public void CheckConnection()
		{
			if(false == m_isConnected)
			{
				SA_Singleton<UM_GameServiceManager>.instance.Connect();
			}

		}
		public void IncrementAchievement(string id, float per) 
		{
			if(!isConnected) return;
			
			SA_Singleton<UM_GameServiceManager>.instance.IncrementAchievement(id, per);
		}
		
		public void IncrementAchievement(UM_Achievement achievement, float per) 
		{
			if(!isConnected) return;
			
			SA_Singleton<UM_GameServiceManager>.instance.IncrementAchievement(achievement, per);
		}
		
		public void SubmitScore(UM_Leaderboard leaderboard, int score) 
		{
			if(!isConnected) return;
			
			SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(leaderboard, score);
		}
		
		public void SubmitScore(string id, int score) 
		{
			if(!isConnected) return;
			
			SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(id, score);
		}
		
		public void ShowLeaderBoardUI(UM_Leaderboard leaderboard) {
			// The screen call comes right after, without checking isConnected.
			CheckConnection();
			SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI(leaderboard);
		}
		
		public void ShowLeaderBoardsUI() {
			CheckConnection();
			SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardsUI();
		}
		
		public void ShowAchievementsUI() {
			CheckConnection();
			SA_Singleton<UM_GameServiceManager>.instance.ShowAchievementsUI();
		}
	}
}
