/*
 * Checks that a cleared stage enters a ranked record, where scores go among the seven stored ones,
 * and that a changed stage header resets the table. The record is highlighted with itsCurrentStyle
 * right after the game and itsRecordStyle after a restart. Lower scores rank higher, and rows are
 * 30 apart from y 230.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RecordTests
{
	/// <summary>
	/// Takes the first GUI draw with that exact text, and throws if there is none.
	/// </summary>
	static string StyleOf(string theText) { return GUI.draws.First(aDraw => aDraw.text == theText).style.name; }

	[Fact]
	public void ClearEntersRecordHighlightedKeepsItAndARenamedMapClearsIt()
	{
		Play.Start();
		Play.Line("..0.......Z.......");
		Play.ToPlay();
		// Shooting both boss parts clears the stage with a score of 0.
		Play.ShootDown("BossShell(Clone)");
		Play.ShootDown("BossKernelPrefab(Clone)");
		Assert.Contains("25,525 Game cleard.", Play.Keys("0.5"));
		var aScreen = Play.Keys("2.0");
		Assert.Contains("170,185 ◆", aScreen);
		Assert.Contains("410,200 Records", aScreen);
		Assert.Contains("460,230 -0\n", aScreen);
		Assert.Equal("itsCurrentStyle", StyleOf("-0"));

		// Restart keeps the same records file, so the new record survives.
		Play.Restart();
		Play.Line("..0.......Z.......");
		Assert.Contains("460,230 -0\n", Play.ToMenu());
		Assert.Equal("itsRecordStyle", StyleOf("-0"));

		Play.Restart();
		// A "02Test" header no longer matches the stored "01Test", so the table is reset.
		Game.player.GetComponent<MenuManager>().itsScenary[1] = new TextAsset("02Test\n..0.......Z.......\n");
		aScreen = Play.ToMenu();
		Assert.DoesNotContain("Records", aScreen);
		Assert.Contains("410,200 マップの変更に伴って", aScreen);
		Assert.Equal("02Test 99999999 99999999 99999999 99999999 99999999 99999999 99999999", PlayerPrefs.GetString("UserPrefs_Record1", ""));
	}

	/// <summary>
	/// 5 takes first place at row 230. 65 goes seventh at 410 and pushes 70 out. 80 is worse than
	/// all seven and shows below at 440.
	/// </summary>
	[Theory]
	[InlineData(5, "5 10 20 30 40 50 60", "460,230 -5")]
	[InlineData(65, "10 20 30 40 50 60 65", "460,410 -65")]
	[InlineData(80, "10 20 30 40 50 60 70", "460,440 -80")]
	public void ClearedScoreTakesItsRankOrShowsBelowTheTable(int theScore, string theRecords, string theHighlight)
	{
		Play.Start();
		PlayerPrefs.SetString("UserPrefs_Record1", "01Ravine 10 20 30 40 50 60 70");
		Play.ToMenu();
		var aScores = Game.player.GetComponent<ScoreManager>();
		aScores.GameEnter();
		aScores.LostScore(theScore);
		// Passing true ends the game as cleared, so the score is ranked.
		aScores.GameExit(true);
		var aScreen = Play.Keys("");
		Assert.Contains(theHighlight + "\n", aScreen);
		Assert.Equal("itsCurrentStyle", StyleOf(theHighlight.Split(' ')[1]));
		Assert.Equal("01Ravine " + theRecords, PlayerPrefs.GetString("UserPrefs_Record1", ""));
		Assert.Equal(theScore == 80, aScreen.Contains("430,440 :"));
	}
}
