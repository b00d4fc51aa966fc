/*
 * Singleton that runs each stage, and whose state decides whether other objects move. playStage
 * fades out, calls ready to spawn the numbered stage prefab and open the HUD, and then calls play
 * to enter kGame at the default speed. Holding a touch stops the scrolling. Failed and Clear both
 * enter kResult: Failed fades straight into a fresh copy of the stage, and Clear fades into the
 * clear panel.
 */
using UnityEngine;

using PelbeLor;
using PelbeLor.Library.Unity;

public class GameManager : TMonoSingleton<GameManager> {
	const float m_kDefaultSpeed = 0.05f;

	public enum State {
		kInvalid = 0,
		kIntro,
		kGame,
		kResult,
		kPause,
	}

	const string m_kStagePrefabPath = "Stage/Stage";

	const string m_kCharacterPrefabPath = "Character/Character";

	State m_state = State.kInvalid;

	bool m_isStop = false;

	GameObject m_stageObject;

	Character m_character;

	int m_currentStage = 0;

	float m_speed = 0.01f;

	void Update() {
		switch (m_state) {
		case State.kIntro:
			break;
		case State.kGame:
			break;
		case State.kResult:
			break;
		}
	}

	override public void Initialize() {
		m_state = State.kInvalid;

		TouchUtility.SetCallback("BtTouch", OnTouch, 0);
	}

	public State GetState() {
		return m_state;
	}

	public void ChangeState(State state) {
		switch (m_state) {
		case State.kGame:
			break;
		case State.kResult:
			break;
		}

		m_state = state;
	}

	/// <summary>
	/// Returns zero outside kGame or while a touch is held, so anything that moves by this speed
	/// halts in both cases.
	/// </summary>
	public float GetSpeed() {
		if (m_state != State.kGame)
			return 0.0f;

		if (true == m_isStop)
			return 0.0f;

		return m_speed;
	}

	public int GetCurrentStage() {
		return m_currentStage;
	}

	public bool IsStop() {
		return m_isStop;
	}

	/// <summary>
	/// Only Began and Ended change the stop flag; moved or stationary touches leave it as it is.
	/// </summary>
	public void OnTouch(TouchPhase phase, Vector3 pos) {
		if (m_state != State.kGame)
			return;

		if (phase == TouchPhase.Began) {
			Debug.Log("Stop!");
			m_isStop = true;
		} else if (phase == TouchPhase.Ended) {
			Debug.Log("Go!");
			m_isStop = false;
		}

	}

	private void ready() {
		// The prefab path appends the stage number, so stage 3 loads "Stage/Stage3".
		m_stageObject = Instantiate(Resources.Load<GameObject>(m_kStagePrefabPath + m_currentStage)) as GameObject;

		UIManager.Instance.UIGame.Open();

		RecordManager.Instance.StartRecord();
	}

	private void play() {
		ChangeState(State.kGame);
		m_speed = m_kDefaultSpeed;
		m_isStop = false;

		TouchManager.Instance.isTouchEnabled = true;
	}

	public void StartStage(int stage) {
		if (stage > UserManager.Instance.LastClearStage()) {
			UserManager.Instance.IncreaseAttempts();
		}

		playStage(stage);
	}

	private void playStage(int stage) {
		UIManager.Instance.UIFade.DoFadeInOut(new Color(252 / 255.0f, 246 / 255.0f, 234 / 255.0f), 0.25f, new VoidCallback(ready), 0.25f, new VoidCallback(play), 1.0f, "Level " + stage.ToString());	

		// ready reads m_currentStage when it runs, so it builds the new stage only if the fade
		// calls it after this assignment.
		m_currentStage = stage;
	}

	public void Restart() {
		UIManager.Instance.UIFade.DoFadeInOut(Color.white, 0.25f, new VoidCallback(restart), 0.25f, new VoidCallback(play), 0,string.Empty);	
	}

	private void restart() {
		if (m_currentStage > UserManager.Instance.LastClearStage()) {
			UserManager.Instance.IncreaseAttempts();
		}

		ready();
	}

	public void Failed() {
		// Destroying the stage here lets restart's call to ready create a fresh copy.
		Destroy(m_stageObject);

		SoundManager.Instance.PlayFx(SoundFxType.kFx4);
		ChangeState(State.kResult);

		Restart();

		RecordManager.Instance.FinishRecord();
		SPASAdManager.Instance.ShowAdMobInterstitial(false);
	}

	public void Clear() {
		UserManager.Instance.ClearStage(m_currentStage);

		SoundManager.Instance.PlayFx(SoundFxType.kFx2);

		ChangeState(State.kResult);

		UIManager.Instance.UIFade.DoFadeInOut(new Color(252 / 255.0f, 246 / 255.0f, 234 / 255.0f), 0.25f, new VoidCallback(clear), 0.25f, null, 0);	

		RecordManager.Instance.FinishRecord();
	}

	public void clear() {
		Destroy(m_stageObject);

		UIManager.Instance.UIGame.Close();
		UIManager.Instance.UIClear.Open();

		// Every fifth stage (5, 10, ...) shows a rewarded video if one is ready, otherwise an
		// interstitial.
		if (m_currentStage % 5 == 0) {
			if (SPASAdManager.Instance.IsUnityAdsReady("rewardedVideoZone")) {
				SPASAdManager.Instance.ShowUnityAds("rewardedVideoZone", null);
			} else {
				SPASAdManager.Instance.ShowAdMobInterstitial(true);
			}
		}
	}

	public void PlayNextLevel() {
		// When the current stage equals the last cleared one, the next stage lies beyond it, so an
		// attempt is counted. This also happens when passing the max stage sends the player to
		// stage selection instead.
		if (m_currentStage == UserManager.Instance.LastClearStage()) {
			UserManager.Instance.IncreaseAttempts();
		}

		if (m_currentStage + 1 > LogicConstants.kMaxStage) {
			UIManager.Instance.UIStage.Open();
			return;
		}

		playStage(m_currentStage + 1);
	}

	public void Replay() {
		playStage(m_currentStage);
	}

	public void Stop() {
		// After a result, only the clear panel is swapped for stage selection; otherwise the
		// running stage is torn down first.
		if (m_state != State.kResult) {
			Destroy(m_stageObject);

			ChangeState(State.kResult);
			UIManager.Instance.UIGame.Close();
			UIManager.Instance.UIStage.Open();

			RecordManager.Instance.FinishRecord();
		} else {
			UIManager.Instance.UIClear.Close();
			UIManager.Instance.UIStage.Open();
		}
	}

	public void Pause() {
		ChangeState(State.kPause);
		UIManager.Instance.UIPause.Open();
	}

	public void Resume() {
		// A result state is kept, so resuming cannot put a finished stage back into play.
		if (m_state != State.kResult) {
			ChangeState(State.kGame);
		}
	}
}
