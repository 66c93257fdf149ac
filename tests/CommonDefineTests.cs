/*
 * Checks the CommonDefineSGPP helpers: saved records, random draws, the digit cipher and MD5,
 * number formatting and canvas positions. PlayerPrefs and Host are static, so parallel runs are
 * turned off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CommonDefineTests
{
	public CommonDefineTests()
	{
		// Clears the in-memory prefs so each test starts with no saved key; the file on disk is
		// only rewritten by a later Save.
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void RecordsKeepBestScoreCountGamesAndPassLevels()
	{
		Assert.Equal(0, CommonDefineSGPP.GetBestSocre());
		// The best score keeps the larger value: 30, then 20, leaves 30.
		CommonDefineSGPP.SaveBestScore(30);
		CommonDefineSGPP.SaveBestScore(20);
		Assert.Equal(30, CommonDefineSGPP.GetBestSocre());

		CommonDefineSGPP.SaveGameCount();
		CommonDefineSGPP.SaveGameCount();
		Assert.Equal(2, CommonDefineSGPP.GetGameCount());

		// With no saved level the first level is 1.
		Assert.Equal(1, CommonDefineSGPP.GetCurrentLevel());
		CommonDefineSGPP.currentLevel = 4;
		CommonDefineSGPP.SaveCurrentLevel();
		CommonDefineSGPP.isLevelPass = false;
		// Level 4 is saved, so passing stores 5 while the currentLevel field stays 4.
		CommonDefineSGPP.PassLevel();
		Assert.Equal(5, CommonDefineSGPP.GetCurrentLevel());
		Assert.Equal(4, CommonDefineSGPP.currentLevel);
		Assert.True(CommonDefineSGPP.isLevelPass);
	}

	[Fact]
	public void RandomDrawsStayInTheirBounds()
	{
		int[] draws = Enumerable.Range(0, 2000).Select(_ => CommonDefineSGPP.RandomInt(0, 3)).ToArray();
		// All of 0 to 3 appear, so the upper bound is included.
		Assert.Equal(new[] { 0, 1, 2, 3 }, draws.Distinct().OrderBy(d => d));

		Assert.False(CommonDefineSGPP.RandomHit(0f));
		Assert.True(CommonDefineSGPP.RandomHit(1f));

		// Rates {0, 1} can only land on index 1.
		Assert.Equal(1, CommonDefineSGPP.RandomHit(new double[] { 0, 1 }));
		// Past the rates' sum the draw falls back to 0.
		Assert.Equal(0, CommonDefineSGPP.RandomHit(new double[] { 0, 0 }));

		int[] weighted = Enumerable.Range(0, 2000).Select(_ => CommonDefineSGPP.RandomWeightHit(1, 3)).ToArray();
		Assert.All(weighted, w => Assert.InRange(w, 1, 3));
		// The lowest value is drawn more often than the highest.
		Assert.True(weighted.Count(w => w == 1) > weighted.Count(w => w == 3));
	}

	[Fact]
	public void EnCryptRoundTripsAndMD5IsUpperHex()
	{
		string secret = CommonDefineSGPP.EnCrypt("level 12", "key");
		// Each character becomes three digits: 8 characters give 24.
		Assert.Equal(3 * "level 12".Length, secret.Length);
		Assert.Matches("^[0-9]+$", secret);
		Assert.Equal("level 12", CommonDefineSGPP.DeCrypt(secret, "key"));
		// Dropping one digit misaligns the groups, and decoding gives an empty string.
		Assert.Equal(string.Empty, CommonDefineSGPP.DeCrypt(secret.Substring(1), "key"));

		// The well-known digest of "abc", in upper-case hex.
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CommonDefineSGPP.MD5Code("abc"));
	}

	[Fact]
	public void NumberToStringCountsTenThousands()
	{
		Assert.Equal("9999", CommonDefineSGPP.NumberToString(9999));
		Assert.Equal("5万", CommonDefineSGPP.NumberToString(50000));
		// 123456 is 12 ten-thousands and 3456; 50000 has no remainder, so nothing follows "5万".
		Assert.Equal("12万3456", CommonDefineSGPP.NumberToString(123456));
	}

	[Fact]
	public void GetCanvasPositionIsThePointLessTheCanvasPosition()
	{
		GameObject canvasObject = new GameObject("Canvas");
		Canvas canvas = canvasObject.AddComponent<Canvas>();
		canvasObject.transform.position = new Vector3(540, 960, 0);
		// Canvas at (540, 960): (500, 1000) less it is (-40, 40).
		Assert.Equal(new Vector3(-40, 40, 0), CommonDefineSGPP.GetCanvasPosition(canvas, new Vector3(500, 1000, 0)));
		// Removes the object from the host so later tests do not broadcast to it.
		UnityEngine.Object.Destroy(canvasObject);
	}
}
