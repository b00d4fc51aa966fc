/*
 * Scrolls the stage downward by the game speed each frame during kGame.
 */
using UnityEngine;

public class Stage : MonoBehaviour {
	void Update () {
		if (GameManager.Instance.GetState() != GameManager.State.kGame)
			return;

		Vector3 pos = transform.position;
		pos.y -= GameManager.Instance.GetSpeed();

		transform.position = pos;
	}
}
