using UnityEngine;

public class UIGame : UIBase {
	UILabel m_lbTotalAttempts;

	override public void Initialize() {
		m_lbTotalAttempts = transform.FindChild("TopLeft/LbTotalAttempts").GetComponent<UILabel>();
		
		m_isInitialized = true;
	}

	public void Open() {
		checkInitialize();

		UpdateStatus();
		gameObject.SetActive(true);
	}

	override public void Close() {
		gameObject.SetActive(false);
	}

	public void UpdateStatus() {
		m_lbTotalAttempts.text = "Total Attempts : " + PelbeLor.Library.Unity.TMonoSingleton<UserManager>.Instance.TotalAttemtps;
		m_lbTotalAttempts.gameObject.SetActive((PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetCurrentStage() > PelbeLor.Library.Unity.TMonoSingleton<UserManager>.Instance.LastClearStage()));
	}

	public void OnClickBtPause() {
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.Pause();
	}

	public override bool OnBackPressed() {
		if (IsActive()) {
			OnClickBtPause();
			return true;
		}
		
		return false;
	}
}
