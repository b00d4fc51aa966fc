using UnityEngine;

public class Stage : MonoBehaviour {
	void Update () {
		if (PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetState() != GameManager.State.kGame)
			return;

		Vector3 pos = transform.position;
		pos.y -= PelbeLor.Library.Unity.TMonoSingleton<GameManager>.Instance.GetSpeed();

		transform.position = pos;
	}
}
