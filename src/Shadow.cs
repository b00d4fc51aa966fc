/*
 * Fades and shrinks the sprite linearly over m_liveTime seconds while scrolling it down with the
 * game speed, then destroys it.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	Color m_startColor;
	Vector3 m_startScale;
	float m_updateTime = 0;
	float m_liveTime = 0.75f;

	void Awake() {
		m_startColor = GetComponent<SpriteRenderer>().color;
		m_startScale = transform.localScale;
	}

	void Update () {
		m_updateTime += Time.deltaTime;

		// rate runs from 1 to 0; at 0.375 seconds it is 0.5, which halves alpha and scale.
		float rate = (m_liveTime - m_updateTime) / m_liveTime;
		GetComponent<SpriteRenderer>().color = new Color(m_startColor.r, m_startColor.g, m_startColor.b, m_startColor.a * rate);
		transform.localScale = new Vector3(m_startScale.x * rate, m_startScale.y * rate);

		Vector3 pos = transform.position;
		pos.y -= GameManager.Instance.GetSpeed();
		transform.position = pos;

		if (m_updateTime > m_liveTime) {
			Destroy(gameObject);
		}
	}
	
}
