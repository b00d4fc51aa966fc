/*
 * Stage-select button that stores its stage number, shows it on its label, and starts that stage
 * when clicked.
 */
using UnityEngine;
using PelbeLor;

public class UIBtStage : MonoBehaviour {
	int m_stage;

	public int Stage {
		get { return m_stage; }
	}

	public void SetStage(int stage) {
		m_stage = stage;
		transform.FindChild("LbStage").GetComponent<UILabel>().text = stage.ToString();
	}

	public void OnClickBt() {
		SPASAdManager.Instance.IsNoTouchAdsEnable = false;
		SoundManager.Instance.PlayFx(SoundFxType.kFx3);
		UIManager.Instance.UIStage.Close();
		GameManager.Instance.StartStage(m_stage);
	}
}
