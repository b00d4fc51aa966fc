// The host's part: what Unity would do for the game. It builds the scenes and the prefabs in code (no engine
// scene or prefab is written), then reads commands from standard input, one a line, and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using PelbeLor;
using UnityEngine;

/// <summary>
/// Only Main turns pacing on. A caller that drives Run and the Load methods itself keeps the false
/// default, so its frames run unpaced.
/// </summary>
public static class Program
{
	// Frames at 60 a second in real time, as on a device; tests run them unpaced.
	public static bool IsPaced = false;

	public static void Main(string[] args)
	{
		// Only Main turns pacing on. A caller that drives Run and the Load methods itself keeps
		// the false default and runs frames unpaced.
		IsPaced = true;
		// With adtest as the first argument, only the AdvertisementTest object is made, and
		// neither the init scene nor the game scene is built.
		if (0 < args.Length && "adtest" == args[0])
			LoadAdTest();
		else
		{
			// The init scene runs its own frame before the game scene is built, so Initializer's
			// Start has finished before any game script is added and woken.
			LoadInit();
			LoadGame();
		}
		// The shown panels are printed once before the first command and again after each command.
		Console.WriteLine(Panels());
		string line;
		// Reading stops at the end of input, or once Application.Quit has set hasQuit, whichever
		// comes first.
		while (false == Application.hasQuit && null != (line = Console.ReadLine()))
		{
			// Each command is echoed, so the output pairs it with the panels printed after it.
			Console.WriteLine("> " + line);
			Run(line);
			Console.WriteLine(Panels());
		}
		// PlayerPrefs reach the file only here, after the loop, so settings changed during the run
		// are written once, at the end.
		PlayerPrefs.Save();
	}

	public static void Run(string line)
	{
		// RemoveEmptyEntries drops repeated spaces. A blank line gives no words and falls to the
		// empty case, which does nothing.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (0 == word.Length ? string.Empty : word[0])
		{
		case "click":
			// The path is taken below UI Root and split on slashes, as in click UITitle/BtPlay.
			Click(GameObject.Find("UI Root").transform.FindChild(word[1]));
			break;
		case "stage":
			Transform grid = GameObject.Find("UI Root").transform.FindChild("UIStage/GridStage");
			// Every button in the stage grid whose LbStage text equals the word is clicked; stage
			// 3 clicks the one labelled 3.
			for (int i = 0; i < grid.childCount; i++)
				if (word[1] == grid.GetChild(i).FindChild("LbStage").GetComponent<UILabel>().text)
					Click(grid.GetChild(i));
			break;
		case "touch":
			// The word down gives Began and any other word gives Ended. Without x and y, the touch
			// lands at the screen centre: 320 by 568 on a 640 by 1136 screen.
			Input.SetTouch("down" == word[1] ? TouchPhase.Began : TouchPhase.Ended, 4 == word.Length ? new Vector2(number(word[2]), number(word[3])) : new Vector2(Screen.width / 2, Screen.height / 2));
			// The frame must run now, since Input forgets the touch when a frame ends.
			Frame();
			break;
		case "back":
			// Escape is held for this one frame only.
			Input.SetKey(KeyCode.Escape);
			Frame();
			break;
		case "pause":
		case "resume":
			// Only OnApplicationPause is sent, true for pause and false for resume, and no frame
			// runs.
			Engine.SendApplicationPause("pause" == word[0]);
			break;
		case "wait":
			// Seconds become frames at 60 a second, truncated: wait 0.5 runs 30 frames and wait
			// 0.01 runs none. A quit stops the loop early.
			for (int i = (int)(number(word[1]) * 60); 0 < i && false == Application.hasQuit; i--)
				Frame();
			break;
		case "":
			break;
		default:
			Console.WriteLine("commands: click <path>, stage <n>, touch down|up [x y], back, pause, resume, wait <seconds>");
			break;
		}
	}

	/// <summary>
	/// The invariant culture keeps the decimal point a dot, whatever the machine's locale.
	/// </summary>
	static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static void Frame()
	{
		Engine.RunFrame();
		// In integer arithmetic 1000 / 60 is 16, so a paced frame sleeps 16 ms on top of its own
		// run time.
		if (IsPaced)
			Thread.Sleep(1000 / 60);
	}

