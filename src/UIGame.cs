/*
 * In-game HUD that shows the total attempts count and has a pause button, which the back key also
 * triggers.
 */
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
		m_lbTotalAttempts.text = "Total Attempts : " + UserManager.Instance.TotalAttempts;
		// The count is visible only while the current stage is past the last cleared one, e.g.
		// stage 5 after clearing 4.
		m_lbTotalAttempts.gameObject.SetActive(GameManager.Instance.GetCurrentStage() > UserManager.Instance.LastClearStage());
	}

	public void OnClickBtPause() {
		GameManager.Instance.Pause();
	}

	public override bool OnBackPressed() {
		if (IsActive()) {
			OnClickBtPause();
			return true;
		}
		
		return false;
	}
}
