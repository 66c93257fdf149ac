// The host's part: builds the scenes in code, as their scene files would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Replaced on each LoadGame, so after a second load it points at the new scene's banner.
	/// </summary>
	public static TuiJianGame banner;
	/// <summary>
	/// Every Text made by MakeText, never cleared, so texts from an earlier LoadGame stay in the
	/// list; Program scans it each frame.
	/// </summary>
	public static readonly List<Text> texts = new List<Text>();

	/// <summary>
	/// The game scene, all under one root that is activated once it is wired, so Awake sees every field.
	/// </summary>
	public static GameManagerSGPP LoadGame()
	{
		GameObject root = new GameObject("SGPP");
		// While the root is inactive, AddComponent wakes nothing. On activation the root's
		// behaviours wake in the order added, then active children depth-first; behaviours under a
		// panel made inactive, such as SettingPanel, wake only when it is shown.
		root.SetActive(false);
		root.AddComponent<Canvas>();
		AudioSource audioSource = root.AddComponent<AudioSource>();
		AudioManagerSGPP audioManager = root.AddComponent<AudioManagerSGPP>();
		audioManager.audioSource = audioSource;
		string[] clipNames = { "button", "slice placed", "piece blocked", "level passed", "no move left", "ring full" };
		// Clips carry only names, which are printed when played; index 0 is also the button clip
		// below, so the order matters.
		audioManager.audioClip = Array.ConvertAll(clipNames, clipName => new AudioClip { name = clipName });
		// Added before GameManagerSGPP, so its Awake runs first when the root activates.
		MainGameManager mainGameManager = root.AddComponent<MainGameManager>();
		mainGameManager.audioSource = audioSource;
		mainGameManager.buttonClip = audioManager.audioClip[0];
		GameManagerSGPP gameManager = root.AddComponent<GameManagerSGPP>();
		gameManager.audioManager = audioManager;
		gameManager.promptText = MakeText("Prompt", root, false);

		GameObject startPanel = Make("StartPanel", root);
		gameManager.startPanel = startPanel.AddComponent<StartPanelSGPP>();
		gameManager.startPanel.levelNumText = MakeText("LevelNum", startPanel);
		GameObject bannerObject = Make("TuiJian", startPanel);
		banner = bannerObject.AddComponent<TuiJianGame>();
		banner.gameIcon = Make("GameIcon", bannerObject).AddComponent<Image>();
		banner.gameName = MakeText("GameName", Make("NameBack", bannerObject));

		// Only the start panel starts active; the settings, game and game-over panels start
		// hidden.
		GameObject settingPanel = Make("SettingPanel", root, false);
		gameManager.settingPanel = settingPanel.AddComponent<SettingPanelSGPP>();
		gameManager.settingPanel.audioShutPic = Make("sound off", settingPanel);
		gameManager.settingPanel.vibratePic = Make("vibrate on", settingPanel);
		gameManager.settingPanel.resturnButton = Make("return", settingPanel);
		gameManager.settingPanel.restartButton = Make("restart", settingPanel);

		GameObject gamePanel = Make("GamePanel", root, false);
		GamePanelSGPP game = gameManager.gamePanel = gamePanel.AddComponent<GamePanelSGPP>();
		// Six rings round the piece holder at the centre: 0 and 5 on the left, 2 and 3 on the right.
		for (int n = 0; n < 6; n++)
		{
			// Angles step down 60° from 150°: ring 1 sits at 90°, (0, 330), and ring 4 at -90°,
			// (0, -330).
			double angle = Math.PI * (150 - 60 * n) / 180;
			GameObject ring = Make("YuanPan" + n, gamePanel);
			ring.transform.localPosition = new Vector3((float)(330 * Math.Cos(angle)), (float)(330 * Math.Sin(angle)), 0);
			PreYuanPanSGPP yuanPan = ring.AddComponent<PreYuanPanSGPP>();
			yuanPan.yuanpanNum = (byte)n;
			for (int i = 0; i < 8; i++)
			{
				// Slots start hidden, 45° apart on radius 80: slot 0 at (80, 0), slot 2 at (0,
				// 80).
				GameObject kuai = Make("Kuai" + i, ring, false);
				kuai.transform.localPosition = new Vector3((float)(80 * Math.Cos(Math.PI * i / 4)), (float)(80 * Math.Sin(Math.PI * i / 4)), 0);
				kuai.AddComponent<Image>();
				yuanPan.kuaiList.Add(kuai.transform);
			}
			yuanPan.scoreText = MakeText("ScoreText" + n, ring, false);
			game.yuanPanList.Add(yuanPan);
		}
		GameObject holder = Make("CaoZuoKuai", gamePanel);
		for (int i = 0; i < 8; i++)
		{
			GameObject slice = Make("Kuai" + i, holder);
			Make("Image", slice).AddComponent<Image>();
			game.caoZuoKuaiList.Add(slice.transform);
			// The eight next-piece markers sit directly under the game panel, not in the holder.
			game.nextKuaiList.Add(Make("Next" + i, gamePanel));
		}
		game.currentScoreText = MakeText("CurrentScore", gamePanel);
		game.currentLevelText = MakeText("CurrentLevel", gamePanel);
		game.startCheckPointText = MakeText("StartCheckPoint", gamePanel);
		game.endCheckPointText = MakeText("EndCheckPoint", gamePanel);
		game.gameLevelSlider = Make("GameLevel", gamePanel).AddComponent<Slider>();
		game.pauseButton = Make("pause", gamePanel);
		game.gameBg = Make("GameBg", gamePanel);
		game.gameBg.AddComponent<Image>();

		GameObject gameOverPanel = Make("GameOverPanel", root, false);
		gameManager.gameOverPanel = gameOverPanel.AddComponent<GameOverPanelSGPP>();
		// Starts hidden inside a hidden panel, so the panel can show without its buttons.
		gameManager.gameOverPanel.gameOverObject = Make("continue, home", gameOverPanel, false);
		gameManager.gameOverPanel.endText = MakeText("EndText", gameOverPanel);
		gameManager.gameOverPanel.endScoreText = MakeText("EndScore", gameOverPanel);

		root.SetActive(true);
		return gameManager;
	}

	/// <summary>
	/// The Umeng demo's entry scene: one object with the three scripts.
	/// </summary>
	public static GameObject LoadEntry()
	{
		// Kept inactive until all three scripts are added, so their Awake calls run together at
		// activation, in the order added.
		GameObject entry = new GameObject("Entry");
		entry.SetActive(false);
		entry.AddComponent<Entry>();
		entry.AddComponent<UmengGameExample>();
		entry.AddComponent<UmengAndroidLifeCycleCallBack>();
		entry.SetActive(true);
		return entry;
	}

	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		GameObject gameObject = new GameObject(name);
		// The parent setter keeps world position and a new object starts at the world origin, so
		// it lands there; rings and slots set localPosition afterwards.
		gameObject.transform.parent = parent.transform;
		// A child set active under an inactive parent stays inactive in the hierarchy and is not
		// woken.
		gameObject.SetActive(active);
		return gameObject;
	}

	static Text MakeText(string name, GameObject parent, bool active = true)
	{
		Text text = Make(name, parent, active).AddComponent<Text>();
		texts.Add(text);
		return text;
	}
}