	// A click reaches only a button that is active and enabled on a panel that is shown, and on top.
	static void Click(Transform button)
	{
		// A path that is not found, or a node without a UIButton, leaves bt null, and the refusal
		// is printed.
		UIButton bt = null == button ? null : button.GetComponent<UIButton>();
		UIBase panel = null;
		// While walking up to the root, any inactive node on the way refuses the click, as does
		// any UIBase there whose IsActive is false. The variable panel ends as the outermost
		// UIBase reached.
		for (Transform t = button; null != bt && null != t; t = t.parent)
		{
			panel = t.GetComponent<UIBase>() ?? panel;
			if (false == t.gameObject.activeSelf || null != t.GetComponent<UIBase>() && false == panel.IsActive())
				bt = null;
		}
		Transform root = GameObject.Find("UI Root").transform;
		// Any other shown panel under UI Root with a greater depth than the button's panel lies on
		// top, so the click is refused.
		for (int i = 0; null != bt && i < root.childCount; i++)
		{
			UIBase other = root.GetChild(i).GetComponent<UIBase>();
			if (other.gameObject.activeSelf && other.IsActive() && other.GetDepth() > panel.GetDepth())
				bt = null;
		}
		// A button that is found but has isEnabled false is refused as well.
		if (null == bt || false == bt.isEnabled)
			Console.WriteLine("(no such button shown)");
		else
			bt.onClick();
	}

	// The panels shown: their buttons by name, the labels' texts in quotes, a disabled button marked (off).
	public static string Panels()
	{
		// With no UI Root, the loop never runs and the result is an empty string.
		GameObject root = GameObject.Find("UI Root");
		var lines = new List<string>();
		for (int i = 0; null != root && i < root.transform.childCount; i++)
		{
			Transform panel = root.transform.GetChild(i);
			// Only direct children of UI Root count as panels. A panel is shown when its
			// GameObject is active and its UIBase reports IsActive.
			if (panel.gameObject.activeSelf && panel.GetComponent<UIBase>().IsActive())
				lines.Add("[" + panel.name + "]" + describe(panel));
		}
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>
	/// Walks the active children in order, depth first. A label prints its text. A button prints
	/// its name unless its first child is a label, which then stands for it. A plain node with no
	/// script and no children prints its name, so the Disabled node under BtSound shows whenever it
	/// is active. The mark (off) follows a disabled button's contents.
	/// </summary>
	static string describe(Transform t)
	{
		string text = string.Empty;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			UIButton bt = child.GetComponent<UIButton>();
			UILabel label = child.GetComponent<UILabel>();
			if (false == child.gameObject.activeSelf)
				continue;
			if (null != label)
				text += " \"" + label.text + "\"";
			else if (null != bt ? 0 == child.childCount || null == child.GetChild(0).GetComponent<UILabel>() : null == child.GetComponent<MonoBehaviour>() && 0 == child.childCount)
				text += " " + child.name;
			text += describe(child) + (null != bt && false == bt.isEnabled ? "(off)" : string.Empty);
		}
		return text;
	}

