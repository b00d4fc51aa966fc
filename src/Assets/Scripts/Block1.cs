/*
 * Slides the block sideways by m_speedX each frame during kGame and bounces it between the screen
 * edges by clamping its position and negating the speed.
 */
using UnityEngine;

public class Block1 : MonoBehaviour {

	const float m_kTargetHeight = 1136.0f;
	const float m_kTargetWidth = 640.0f;

	public float m_speedX = 0.05f;

	void Update () {
		if (GameManager.Instance.GetState() != GameManager.State.kGame)
			return;

		float old = Screen.width;
		Vector3 t = transform.position;
		float s = m_speedX > 0 ? 1 : -1;
		t.x += m_speedX;
		
		float width = GetWidth() / 100;
		
		Vector3 local = new Vector3(Screen.width * (s == 1 ? 1 : 0) + (Screen.width - old) * (s == 1 ? -0.5f : 0.5f), 0);
		local.z = -Camera.main.transform.position.z;
		Vector3 pos = Camera.main.ScreenToWorldPoint(local);
		// Moves the limit inward by half the block width, so the block's edge rather than its
		// centre meets the screen edge.
		pos.x += width / 2 * -s;

		if (s == 1 && pos.x < t.x ||
		    s == -1 && pos.x > t.x) {
			t.x = pos.x;
			m_speedX = -m_speedX;
		}

		transform.position = t;
	}

	public float GetWidth() {
		return transform.localScale.x * GetComponent<SpriteRenderer>().sprite.texture.width;
	}
}
