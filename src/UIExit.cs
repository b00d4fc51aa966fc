/*
 * Exit confirmation dialog: opening it shows the middle banner and pauses the system, closing
 * hides the banner and resumes, and the exit button quits the application.
 */
using UnityEngine;
using PelbeLor;

public class UIExit : UIBase {
	override public void Initialize() {
		m_isInitialized = true;
	}

	public void Open() {
		checkInitialize();

		gameObject.SetActive(true);

		SPASAdManager.Instance.ShowAdMobMiddleBanner();
		SystemManager.Instance.Pause();
	}
	
	override public void Close() {
		gameObject.SetActive(false);
		SPASAdManager.Instance.HideAdMobMiddleBanner();
		SystemManager.Instance.Resume();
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
