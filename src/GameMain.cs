using UnityEngine;

using PelbeLor;
using PelbeLor.Library.Unity;

public class GameMain : MonoBehaviour {
	void Awake() {
		Camera.main.orthographicSize = Camera.main.orthographicSize / (Screen.width / ((float)Screen.height * 0.5633803f));

		TMonoSingleton<UserManager>.Create();
		TMonoSingleton<UIManager>.Create();
		TMonoSingleton<GameManager>.Create();
		TMonoSingleton<SoundManager>.Create();

		TMonoSingleton<SPASAdManager>.Instance.ShowChartBoostInterstiscial();
		TMonoSingleton<SPASAdManager>.Instance.ShowAdMobBanner(TextAnchor.LowerCenter);
		TMonoSingleton<SystemManager>.Instance.SetOnApplicationPauseCallback(new BoolCallback(OnPause));

		TMonoSingleton<SPASAdManager>.Instance.IsNoTouchAdsEnable = true;
		TMonoSingleton<TouchManager>.Instance.isTouchEnabled = true;
	}

	public void OnPause(bool isPause) {
		if (false == isPause) {
			TMonoSingleton<SPASAdManager>.Instance.ShowAdMobInterstisial(true);
		}
	}
}
