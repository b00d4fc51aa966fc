/*
 * Panel linking to leaderboards and achievements. On Android it titles itself Google Play Game
 * Service and loads Google icons; on every other platform it uses Game Center labels and icons.
 * Its buttons hand off to GameServiceManager.
 */
using UnityEngine;
using PelbeLor;

public class UIGameService : UIBase {
	override public void Initialize() {
		if (Application.platform == RuntimePlatform.Android) {
			transform.FindChild("LbTitle").GetComponent<UILabel>().text = "Google Play Game Service";

			UI2DSprite spriteLB = transform.FindChild("BtLeaderboards/Icon").GetComponent<UI2DSprite>();
			spriteLB.sprite2D = Resources.Load<Sprite>("google_leaderboard");
			// MakePixelPerfect is called after each swap so the icon takes the new sprite's size.
			spriteLB.MakePixelPerfect();
			UI2DSprite spriteAchievement= transform.FindChild("BtAchievements/Icon").GetComponent<UI2DSprite>();
			spriteAchievement.sprite2D = Resources.Load<Sprite>("google_acheivement");
			spriteAchievement.MakePixelPerfect();
		}
		else {
			transform.FindChild("LbTitle").GetComponent<UILabel>().text = "Game Center";

			UI2DSprite spriteLB = transform.FindChild("BtLeaderboards/Icon").GetComponent<UI2DSprite>();
			spriteLB.sprite2D = Resources.Load<Sprite>("gamecenter_leaderboard");
			spriteLB.MakePixelPerfect();
			UI2DSprite spriteAchievement= transform.FindChild("BtAchievements/Icon").GetComponent<UI2DSprite>();
			spriteAchievement.sprite2D = Resources.Load<Sprite>("gamecenter_acheievement");
			spriteAchievement.MakePixelPerfect();
		}
		
		m_isInitialized = true;
	}

	public void Open() {
		checkInitialize();

		gameObject.SetActive(true);
	}
	
	override public void Close() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Drawn at depth 2, the same depth as the exit dialog.
	/// </summary>
	public override int GetDepth() {
		return 2;
	}

	public void OnClickBtLeaderboard() {
		GameServiceManager.Instance.ShowLeaderBoardsUI();
	}

	public void OnClickBtAcheievement() {
		GameServiceManager.Instance.ShowAchievementsUI();
	}
}
