/*
 * Loads the game scene, runs it to idle and checks the banner: it shows a game from the list file
 * with a 64-pixel-wide icon, a click opens that game's fourth field and reports event 999 before
 * hiding, and closing a fresh banner hides it too.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BannerTests : SceneTest
{
	[Fact]
	public void BannerShowsAListedGameOpensItsAndroidLinkAndHides()
	{
		Scenes.LoadGame();
		Host.RunUntilIdle();
		TuiJianGame banner = Scenes.banner;
		string[][] games = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/TuiJian/mzdx.txt")).Split("\r\n").Select(l => l.Split(',')).ToArray();
		// Single fails unless exactly one listed name yields the shown text.
		string[] game = games.Single(g => g[0] + "已上线\r\n<点击下载>" == banner.gameName.text);
		Assert.True(banner.gameIcon.gameObject.activeSelf);
		Assert.Equal(64, banner.gameIcon.sprite.texture.width);

		banner.OnTuiJianClick();
		Assert.Contains("[open url] " + game[3], Output);
		Assert.Contains("[umeng] Event 999", Output);
		Assert.False(banner.gameObject.activeSelf);

		Scenes.LoadGame();
		Host.RunUntilIdle();
		Assert.True(Scenes.banner.gameName.transform.parent.gameObject.activeSelf);
		Scenes.banner.OnCloseTuiJianClick();
		Assert.False(Scenes.banner.gameObject.activeSelf);
	}
}
