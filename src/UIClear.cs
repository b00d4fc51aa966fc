/*
 * Panel shown after a stage is cleared, titled with the stage number and offering share, replay
 * and next-level buttons; the back key opens the pause panel.
 */
using UnityEngine;
using PelbeLor;

public class UIClear : UIBase {
	UILabel m_lbTitle;

	override public void Initialize() {
		m_lbTitle = transform.FindChild("LbTitle").GetComponent<UILabel>();
		
		m_isInitialized = true;
	}

	public void Open() {
		checkInitialize();

		// Refreshing before activation makes the title match the stage just cleared, e.g. "Level 4
		// Cleared!".
		UpdateStatus();
		gameObject.SetActive(true);
	}

	override public void Close() {
		checkInitialize();

		gameObject.SetActive(false);
	}

	public void UpdateStatus() {
		m_lbTitle.text = "Level " + GameManager.Instance.GetCurrentStage() + " Cleared!";
	}

	/// <summary>
	/// Consumes the back press only while the panel is shown.
	/// </summary>
	public override bool OnBackPressed() {
		if (IsActive()) {
			UIManager.Instance.UIPause.Open();
			return true;
		}
		
		return false;
	}

	public void OnClickBtShare() {
		RecordManager.Instance.ShowView(m_lbTitle.text, GameManager.Instance.GetCurrentStage());
	}

	public void OnClickBtReplay() {
		GameManager.Instance.Replay();
		Close();
	}

	public void OnClickBtPlay() {
		GameManager.Instance.PlayNextLevel();
		Close();
	}
}
