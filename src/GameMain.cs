/*
 * Scales the camera to the screen, creates the managers, starts the ads and enables touch, and
 * shows an interstitial when the app resumes.
 */
using UnityEngine;

using PelbeLor;

public class GameMain : MonoBehaviour {
	void Awake() {
		// If the screen's width is twice height*0.5633803, the orthographic size is halved.
		Camera.main.orthographicSize = Camera.main.orthographicSize / (Screen.width / (Screen.height * 0.5633803f));

		UserManager.Create();
		UIManager.Create();
		GameManager.Create();
		SoundManager.Create();

		SPASAdManager.Instance.ShowChartBoostInterstitial();
		SPASAdManager.Instance.ShowAdMobBanner(TextAnchor.LowerCenter);
		SystemManager.Instance.SetOnApplicationPauseCallback(new BoolCallback(OnPause));

		SPASAdManager.Instance.IsNoTouchAdsEnable = true;
		TouchManager.Instance.isTouchEnabled = true;
	}

	public void OnPause(bool isPause) {
		if (false == isPause) {
			SPASAdManager.Instance.ShowAdMobInterstitial(true);
		}
	}
}
