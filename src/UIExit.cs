using UnityEngine;

public class UIExit : UIBase {
	override public void Initialize() {
		m_isInitialized = true;
	}

	public void Open() {
		checkInitialize();

		gameObject.SetActive(true);

		PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.SPASAdManager>.Instance.ShowAdMobMiddleBanner();
		PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.SystemManager>.Instance.Pause();
	}
	
	override public void Close() {
		gameObject.SetActive(false);
		PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.SPASAdManager>.Instance.HideAdMobMiddleBanner();
		PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.SystemManager>.Instance.Resume();
	}

	public override int GetDepth() {
		return 2;
	}

	public void OnClickBtExit() {
		Application.Quit();
	}

	public void OnClickBtResume() {
		Close();
	}
}
