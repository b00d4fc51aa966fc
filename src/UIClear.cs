using UnityEngine;

public class UIClear : UIBase {
	UILabel m_lbTitle;

	override public void Initialize() {
		m_lbTitle = transform.FindChild("LbTitle").GetComponent<UILabel>();
		
		m_isInitialized = true;
	}

	public void Open() {
		checkInitialize();

		UpdateStatus();
		gameObject.SetActive(true);
	}

	override public void Close() {
		checkInitialize();

		gameObject.SetActive(false);
	}

	public void UpdateStatus() {
		m_lbTitle.text = "Level " + PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetCurrentStage() + " Cleared!";
	}

	public override bool OnBackPressed() {
		if (IsActive()) {
			PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.UIPause.Open();
			return true;
		}
		
		return false;
	}

	public void OnClickBtShare() {
		PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.RecordManager>.Instance.ShowView(m_lbTitle.text, PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetCurrentStage());
	}

	public void OnClickBtReplay() {
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.Replay();
		Close();
	}

	public void OnClickBtPlay() {
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.PlayNextLevel();
		Close();
	}
}
