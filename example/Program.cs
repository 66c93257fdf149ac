// The host's part: loads a scene, reads one command a line, clicks what it names, runs frames
// until no coroutine waits and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Set only by the game scene; the game commands and the panel printout read it, so it stays null
/// in entry mode, where neither runs.
/// </summary>
public static class Program
{
	static GameManagerSGPP game;
	/// <summary>
	/// Texts shown after the last frame; RunAndShow compares each frame's set with it to print only
	/// newcomers. It holds components, not strings, so a text whose words change while it stays on
	/// screen is not printed again.
	/// </summary>
	static HashSet<Text> visible = new HashSet<Text>();

	public static void Main(string[] args)
	{
		// Only "entry" as the first argument picks the entry scene; no argument or any other picks
		// the game.
		bool entry = args.Length > 0 && args[0] == "entry";
		Dictionary<string, (Func<bool> onScreen, Action click)> commands = entry ? EntryCommands() : GameCommands();
		if (entry)
		{
			Scenes.LoadEntry();
		}
		else
		{
			game = Scenes.LoadGame();
		}
		// This first run lets Start and the opening coroutines play out before the first command
		// is read.
		RunAndShow(entry);
		string line;
		// Ends at end of input as well as on "quit"; each line is trimmed, so " start " matches
		// "start".
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (!commands.TryGetValue(line.Trim(), out var command))
			{
				Console.WriteLine("unknown command; the commands: " + string.Join(", ", commands.Keys) + ", quit");
			}
			else if (!command.onScreen())
			{
				Console.WriteLine("that is not on the screen now");
			}
			else
			{
				command.click();
				RunAndShow(entry);
			}
		}
		// Sends OnApplicationQuit and writes PlayerPrefs, so saved sound, vibration and records
		// carry over to the next run.
		Host.Quit();
	}

	static Dictionary<string, (Func<bool>, Action)> GameCommands()
	{
		Func<bool> start = () => game.startPanel.gameObject.activeInHierarchy;
		Func<bool> setting = () => game.settingPanel.gameObject.activeInHierarchy;
		Func<bool> over = () => game.gameOverPanel.gameOverObject.activeInHierarchy;
		// Play counts only while the game panel is up with neither the settings panel nor the
		// game-over panel over it.
		Func<bool> playing = () => game.gamePanel.gameObject.activeInHierarchy && !setting() && !game.gameOverPanel.gameObject.activeInHierarchy;
		Func<bool> banner = () => Scenes.banner.gameName.gameObject.activeInHierarchy;
		var commands = new Dictionary<string, (Func<bool>, Action)>
		{
			// Each entry pairs a visibility check with the handler it clicks, and Main refuses the
			// click while the check is false. "home" uses the game-over handler when that panel's
			// buttons show, else the settings one.
			["start"] = (start, () => game.startPanel.OnStartButtonClick()),
			["settings"] = (start, () => game.startPanel.OnSettingButtonClick()),
			["hub"] = (start, () => game.startPanel.OnFanHuiZhuYeClick()),
			["pause"] = (playing, () => game.gamePanel.OnPauseButtonClick()),
			["return"] = (() => game.settingPanel.resturnButton.activeInHierarchy, () => game.settingPanel.OnReturnButtonClick()),
			["sound"] = (setting, () => game.settingPanel.OnAudioButtonClick()),
			["vibrate"] = (setting, () => game.settingPanel.OnVibrateButtonClick()),
			["home"] = (() => setting() || over(), () => { if (over()) game.gameOverPanel.OnHomeButtonClick(); else game.settingPanel.OnHomeButtonClick(); }),
			["restart"] = (() => game.settingPanel.restartButton.activeInHierarchy, () => game.settingPanel.OnRestartButtonClick()),
			["continue"] = (over, () => game.gameOverPanel.OnContinueButtonClick()),
			["banner"] = (banner, () => Scenes.banner.OnTuiJianClick()),
			["banner-close"] = (banner, () => Scenes.banner.OnCloseTuiJianClick()),
			["app-pause"] = (() => true, () => Host.Pause(true)),
			["app-resume"] = (() => true, () => Host.Pause(false)),
		};
		for (int n = 0; n < 6; n++)
		{
			// A for variable is shared by all iterations, so each lambda copies its own value;
			// capturing n would index 6 at click time. "ring 3" clicks yuanPanList[3].
			int ring = n;
			commands["ring " + n] = (playing, () => game.gamePanel.yuanPanList[ring].OnYuanPanClick());
		}
		return commands;
	}

	static Dictionary<string, (Func<bool>, Action)> EntryCommands()
	{
		var commands = new Dictionary<string, (Func<bool>, Action)>
		{
			["app-pause"] = (() => true, () => Host.Pause(true)),
			["app-resume"] = (() => true, () => Host.Pause(false)),
		};
		foreach (string button in new[] { "AnalyticsEntry", "Push", "Social" })
		{
			// The click takes effect in the OnGUI pass of the frame RunAndShow runs next; Frame
			// clears it after that pass.
			commands[button] = (() => true, () => Host.Click(button));
		}
		return commands;
	}

	/// <summary>
	/// Runs frames until no coroutine waits (at most 10 s of game time), printing each text as it
	/// comes into view, then prints the screen.
	/// </summary>
	static void RunAndShow(bool entry)
	{
		int frames = 600;
		do
		{
			Host.Frame();
			// A text with no words counts as not shown.
			HashSet<Text> now = Scenes.texts.Where(t => t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)).ToHashSet();
			foreach (Text text in now.Except(visible))
			{
				Console.WriteLine("  shows " + Shown(text));
			}
			visible = now;
		}
		while (Host.Busy && --frames > 0);

		Console.WriteLine("---");
		if (entry)
		{
			Console.WriteLine("buttons: AnalyticsEntry, Push, Social");
			return;
		}
		foreach (MonoBehaviour panel in new MonoBehaviour[] { game.startPanel, game.settingPanel, game.gamePanel, game.gameOverPanel })
		{
			if (panel.gameObject.activeInHierarchy)
			{
				// Lists the shown texts at any depth below the panel.
				Console.WriteLine(panel.gameObject.name + ": " + string.Join(" | ", visible.Where(t => Under(t.transform, panel.transform)).Select(Shown)));
			}
		}
		if (game.startPanel.gameObject.activeInHierarchy && Scenes.banner.gameIcon.gameObject.activeInHierarchy)
		{
			// A missing sprite leaves both sizes empty, printing "banner icon x".
			Console.WriteLine("  banner icon " + Scenes.banner.gameIcon.sprite?.texture.width + "x" + Scenes.banner.gameIcon.sprite?.texture.height);
		}
		SettingPanelSGPP setting = game.settingPanel;
		if (setting.gameObject.activeInHierarchy)
		{
			// Uses activeSelf, so each object is listed by its own flag even inside an inactive
			// parent; the names are those given in Scenes, such as "sound off".
			Console.WriteLine("  shows: " + string.Join(", ", new[] { setting.audioShutPic, setting.vibratePic, setting.resturnButton, setting.restartButton }.Where(g => g.activeSelf).Select(g => g.name)) + "; buttons: sound, vibrate, home");
		}
		if (game.gamePanel.gameObject.activeInHierarchy)
		{
			foreach (PreYuanPanSGPP ring in game.gamePanel.yuanPanList)
			{
				// One mark per slot in list order, '#' for an active slot, as in "ring 2:
				// #..#....".
				Console.WriteLine("  ring " + ring.yuanpanNum + ": " + string.Concat(ring.kuaiList.Select(k => k.gameObject.activeSelf ? '#' : '.')));
			}
			Console.WriteLine("  piece: " + string.Join(" ", game.gamePanel.currentKuaiIndexList) + "   next: " + string.Join(" ", game.gamePanel.nextKuaiIndexList));
		}
		if (game.gameOverPanel.gameOverObject.activeInHierarchy)
		{
			Console.WriteLine("  buttons: continue, home");
		}
		if (game.promptText.gameObject.activeInHierarchy)
		{
			Console.WriteLine("  " + Shown(game.promptText));
		}
	}

	static bool Under(Transform child, Transform panel)
	{
		// Walks up the parents only, so the panel does not count as under itself.
		return child.parent == panel || child.parent != null && Under(child.parent, panel);
	}

	static string Shown(Text text)
	{
		// Only "\r\n" becomes a space, so a lone "\n" stays; a null text prints just the name and
		// a space.
		return text.gameObject.name + " " + text.text?.Replace("\r\n", " ");
	}
}