	/// <summary>
	/// The parent is set before the component is added, so whether the component is woken now
	/// depends on the parent. Under an inactive panel it waits until that panel is shown.
	/// </summary>
	static T add<T>(Transform parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static Transform node(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.transform;
	}

	static void button(Transform parent, string name, Action onClick)
	{
		add<UIButton>(parent, name).onClick = onClick;
	}

	/// <summary>
	/// The GameObject is named after T, so click paths start with UITitle, UIStage and so on.
	/// Activeness is set before T is added, so only a panel made shown has T woken here, before its
	/// buttons exist.
	/// </summary>
	static T panel<T>(Transform root, bool isActive) where T : UIBase
	{
		Transform t = node(root, typeof(T).Name);
		t.gameObject.SetActive(isActive);
		return t.gameObject.AddComponent<T>();
	}

	// The init scene: an Initializer with every service on; its Start runs in the first frame.
	public static void LoadInit()
	{
		Initializer init = new GameObject("Initializer").AddComponent<Initializer>();
		init.UseGoogleAdmob = init.UseGoogleAnalytics = init.UseGameService = init.UseChartBoost = init.UseNoAdPurchase = init.UseUnityAds = true;
		init.AndroidNoAdProductId = init.IosNoAdProductId = "com.pelbelor.stop.noads";
		init.AndroidDonationProductId = init.IosDonationProductId = "com.pelbelor.stop.donation";
		init.UnityAdsAndroidId = "android-game-id";
		init.UnityAdsIOSId = "ios-game-id";
		Engine.RunFrame();
	}

	public static void LoadAdTest()
	{
		new GameObject("AdvertisementTest").AddComponent<AdvertisementTest>();
	}

	// The game scene, GameMain last; and the prefabs that the scripts load.
	public static void LoadGame()
	{
		addPrefabs();

		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -10);
		// A size of 1136 / 200 = 5.68 makes the screen 11.36 world units high, so one world unit
		// is 100 pixels.
		camera.AddComponent<Camera>().orthographicSize = Screen.height / 200f;

		Transform root = new GameObject("UI Root").transform;
		UITitle title = panel<UITitle>(root, true);
		// The from value stays at zero, so Toggle moves the title between its place and 2000 up.
		title.gameObject.AddComponent<TweenPosition>().to = new Vector3(0, 2000);
		button(title.transform, "BtPlay", title.OnClickBtPlay);
		button(title.transform, "BtSound", title.OnClickBtSound);
		// A plain node under BtSound, which Panels prints while it is active.
		node(title.transform.FindChild("BtSound"), "Disabled");
		button(title.transform, "BtGameService", title.OnClickBtGameService);
		add<UILabel>(title.transform.FindChild("BtGameService"), "LbGameService");
		button(title.transform, "BtMoreApps", title.OnClickBtMoreApps);
		button(title.transform, "BtBuyPremium", title.OnClickBtBuyPremium);
		button(title.transform, "BtNoAds", title.OnClickBtNoAds);
		button(title.transform, "BtWatch", title.OnClickBtWatch);

		UIStage stage = panel<UIStage>(root, true);
		// The stage starts at its from value, 2000 down, so the first Toggle brings it to its to
		// value, zero.
		stage.transform.localPosition = stage.gameObject.AddComponent<TweenPosition>().from = new Vector3(0, -2000);
		button(stage.transform, "BtBack", stage.OnClickBtBack);
		button(stage.transform, "BtLeft", stage.OnClickBtLeft);
		button(stage.transform, "BtRight", stage.OnClickBtRight);
		add<UIGrid>(stage.transform, "GridStage");

		UIFade fade = panel<UIFade>(root, false);
		add<UILabel>(add<UI2DSprite>(fade.transform, "Fade").transform, "LbMessage");

		UIGame game = panel<UIGame>(root, false);
		add<UILabel>(node(game.transform, "TopLeft"), "LbTotalAttempts");
		button(game.transform, "BtPause", game.OnClickBtPause);

		UIPause pause = panel<UIPause>(root, false);
		button(pause.transform, "BtResume", pause.OnClickBtResume);
		button(pause.transform, "BtStop", pause.OnClickBtPause);

		UIExit exit = panel<UIExit>(root, false);
		button(exit.transform, "BtExit", exit.OnClickBtExit);
		button(exit.transform, "BtResume", exit.OnClickBtResume);

		UIGameService service = panel<UIGameService>(root, false);
		add<UILabel>(service.transform, "LbTitle");
		button(service.transform, "BtLeaderboards", service.OnClickBtLeaderboard);
		add<UI2DSprite>(service.transform.FindChild("BtLeaderboards"), "Icon");
		button(service.transform, "BtAchievements", service.OnClickBtAcheievement);
		add<UI2DSprite>(service.transform.FindChild("BtAchievements"), "Icon");
		button(service.transform, "BtClose", service.Close);

		UIClear clear = panel<UIClear>(root, false);
		add<UILabel>(clear.transform, "LbTitle");
		button(clear.transform, "BtPlay", clear.OnClickBtPlay);
		button(clear.transform, "BtReplay", clear.OnClickBtReplay);
		button(clear.transform, "BtShare", clear.OnClickBtShare);

		// Sound Root is a top-level node holding Fx1 to Fx5.
		Transform fx = node(node(null, "Sound Root"), "Fx");
		for (int i = 1; i <= 5; i++)
			add<AudioSource>(fx, "Fx" + i);

		new GameObject("BtTouch").AddComponent<TouchAllObject>();

		var character = new GameObject("Character");
		character.transform.position = new Vector3(0, -3);
		character.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		character.AddComponent<SpriteRenderer>();
		// The circle collider lets the character meet the blocks' box colliders. Its world radius
		// is 0.5 × 0.5 = 0.25.
		character.AddComponent<CircleCollider2D>();
		character.AddComponent<Character>();

		new GameObject("GameMain").AddComponent<GameMain>();
	}

