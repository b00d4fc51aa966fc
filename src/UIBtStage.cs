using UnityEngine;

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
		PelbeLor.Library.Unity.TMonoSingleton<PelbeLor.SPASAdManager>.Instance.IsNoTouchAdsEnable = false;
		PelbeLor.Library.Unity.TMonoSingleton<SoundManager>.Instance.PlayFx(SoundFxType.kFx3);
		PelbeLor.Library.Unity.TMonoSingleton<UIManager>.Instance.UIStage.Close();
		PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.StartStage(m_stage);
	}
}
