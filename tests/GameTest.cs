/*
 * Drives the game end to end through Program's text commands and checks the results in three
 * places: the captured console log, the panel listing from Program.Panels, and PlayerPrefs or
 * singleton state. Console output and the singletons are process-wide, so test parallelization is
 * turned off for the assembly. Game time moves forward through "wait" commands. Real time, needed
 * between back-key presses, passes through sleeps. Some tests set Random.seed to fix ad chances,
 * or set private fields by reflection.
 */
using System;
using System.IO;
using System.Threading;
using PelbeLor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene and PlayerPrefs, and drives the example's scenes with its commands.
public class GameTest
{
	/// <summary>
	/// Holds all Console output of one test. Log returns it whole, so each assertion searches
	/// everything written so far.
	/// </summary>
	readonly StringWriter m_log = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every test.
	/// </summary>
	public GameTest()
	{
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		// Console.SetOut is global, which is one reason the tests must not run in parallel.
		Console.SetOut(m_log);
	}

	string Log { get { return m_log.ToString(); } }

	/// <summary>
	/// LoadInit runs before LoadGame. Tests that need only the services call LoadInit alone.
	/// </summary>
	static void Start()
	{
		Program.LoadInit();
		Program.LoadGame();
	}

	static string Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
		// Only the panel listing after the last command is returned; states in between are not
		// checked.
		return Program.Panels();
	}

	static void PassTime(float seconds)
	{
		// Real sleep, not game time. The cast truncates to whole milliseconds, e.g. 0.25 becomes
		// 250.
		Thread.Sleep((int)(seconds * 1000));
	}

	[Fact]
	public void StartSetsUpServicesAndShowsTitleWithBanner()
	{
		// Expects each service to report its setup at start, and the title panel to be listed
		// first.
		Start();
		Assert.Contains("Google Analytics: tracking", Log);
		Assert.Contains("Game service: player signed in", Log);
		Assert.Contains("Unity Ads: initialized for android-game-id", Log);
		Assert.Contains("AdMob: banner 1 shown at LowerCenter", Log);
		Assert.StartsWith("[UITitle] BtPlay BtSound \"Google Play\"", Program.Panels());
	}

	[Fact]
	public void TitleButtonsReachTheirServices()
	{
		Start();
		// Sound off is saved: SoundEnable reads 0, with 1 as the fallback when the key is unset.
		Assert.Contains("BtSound Disabled", Run("click UITitle/BtSound"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundEnable", 1));
		Run("click UITitle/BtPlay", "stage 1");
		// With sound off, effects still play, at volume 0.
		Assert.Contains("Sound: Fx3 plays at volume 0", Log);
		// A restart shows that the saved sound setting is read back.
		Engine.Clear();
		Start();
		Assert.Contains("BtSound Disabled", Program.Panels());
		Assert.Contains("[UIGameService] \"Google Play Game Service\" BtLeaderboards BtAchievements BtClose", Run("click UITitle/BtGameService"));
		// Clicks every remaining title and game-service button in one run; each assert below finds
		// the log line one of them leaves.
		Run("click UIGameService/BtLeaderboards", "click UIGameService/BtAchievements", "click UIGameService/BtClose", "click UITitle/BtMoreApps", "click UITitle/BtBuyPremium", "click UITitle/BtNoAds", "click UITitle/BtWatch");
		Assert.Contains("Game service: leaderboards", Log);
		Assert.Contains("Game service: achievements", Log);
		Assert.Contains("Chartboost: more apps shown", Log);
		Assert.Contains("Application: open market://details?id=com.PelbeLor.Stop", Log);
		// Nothing has been marked bought, so the store answers this purchase unpaid.
		Assert.Contains("com.pelbelor.stop.noads answered unpaid", Log);
		Assert.Contains("Recorder: shared:", Log);
	}

	[Fact]
	public void StageSelectPagesOpensUpToNextStageAndStartsOne()
	{
		Start();
		// Page 1 starts at 1 and BtRight leads to a page starting at 26, so a page holds 25
		// stages. With nothing cleared, stage 2 is already off.
		string page1 = Run("click UITitle/BtPlay");
		Assert.StartsWith("[UIStage] BtBack BtRight \"1\" \"2\"(off)", page1);
		Assert.Contains("[UIStage] BtBack BtLeft BtRight \"26\"(off)", Run("click UIStage/BtRight"));
		Assert.StartsWith("[UITitle]", Run("click UIStage/BtLeft", "click UIStage/BtBack"));
		// Choosing stage 1 leaves the fade panel alone, titled with the level.
		Assert.Equal("[UIFade] \"Level 1\"", Run("click UITitle/BtPlay", "stage 1"));
	}

	[Fact]
	public void StagePagesFollowSavedProgressToTheLastPage()
	{
		Start();
		// With 1 to 99 cleared, the list opens on the last page, 76 to 100, which has no BtRight.
		for (int stage = 1; stage <= 99; stage++)
			UserManager.Instance.ClearStage(stage);
		string page = Run("click UITitle/BtPlay");
		Assert.Contains("[UIStage] BtBack BtLeft \"76\"", page);
		Assert.EndsWith("\"99\" \"100\"", page);
		// Even with 100 cleared, a restart still ends the list at 100.
		UserManager.Instance.ClearStage(100);
		Engine.Clear();
		Start();
		Assert.EndsWith("\"99\" \"100\"", Run("click UITitle/BtPlay"));
	}

	[Fact]
	public void PlayScrollsHoldStopsBlockFailsFinishLineClears()
	{
		Start();
		// Stages here get 1.6 s after choosing before they are touched or paused.
		Run("click UITitle/BtPlay", "stage 1", "wait 1.6");
		Transform stage = GameObject.Find("Stage1").transform;
		float y = stage.position.y;
		// Holding a touch keeps the stage still: its y is unchanged after half a second.
		Run("touch down", "wait 0.5");
		Assert.Equal(y, stage.position.y);
		// Releasing lets it scroll, so y drops.
		Run("touch up", "wait 0.2");
		Assert.True(stage.position.y < y);
		Assert.NotNull(GameObject.Find("Shadow"));
		// Left alone for 3 s, stage 1 clears, plays Fx2 and sends 1 as the toplevels score.
		Assert.Equal("[UIClear] \"Level 1 Cleared!\" BtPlay BtReplay BtShare", Run("wait 3"));
		Assert.Contains("Sound: Fx2", Log);
		Assert.Contains("Game service: score 1 sent to toplevels", Log);

		// Left untouched for 3.5 s, stage 2 is expected to play Fx4 and show 3 attempts in all.
		Assert.Equal("[UIGame] \"Total Attempts : 3\" BtPause", Run("click UIClear/BtPlay", "wait 3.5"));
		Assert.Contains("Sound: Fx4", Log);
		// Holding for 1 s and then releasing lets stage 2 clear, so LastClearStage becomes 2.
		Run("wait 0.5", "touch down", "wait 1", "touch up");
		Assert.Equal("[UIClear] \"Level 2 Cleared!\" BtPlay BtReplay BtShare", Run("wait 3"));
		Assert.Equal(2, UserManager.Instance.LastClearStage());
	}

	[Fact]
	public void ClearPanelSharesReplaysAndBackPauses()
	{
		Start();
		// The share holds the clear title, stage 1 and recording 1, the only one made.
		Run("click UITitle/BtPlay", "stage 1", "wait 5", "click UIClear/BtShare");
		Assert.Contains("Recorder: shared Level 1 Cleared! (stage 1, recording 1)", Log);
		// Back on the clear panel brings up the pause panel.
		Assert.Contains("[UIPause]", Run("back"));
		// Resume returns to the clear panel, and BtReplay starts stage 1 again with its fade.
		Assert.Equal("[UIFade] \"Level 1\"", Run("click UIPause/BtResume", "click UIClear/BtReplay"));
	}

	[Fact]
	public void PauseResumesStopsAndFollowsTheAppToTheBackground()
	{
		Start();
		Run("click UITitle/BtPlay", "stage 1", "wait 1.6");
		Assert.Contains("[UIPause] BtResume BtStop", Run("click UIGame/BtPause"));
		// Pausing stops game time by setting Time.timeScale to 0.
		Assert.Equal(0, Time.timeScale);
		Run("click UIPause/BtResume");
		Assert.Equal(GameManager.State.kGame, GameManager.Instance.GetState());
		// The app going to the background pauses the game, and coming back shows an AdMob
		// interstitial.
		Assert.Contains("[UIPause]", Run("pause"));
		Run("resume");
		Assert.Contains("AdMob: interstitial shown", Log);
		Assert.StartsWith("[UIStage]", Run("click UIPause/BtStop"));
	}

	[Fact]
	public void BackKeyGoesToThePanelsElseTheExitDialog()
	{
		Start();
		Run("click UITitle/BtGameService");
		// After BtPlay and a back press, the game-service panel is no longer listed.
		Assert.DoesNotContain("[UIGameService]", Run("click UITitle/BtPlay", "back"));
		PassTime(0.25f);
		// With no panel left to take it, back opens the exit dialog.
		Assert.Contains("[UIExit] BtExit BtResume", Run("back"));
		PassTime(0.25f);
		// A second back closes the dialog and leaves time scale at 1.
		Assert.DoesNotContain("[UIExit]", Run("back"));
		Assert.Equal(1, Time.timeScale);
		PassTime(0.25f);
		Run("back", "click UIExit/BtExit");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void BackKeyIsTakenByTheDeepestActivePanel()
	{
		Start();
		// During the stage's fade, back changes nothing and the fade panel stays alone.
		Run("click UITitle/BtPlay", "stage 1", "back");
		Assert.Equal("[UIFade] \"Level 1\"", Program.Panels());
		PassTime(0.25f);
		// Once play runs, back pauses; another back resumes the game state.
		Assert.Contains("[UIPause]", Run("wait 1.6", "back"));
		PassTime(0.25f);
		Run("back");
		Assert.Equal(GameManager.State.kGame, GameManager.Instance.GetState());
	}

	[Fact]
	public void UserManagerReadsBackSavedProgressAndAttempts()
	{
		Start();
		// Clearing stage 1 saves one clear and one attempt, and both are read back after the scene
		// is cleared.
		Run("click UITitle/BtPlay", "stage 1", "wait 5");
		Engine.Clear();
		Assert.Equal(1, UserManager.Instance.LastClearStage());
		Assert.Equal(1, UserManager.Instance.TotalAttempts);
	}

	[Fact]
	public void AdsShowVideoEveryFifthStageWithoutTouchAndRateUs()
	{
		Start();
		// Clearing stage 5, a multiple of five, shows the rewarded video zone.
		GameManager.Instance.StartStage(5);
		Run("wait 1.6");
		GameManager.Instance.Clear();
		Run("wait 1");
		Assert.Contains("Unity Ads: rewardedVideoZone shown", Log);

		// Moves the private last-touch time 21 s back by reflection, so the next frame sees that
		// long without a touch.
		typeof(TouchManager).GetField("m_lastTouchTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(TouchManager.Instance, DateTime.UtcNow.AddSeconds(-21));
		SPASAdManager.Instance.IsNoTouchAdsEnable = true;
		Run("wait 0.1");
		Assert.Contains("Unity Ads: defaultVideoAndPictureZone shown", Log);

		// The rate-us popup stays silent until InitRateUs has set its link.
		SPASAdManager.Instance.ShowRateUsPopup();
		Assert.DoesNotContain("Rate us", Log);
		SPASAdManager.Instance.InitRateUs("market://details?id=com.PelbeLor.Stop");
		SPASAdManager.Instance.ShowRateUsPopup();
		Assert.Contains("Rate us: \"Like this game?\"", Log);
	}

	[Fact]
	public void InterstitialLoadsFirstThenWaitsForCountMinutesAndChance()
	{
		Program.LoadInit();
		SPASAdManager ads = SPASAdManager.Instance;
		// The first call only loads the interstitial.
		ads.ShowAdMobInterstitial();
		Assert.Contains("AdMob: interstitial loaded", Log);
		UnityEngine.Random.seed = 1;
		ads.ShowAdMobInterstitial();
		ads.ShowAdMobInterstitial();
		UnityEngine.Random.seed = 0;
		ads.ShowAdMobInterstitial();
		// None of the three later calls has shown one, but the next call, with seed 1, does.
		Assert.DoesNotContain("interstitial shown", Log);
		UnityEngine.Random.seed = 1;
		ads.ShowAdMobInterstitial();
		Assert.Contains("interstitial shown", Log);

		// With AdMobInterstiscialMinute at 1, five quick calls add no showing: Split giving 2
		// pieces means exactly one "interstitial shown" in the whole log.
		ads.AdMobInterstiscialMinute = 1;
		UnityEngine.Random.seed = 1;
		for (int i = 0; i < 5; i++)
			ads.ShowAdMobInterstitial();
		Assert.Equal(2, Log.Split("interstitial shown").Length);
	}

	[Fact]
	public void ShareBonusOncePerThirtyMinutesSaved()
	{
		Program.LoadInit();
		// The bonus share is open at first and closed after one share. It stays closed after
		// Engine.Clear, so the share time must be saved under LastBonusShareKey. Writing a time 31
		// minutes back reopens it, past the 30 minutes the test name sets.
		Assert.True(ShareManager.Instance.IsBonusShareEnable());
		ShareManager.Instance.BonusShare(ShareType.kTwitter, "Stop!", null);
		Assert.Contains("Share: Twitter \"Stop!\"", Log);
		Engine.Clear();
		Assert.False(ShareManager.Instance.IsBonusShareEnable());
		PlayerPrefs.SetInt("LastBonusShareKey", PelbeLor.Library.Utility.ConvertToUnixTimestamp(DateTime.UtcNow.AddMinutes(-31)));
		Engine.Clear();
		Assert.True(ShareManager.Instance.IsBonusShareEnable());
	}

	[Fact]
	public void GameServiceSendsScoresAchievementsAndLogsOut()
	{
		Start();
		// Ten clears send 10 as the toplevels score and report clear10 at 100.
		for (int stage = 1; stage <= 10; stage++)
			UserManager.Instance.ClearStage(stage);
		Assert.Equal(10, SA_Singleton<UM_GameServiceManager>.instance.scores["toplevels"]);
		Assert.Equal(100, SA_Singleton<UM_GameServiceManager>.instance.achievements["clear10"]);
		// Logout clears the Google+ default account.
		GameServiceManager.Instance.Logout();
		Assert.Contains("Google+: default account cleared", Log);
	}

	[Fact]
	public void GameServiceLogsInAtStartOnlyIfNeverTriedOrOnceSucceeded()
	{
		// With GooglePlayTry at 1, start does not log in, so a cleared stage sends no score.
		PlayerPrefs.SetInt("GooglePlayTry", 1);
		Program.LoadInit();
		Assert.False(GameServiceManager.Instance.isConnected);
		UserManager.Instance.ClearStage(1);
		Assert.False(SA_Singleton<UM_GameServiceManager>.instance.scores.ContainsKey("toplevels"));
		// Opening the leaderboards logs in on demand, and after that login the next start logs in
		// too.
		GameServiceManager.Instance.ShowLeaderBoardsUI();
		Assert.True(GameServiceManager.Instance.isConnected);
		Engine.Clear();
		Program.LoadInit();
		Assert.True(GameServiceManager.Instance.isConnected);
	}

	[Fact]
	public void EachAttemptIsRecordedAndTheLastShared()
	{
		Start();
		GameManager.Instance.StartStage(1);
		Run("wait 1.6");
		// A failed attempt and a clear each keep a recording, two in all, and the share uses the
		// second.
		GameManager.Instance.Failed();
		Run("wait 1");
		GameManager.Instance.Clear();
		Run("wait 1", "click UIClear/BtShare");
		RecordManager.Instance.ShowWatchView();
		Assert.Equal(2, Recorder.instance.recordings.Count);
		Assert.Contains("Recorder: shared: Level 1 Cleared! (stage 1, recording 2)", Log);
	}

	[Fact]
	public void NoAdsPurchaseIsUnpaidUntilBoughtThenTurnsAdsOff()
	{
		Start();
		// At start the store connects with both product ids, noads first.
		Assert.Contains("Store: connected for com.pelbelor.stop.noads, com.pelbelor.stop.donation", Log);
		Run("click UITitle/BtNoAds");
		Assert.True(SPASAdManager.Instance.IsUseAdMob);
		// Once noads is marked bought, the same button hides banner 1 and turns off AdMob and
		// idle-time ads.
		Store.instance.MarkBought("com.pelbelor.stop.noads");
		Run("click UITitle/BtNoAds");
		Assert.Contains("AdMob: banner 1 hidden", Log);
		Assert.False(SPASAdManager.Instance.IsUseAdMob);
		Assert.False(SPASAdManager.Instance.IsNoTouchAdsEnable);

		Engine.Clear();
		// The mark is set again after the clear. The check reads only the log written from this
		// start on, so the first start's banner line is not seen.
		Store.instance.MarkBought("com.pelbelor.stop.noads");
		int from = Log.Length;
		Start();
		Assert.DoesNotContain("banner 1 shown", Log.Substring(from));
	}

	[Fact]
	public void TouchGoesByPriorityUntilAForcedObjectInItsArea()
	{
		Start();
		var area = new GameObject("BtArea");
		area.AddComponent<BoxCollider2D>();
		// The collider area gets priority 1, above the whole-screen BtTouch at 0.
		area.AddComponent<TouchColliderObject>();
		string touched = string.Empty;
		TouchUtility.SetCallback("BtArea", (phase, pos) => touched += " area " + phase, 1);
		TouchUtility.SetCallback("BtTouch", (phase, pos) => touched += " all " + phase, 0);
		Run("touch down", "touch up 20 20");
		// While forced, the area takes the down touch alone, and the up at 20,20 reaches only
		// BtTouch.
		Assert.Equal(" area Began all Ended", touched);
		area.GetComponent<TouchColliderObject>().SetForce(false);
		Run("touch down");
		// Unforced, one down touch reaches the area first and then BtTouch.
		Assert.Equal(" area Began all Ended area Began all Began", touched);
	}

	[Fact]
	public void AdvertisementTestButtonsShowTheirAds()
	{
		Program.LoadAdTest();
		// Touches at x 100 and y 1076, 876 and 676 each hit one ad-test button. The first ad
		// reports Finished right after it is shown.
		Run("touch down 100 1076", "touch down 100 876", "touch down 100 676");
		Assert.Contains("Unity Ads: defaultVideoAndPictureZone shown" + Environment.NewLine + "Finished", Log);
		Assert.Contains("Unity Ads: pictureZone shown", Log);
		Assert.Contains("Unity Ads: rewardedVideoZone shown", Log);
	}
}
