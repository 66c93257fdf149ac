/*
 * Loads the entry scene in each test's constructor and destroys it in Dispose. Frames, button
 * clicks, pause and quit are driven through Host, and the "[load scene]" and "[umeng]" lines in
 * Output are checked.
 */
using System;
using UnityEngine;
using Xunit;

public class UmengTests : SceneTest, IDisposable
{
	readonly GameObject entry;

	public UmengTests()
	{
		entry = Scenes.LoadEntry();
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy(entry);
	}

	[Fact]
	public void EntryButtonsAskForTheirScenes()
	{
		// The first frame runs start-up, and no scene load may appear before any click.
		Host.Frame();
		Assert.DoesNotContain("[load scene]", Output);
		foreach (var (button, scene) in new[] { ("AnalyticsEntry", "AnalyticsEntry"), ("Push", "PushDemo"), ("Social", "SocialDemo") })
		{
			Host.Click(button);
			Host.Frame();
			// Each click followed by one frame must leave that button's scene load as the last
			// line written.
			Assert.EndsWith("[load scene] " + scene + Environment.NewLine, Output);
		}
	}

	[Fact]
	public void GameExampleStartsAnalyticsWithItsKeyAndLoggingInADebugBuild()
	{
		Host.Frame();
		Assert.Contains("[umeng] StartWithAppKeyAndChannelId YOUR_UMENG_APP_KEY umeng", Output);
		Assert.Contains("[umeng] SetLogEnabled True", Output);
	}

	[Fact]
	public void PauseResumeAndQuitAreReported()
	{
		// Each pause, resume or quit event must be the last line written.
		Host.Pause(true);
		Assert.EndsWith("[umeng] onPause" + Environment.NewLine, Output);
		Host.Pause(false);
		Assert.EndsWith("[umeng] onResume" + Environment.NewLine, Output);
		Host.Quit();
		Assert.EndsWith("[umeng] onKillProcess" + Environment.NewLine, Output);
	}
}