	static void addPrefabs()
	{
		Resources.AddPrefab("UI/BtStage", () => {
			var go = new GameObject("BtStage");
			// Both components sit on one GameObject. When the prefab is copied, the handler is
			// bound to the copy's UIBtStage, so each stage button calls its own.
			go.AddComponent<UIButton>().onClick = go.AddComponent<UIBtStage>().OnClickBt;
			add<UILabel>(go.transform, "LbStage");
			return go;
		});
		Resources.AddPrefab("Character/Shadow", () => {
			var go = new GameObject("Shadow");
			go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			go.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
			go.AddComponent<Shadow>();
			return go;
		});
		for (int n = 1; n <= LogicConstants.kMaxStage; n++)
		{
			int stage = n;
			// AddPrefab calls the builder at once, so every stage is built here, at startup.
			Resources.AddPrefab("Stage/Stage" + n, () => buildStage(stage));
		}
	}

	// Stage 1 is only a finish line; each later one has a block more every ten stages, sliding and turning in
	// turn, a little faster each stage.
	static GameObject buildStage(int stage)
	{
		var go = new GameObject("Stage" + stage);
		go.AddComponent<Stage>();
		// Stage 1 has no blocks, stages 2 to 9 have one and stages 10 to 19 have two; stage 25 has
		// 1 + 25 / 10 = 3.
		int count = 1 == stage ? 0 : 1 + stage / 10;
		for (int i = 0; i < count; i++)
		{
			// The kinds alternate by stage + i: on stage 2 the first block slides, and on stage 3
			// it turns.
			bool isSliding = 0 == (stage + i) % 2;
			// Rows are 3 units apart, starting from y 1.5. A sliding block is 2 wide at the
			// centre, and a turning one is 2.8 wide at x 1.6.
			GameObject bar = block(go.transform, "Block", new Vector3(isSliding ? 0 : 1.6f, 1.5f + 3 * i), isSliding ? 2 : 2.8f);
			if (isSliding)
				bar.AddComponent<Block1>().m_speedX = 0.04f + 0.0004f * stage;
			else
			{
				Rotation rotation = bar.AddComponent<Rotation>();
				// Integer division: stages up to 24 turn at 2, and stages 25 to 49 at 3.
				rotation.RotationZ = 2 + stage / 25;
				// Even rows get a Delay of 0.5 and odd rows get 0.
				rotation.Delay = 0 == i % 2 ? 0.5f : 0;
			}
		}
		// The finish line is 3 above the last row: y 3 on stage 1, and y 12 with three blocks.
		block(go.transform, "FinishLine", new Vector3(0, 3 * count + 3), 6.4f);
		return go;
	}

	static GameObject block(Transform parent, string tag, Vector3 position, float width)
	{
		// The name and the tag are both set, so scripts can tell blocks from the finish line by
		// tag.
		var go = new GameObject(tag) { tag = tag };
		go.transform.parent = parent;
		go.transform.localPosition = position;
		// With the collider's default size of 1, the box is as wide as the scale and 0.3 high.
		go.transform.localScale = new Vector3(width, 0.3f, 1);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { texture = new Texture2D(100, 100) };
		go.AddComponent<BoxCollider2D>();
		return go;
	}
}
