/*
 * Runs a screen fade overlay as a state machine. DoFadeInOut stores the color, times, callbacks
 * and message. Update then raises the sprite alpha from 0 to 1 over inTime and runs the in
 * callback. It holds for holdTime, lowers the alpha back to 0 over outTime, runs the out callback
 * and deactivates the object. While any fade runs, the overlay counts as active and swallows back
 * presses without closing.
 */
using UnityEngine;

using PelbeLor;

public class UIFade : UIBase {
	public enum State {
		kInvalid = 0,
		kIdle,
		kFadeIn,
		kFadeOut,
		kHold,
	}

	State m_state = State.kIdle;

	UI2DSprite m_fade;

	float m_inTime;
	VoidCallback m_inCallback;
	float m_outTime;
	VoidCallback m_outCallback;

	float m_updateTime = 0.0f;

	UILabel m_lbMessage;

	float m_holdTime;

	override public void Close() {
	}

	override public bool OnBackPressed() {
		if (IsActive()) {
			return true;
		}
		
		return false;
	}

	override public bool IsActive() {
		return m_state != State.kIdle;
	}

	public override int GetDepth() {
		return 5;
	}

	override public void Initialize() {
		m_state = State.kIdle;
		m_fade = transform.FindChild("Fade").GetComponent<UI2DSprite>();
		m_lbMessage = transform.FindChild("Fade/LbMessage").GetComponent<UILabel>();

		m_isInitialized = true;
	}

	public void DoFadeInOut(Color fadeColor, float inTime, VoidCallback inCallback, float outTime, VoidCallback outCallback, float holdTime = 0.0f, string message = "") {
		if (false == m_isInitialized) Initialize();

		m_inTime = inTime;
		m_inCallback = inCallback;
		m_outTime = outTime;
		m_outCallback = outCallback;
		m_holdTime = holdTime;
		m_lbMessage.text = message;

		m_fade.color = fadeColor;

		changeState(State.kFadeIn);
	}

	private void changeState(State state) {
		switch (state) {
		case State.kFadeIn:
			gameObject.SetActive(true);
			m_fade.alpha = 0;
			m_updateTime = 0;
			break;
		case State.kHold:
			m_updateTime = 0;
			break;
		case State.kFadeOut:
			m_fade.alpha = 1;
			m_updateTime = 0;
			break;
		case State.kIdle:
			// Deactivating stops Update, so the overlay stays idle until the next DoFadeInOut
			// reactivates it.
			gameObject.SetActive(false);
			break;
		}

		m_state = state;
	}

	void Update () {
		switch (m_state) {
		case State.kFadeIn:
			m_updateTime += Time.deltaTime;
			// Works out to m_updateTime / m_inTime; for example, inTime 0.5 and elapsed 0.25 give
			// alpha 0.5, and the last frame can slightly exceed 1.
			m_fade.alpha = 1.0f - (m_inTime - m_updateTime) / m_inTime;

			if (m_updateTime > m_inTime) {
				if (null != m_inCallback) {
					m_inCallback();
				}

				// The in callback runs while the screen is fully covered, before the hold starts.
				changeState(State.kHold);
			}
			break;
		case State.kHold:
			m_updateTime += Time.deltaTime;

			if (m_updateTime > m_holdTime) {
				changeState(State.kFadeOut);
			}
			break;
		case State.kFadeOut:
			m_updateTime += Time.deltaTime;
			m_fade.alpha = (m_outTime - m_updateTime) / m_outTime;

			if (m_updateTime > m_outTime) {
				if (null != m_outCallback) {
					m_outCallback();
				}
				
				changeState(State.kIdle);
			}
			
			break;
		}
	}
}
