/*
 * Leaves a trail of shadow prefabs while the character moves and, only in the kGame state, reports
 * touching a Block as failure and a FinishLine as clear to GameManager.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	float m_updateTime = 0.0f;

	GameObject m_lastShadow;

	float m_shadowTime = 0.1f;

	void Awake() {
		GetComponent<CircleCollider2D>().radius = GetComponent<CircleCollider2D>().radius * 0.85f;
	}

	void Update() {
		m_updateTime += Time.deltaTime;

		// A character standing still stays on its last shadow, so no new shadow is spawned, while
		// the timer keeps running.
		if (null != m_lastShadow && transform.position == m_lastShadow.transform.position)
			return;

		if (m_updateTime > m_shadowTime) {
			m_updateTime = 0;
			m_lastShadow = Instantiate(Resources.Load<GameObject>("Character/Shadow"), transform.position, new Quaternion()) as GameObject;
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (GameManager.Instance.GetState() != GameManager.State.kGame)
			return;

		if ("Block" == col.tag) {
			GameManager.Instance.Failed();
		} else if ("FinishLine" == col.tag) {
			GameManager.Instance.Clear();
		}
	}
}
