/*
 * Exercises the game scene by loading it, calling panel button handlers and stepping frames
 * through Host, then checking panel texts, active flags, ring slot patterns, saved prefs and the
 * lines written to Output. The helpers all read the game field that Load sets, so Load or
 * StartRound must run before Rings, Fill, Click or Slots. Each fact starts from prefs cleared by
 * the SceneTest constructor. Any level, sound or vibrate value saved before a Load is therefore
 * what that Load reads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
	/// <summary>
	/// Set by each Load and read by every helper, so helpers used before the first Load hit a null
	/// field.
	/// </summary>
	GameManagerSGPP game;

	GameManagerSGPP Load()
	{
		game = Scenes.LoadGame();
		// Running until idle lets scene start-up finish before any assertion reads panel state.
		Host.RunUntilIdle();
		return game;
	}

	void StartRound()
	{
		Load().startPanel.OnStartButtonClick();
		Host.RunUntilIdle();
	}

	List<PreYuanPanSGPP> Rings => game.gamePanel.yuanPanList;

	/// <summary>
	/// Turns slot objects on directly, with no scoring or clearing, to build a ring layout by hand;
	/// slots that are already active stay active.
	/// </summary>
	void Fill(int ring, params int[] slots)
	{
		foreach (int slot in slots)
		{
			Rings[ring].kuaiList[slot].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Waiting until idle lets the piece finish moving and any clear finish before the test
	/// asserts; the ignored-click case calls OnYuanPanClick itself so that it does not wait.
	/// </summary>
	void Click(int ring)
	{
		Rings[ring].OnYuanPanClick();
		Host.RunUntilIdle();
	}

	/// <summary>
	/// One character per slot in kuaiList order, '#' for active and '.' for inactive, so "#......."
	/// means that only slot 0 is filled.
	/// </summary>
	string Slots(int ring) => string.Concat(Rings[ring].kuaiList.Select(k => k.gameObject.activeSelf ? '#' : '.'));

	[Fact]
	public void SceneStartShowsStoredChoicesAndShiftsRingsOnNarrowScreens()
	{
		Load();
		Assert.Equal("等级: 1", game.startPanel.levelNumText.text);
		Assert.False(game.settingPanel.audioShutPic.activeSelf);
		Assert.True(game.settingPanel.vibratePic.activeSelf);
		// Ring positions at the default resolution are the baseline for the shift checked below.
		Vector3[] wide = Rings.Select(r => r.transform.localPosition).ToArray();

		MainGameManager.SaveSound(false);
		MainGameManager.SaveVibrate(false);
		// Saving level 3 and then setting the field back to 1 shows that Load reads the stored
		// level, not the in-memory field.
		CommonDefineSGPP.currentLevel = 3;
		CommonDefineSGPP.SaveCurrentLevel();
		CommonDefineSGPP.currentLevel = 1;
		// The tall resolution is set only for this Load and restored straight after, so the shift
		// asserted below comes from start-up alone.
		Screen.SetResolution(1080, 2340, true);
		Load();
		Screen.SetResolution(1080, 1920, true);
		Assert.True(game.settingPanel.audioShutPic.activeSelf);
		Assert.False(game.settingPanel.vibratePic.activeSelf);
		Assert.Equal("等级: 3", game.startPanel.levelNumText.text);
		// The goal scales with the level: level 3 gives 30, level 2 shows "0 / 20" and level 5
		// shows "/ 50".
		Assert.Equal(30, game.currentLevelScore);
		// Expected x offset for each ring index: rings 0 and 5 move by +80, rings 2 and 3 move by
		// -80, and rings 1 and 4 stay put.
		float[] shift = { 80, 0, -80, -80, 0, 80 };
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(wide[i] + new Vector3(shift[i], 0, 0), Rings[i].transform.localPosition);
		}
	}

	[Fact]
	public void StartDealsSliceZeroAndShowsTheLevelGoal()
	{
		CommonDefineSGPP.currentLevel = 2;
		CommonDefineSGPP.SaveCurrentLevel();
		StartRound();
		Assert.False(game.startPanel.gameObject.activeSelf);
		Assert.Equal("等级: 2", game.gamePanel.currentLevelText.text);
		Assert.Equal("0 / 20", game.gamePanel.currentScoreText.text);
		Assert.All(Enumerable.Range(0, 6), r => Assert.Equal("........", Slots(r)));
		// A fresh round always deals piece index 0 as the current piece.
		Assert.Equal(new[] { 0 }, game.gamePanel.currentKuaiIndexList);
		Assert.True(game.gamePanel.caoZuoKuaiList[0].gameObject.activeSelf);
		List<int> next = game.gamePanel.nextKuaiIndexList;
		Assert.InRange(next.Count, 1, 4);
		// The next indices are consecutive and wrap at 8, so a run such as 6, 7, 0 passes.
		for (int i = 1; i < next.Count; i++)
		{
			Assert.Equal((next[i - 1] + 1) % 8, next[i]);
		}
		// Once sorted, the next indices must match exactly the nextKuaiList previews that are
		// active.
		Assert.Equal(next.OrderBy(i => i), Enumerable.Range(0, 8).Where(i => game.gamePanel.nextKuaiList[i].activeSelf));
	}

	[Fact]
	public void RingClickPlacesAFreePieceBouncesABlockedOneAndIgnoresClicksWhileMoving()
	{
		StartRound();
		List<int> next = game.gamePanel.nextKuaiIndexList.ToList();
		Click(0);
		Assert.Equal("#.......", Slots(0));
		// At level 1 the goal is 10 and a single slice scores 1, which gives "1 / 10".
		Assert.Equal("+1", Rings[0].scoreText.text);
		Assert.Equal("1 / 10", game.gamePanel.currentScoreText.text);
		// After a placement, the previous next indices become the current piece.
		Assert.Equal(next, game.gamePanel.currentKuaiIndexList);
		Assert.Contains("[sound] slice placed", Output);

		// Forcing piece 0 onto ring 0, whose slot 0 is already filled, blocks it: the score stays
		// the same and the piece returns to zero position and rotation.
		game.gamePanel.currentKuaiIndexList = new List<int> { 0 };
		Click(0);
		Assert.Equal("#.......", Slots(0));
		Assert.Equal("1 / 10", game.gamePanel.currentScoreText.text);
		Assert.Contains("[sound] piece blocked", Output);
		Assert.Equal(Vector3.zero, game.gamePanel.caoZuoKuaiList[0].localPosition);
		Assert.Equal(Vector3.zero, game.gamePanel.caoZuoKuaiList[0].rotation.eulerAngles);

		game.gamePanel.currentKuaiIndexList = new List<int> { 1 };
		// No idle wait here, so the piece is still moving when ring 2 is clicked; ring 2 stays
		// empty and keeps unit scale.
		Rings[1].OnYuanPanClick();
		Click(2);
		Assert.Equal(".#......", Slots(1));
		Assert.Equal("........", Slots(2));
		Assert.Equal(Vector3.one, Rings[2].transform.localScale);
	}

	[Fact]
	public void FullRingClearsWithItsNeighboursAndScoresThem()
	{
		CommonDefineSGPP.currentLevel = 5;
		CommonDefineSGPP.SaveCurrentLevel();
		StartRound();
		// Slots 1 to 7 on ring 0 let dealt piece 0 complete it; rings 5 and 1 are cleared with it
		// as its neighbours, while ring 3 keeps its slot.
		Fill(0, 1, 2, 3, 4, 5, 6, 7);
		Fill(5, 0, 1, 2);
		Fill(1, 4, 5);
		Fill(3, 4);
		Rings[0].OnYuanPanClick();
		// Frames step only until slot 0 lands, so the tile shown during the clear can be checked
		// before it hides.
		while (Slots(0) == ".#######")
		{
			Host.Frame();
		}
		Transform tile = game.gamePanel.transform.Find("New Game Object").Find("2,2");
		Assert.True(tile.gameObject.activeSelf);
		Host.RunUntilIdle();
		Assert.False(tile.gameObject.activeSelf);
		Assert.Equal("........", Slots(0));
		Assert.Equal("........", Slots(5));
		Assert.Equal("........", Slots(1));
		Assert.Equal("....#...", Slots(3));
		// The scores 9, 3 and 2 add up to 14 against the level 5 goal of 50.
		Assert.Equal("+9", Rings[0].scoreText.text);
		Assert.Equal("+3", Rings[5].scoreText.text);
		Assert.Equal("+2", Rings[1].scoreText.text);
		Assert.Equal("14 / 50", game.gamePanel.currentScoreText.text);
		Assert.Contains("[sound] ring full", Output);
	}

	[Fact]
	public void ReachingTheGoalPassesTheLevelAndShowsButtonsAndAnAdLater()
	{
		StartRound();
		// With a goal of 10, a score of 9 means the next +1 placement reaches the goal.
		game.totalScore = 9;
		Rings[0].OnYuanPanClick();
		while (!game.gameOverPanel.gameObject.activeSelf)
		{
			Host.Frame();
		}
		Assert.True(game.gameOverPanel.endText.gameObject.activeSelf);
		Assert.Equal("升级!！!", game.gameOverPanel.endText.text);
		Assert.Equal(Color.green, game.gameOverPanel.endText.color);
		Assert.Equal("10", game.gameOverPanel.endScoreText.text);
		// Passing a level saves the next level, here 2.
		Assert.Equal(2, CommonDefineSGPP.GetCurrentLevel());
		Assert.Contains("[vibrate]", Output);
		// The buttons and the ad appear only after the remaining frames run; until then only the
		// end text is shown.
		Assert.False(game.gameOverPanel.gameOverObject.activeSelf);
		Assert.DoesNotContain("[ad] shown", Output);
		Host.RunUntilIdle();
		Assert.True(game.gameOverPanel.gameOverObject.activeSelf);
		Assert.False(game.gameOverPanel.endText.gameObject.activeSelf);
		Assert.Contains("[ad] shown", Output);
	}

	[Fact]
	public void APieceThatFitsNoRingEndsTheRoundWithoutVibratingWhenVibrateIsOff()
	{
		MainGameManager.SaveVibrate(false);
		StartRound();
		// Slot 0 is filled on every ring and piece 0 is queued next, so after piece 1 is placed no
		// ring can take the next piece.
		for (int i = 0; i < 6; i++)
		{
			Fill(i, 0);
		}
		game.gamePanel.currentKuaiIndexList = new List<int> { 1 };
		game.gamePanel.nextKuaiIndexList = new List<int> { 0 };
		Click(3);
		Assert.Equal("##......", Slots(3));
		Assert.Equal("没有可用移动位置！", game.gameOverPanel.endText.text);
		Assert.Equal(Color.red, game.gameOverPanel.endText.color);
		// The final score is 1 from the single placement, and the stored level stays 1.
		Assert.Equal("1", game.gameOverPanel.endScoreText.text);
		Assert.True(game.gameOverPanel.gameOverObject.activeSelf);
		Assert.Contains("[sound] no move left", Output);
		Assert.DoesNotContain("[vibrate]", Output);
		Assert.Equal(1, CommonDefineSGPP.GetCurrentLevel());
	}

	[Fact]
	public void ContinueStartsTheStoredLevelAndHomeShowsIt()
	{
		StartRound();
		// Same setup to reach the goal; Continue then starts level 2 on an empty board.
		game.totalScore = 9;
		Click(0);
		game.gameOverPanel.OnContinueButtonClick();
		Host.RunUntilIdle();
		Assert.False(game.gameOverPanel.gameObject.activeSelf);
		Assert.Equal("等级: 2", game.gamePanel.currentLevelText.text);
		Assert.Equal("0 / 20", game.gamePanel.currentScoreText.text);
		Assert.Equal("........", Slots(0));

		// 19 plus 1 reaches level 2's goal of 20, which saves level 3 for the start panel to show
		// after Home.
		game.totalScore = 19;
		Click(0);
		game.gameOverPanel.OnHomeButtonClick();
		Assert.False(game.gamePanel.gameObject.activeSelf);
		Assert.True(game.startPanel.gameObject.activeSelf);
		Assert.Equal("等级: 3", game.startPanel.levelNumText.text);
	}

	[Fact]
	public void SettingsToggleSoundAndVibrateAndLeaveOrRestartTheRound()
	{
		Load().startPanel.OnSettingButtonClick();
		SettingPanelSGPP setting = game.settingPanel;
		Assert.True(setting.gameObject.activeSelf);
		// Opened from the start panel, the return and restart buttons are hidden; opened through
		// pause, they are shown.
		Assert.False(setting.resturnButton.activeSelf);
		Assert.False(setting.restartButton.activeSelf);
		setting.OnHomeButtonClick();
		Assert.False(setting.gameObject.activeSelf);
		Assert.True(game.startPanel.gameObject.activeSelf);

		game.startPanel.OnStartButtonClick();
		Host.RunUntilIdle();
		game.gamePanel.OnPauseButtonClick();
		Assert.True(setting.resturnButton.activeSelf);
		Assert.True(setting.restartButton.activeSelf);

		setting.OnAudioButtonClick();
		Assert.True(setting.audioShutPic.activeSelf);
		Assert.False(MainGameManager.GetSound());
		// This snapshot proves that Return writes nothing to Output.
		string before = Output;
		setting.OnReturnButtonClick();
		Assert.False(setting.gameObject.activeSelf);
		Assert.Equal(before, Output);

		game.gamePanel.OnPauseButtonClick();
		setting.OnVibrateButtonClick();
		Assert.False(setting.vibratePic.activeSelf);
		Assert.False(MainGameManager.IsOpenVibrate());
		// Turning vibrate off writes no vibrate line; turning it back on writes one.
		Assert.DoesNotContain("[vibrate]", Output);
		setting.OnVibrateButtonClick();
		Assert.True(MainGameManager.IsOpenVibrate());
		Assert.Contains("[vibrate]", Output);

		// Placing a piece on ring 2 before the restart shows that the restart clears both the
		// board and the score.
		Click(2);
		game.gamePanel.OnPauseButtonClick();
		setting.OnRestartButtonClick();
		Host.RunUntilIdle();
		Assert.False(setting.gameObject.activeSelf);
		Assert.True(game.gamePanel.gameObject.activeSelf);
		Assert.Equal("0 / 10", game.gamePanel.currentScoreText.text);
		Assert.Equal("........", Slots(2));
	}

	[Fact]
	public void HubAsksForSceneZero()
	{
		Load().startPanel.OnFanHuiZhuYeClick();
		Assert.Contains("[load scene] 0", Output);
	}

	[Fact]
	public void PromptRisesAndHidesAndANewMessageRestartsIt()
	{
		Load().ShowPromptMessage("error", true);
		Assert.Equal(Color.red, game.promptText.color);
		// Sixty frames move the prompt partway; a new message restarts it below y 10, and once
		// idle it is hidden and back at y 200.
		for (int i = 0; i < 60; i++)
		{
			Host.Frame();
		}
		game.ShowPromptMessage("fine", false);
		Assert.Equal(Color.green, game.promptText.color);
		Assert.True(game.promptText.transform.localPosition.y < 10);
		Host.RunUntilIdle();
		Assert.False(game.promptText.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 200, 0), game.promptText.transform.localPosition);
	}
}
