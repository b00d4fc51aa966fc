/*
 * Rotates the object about z by RotationZ degrees per frame during kGame until RotationAngle is
 * covered. It then optionally waits Delay seconds and, if IsReverse is set, turns back the other
 * way.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
	public int RotationZ = 3;

	public int RotationAngle = 180;

	float m_updateTime = 0.0f;

	float m_delayTime = 0.0f;

	bool m_isDelay = false;

	int m_updateRotate = 0;

	bool m_isReverse = false;

	public float Delay = 0.0f;

	public bool IsReverse = false;

	void Start() {
		m_isDelay = false; 
		SetRotation();
		m_isReverse = false;
	}
	
	void Update () {
		if (GameManager.Instance.GetState() != GameManager.State.kGame)
			return;

		if (m_isDelay) {
			if (m_updateTime < m_delayTime) {
				m_updateTime += Time.deltaTime;
			} else {
				SetRotation();
			}
		} else {
			// With RotationZ 3 and RotationAngle 180, a sweep takes 60 frames.
			if (m_updateRotate < Mathf.Abs(RotationAngle)) {
				transform.Rotate(new Vector3(0, 0, RotationZ * (m_isReverse ? -1 : 1)));
				m_updateRotate += Mathf.Abs(RotationZ);
			} else {
				SetRotation();

				if (IsReverse) {
					m_isReverse = !m_isReverse;
				}
			}
		}
	}

	void SetRotation() {
		m_updateTime = 0.0f;
		m_updateRotate = 0;

		// With a positive Delay, each call toggles between waiting and rotating, so Start begins
		// with a wait.
		if (0 < Delay) {
			if (false == m_isDelay) {
				m_delayTime = Delay;
			}

			m_isDelay = !m_isDelay;
		}
	}
}
