/*
 * Checks the welcome screen, the menu layout, stage choice with its records, help pages, quitting
 * and the ignoring of alt-held keys. Each screen line reads "x,y text", so every assert pins both
 * position and text. The ◆ mark's y follows the chosen stage row: 185 for stage 1, 220 for stage
 * 2.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsWelcomeThenMenuWithStagesAndMark()
	{
		Play.Start();
		Assert.Contains("Welcome to", Play.Keys(""));
		// The welcome text is gone after 0.8 s.
		Assert.DoesNotContain("Welcome to", Play.Keys("0.8"));
		var aScreen = Play.ToMenu();
		Assert.Contains("100,0 [itsTitlePicture]", aScreen);
		Assert.Contains("500,150 ver. 1.00", aScreen);
		Assert.Contains("170,185 ◆", aScreen);
		Assert.Contains("200,185 1 Ravine", aScreen);
		Assert.Contains("200,220 2 Keep", aScreen);
		Assert.Contains("160,530 数字キーでゲーム番号を選び、空白キーでゲーム開始。", aScreen);
	}

	[Fact]
	public void StageKeyMovesMarkAndLoadsThatStagesRecords()
	{
		Play.Start();
		// Only 40 and 75 are asserted, at rows 230 and 260, and the records show only once a stage
		// key is pressed.
		PlayerPrefs.SetString("UserPrefs_Record2", "01Keep 40 75 99999999 99999999 99999999 99999999 99999999");
		Play.ToMenu();
		Assert.DoesNotContain("Records", Play.Keys(""));
		var aScreen = Play.Keys("2");
		Assert.Contains("170,220 ◆", aScreen);
		Assert.Contains("410,200 Records", aScreen);
		Assert.Contains("460,260 -75", aScreen);
		// No stage 7 exists, so the mark stays on stage 2 and its records stay shown.
		aScreen = Play.Keys("7");
		Assert.Contains("170,220 ◆", aScreen);
		Assert.Contains("460,230 -40", aScreen);
	}

	[Fact]
	public void HelpShowsPagesPosterAndReturns()
	{
		Play.Start();
		Play.ToMenu();
		var aScreen = Play.Keys("h", "0.5");
		Assert.Contains("20,20 操作方法", aScreen);
		Assert.Contains("190,480 page:", aScreen);
		Assert.Contains("245,482 1", aScreen);
		Assert.Contains("270,483 2", aScreen);
		Assert.Contains("160,550 [ esc ]キーでメニューに戻る。", aScreen);
		Assert.DoesNotContain("◆", aScreen);
		Assert.Contains("20,20 ゲームの流れ", Play.Keys("2"));
		Assert.Contains("144,128 [itsPosterPicture]", Play.Keys("0"));
		Assert.Contains("144,128 [itsPosterPicture]", Play.Keys("3"));
		aScreen = Play.Keys("esc", "0.5");
		Assert.DoesNotContain("page:", aScreen);
		Assert.Contains("170,185 ◆", aScreen);
	}

	[Fact]
	public void EscInMenuQuitsTheProgram()
	{
		Play.Start();
		var aOutput = new StringWriter();
		// Lines feed in as input until the reader ends; esc in the menu requests quit without
		// printing that text.
		Game.Run(new StringReader("1.2\nesc\n1.0\n1.0\n"), aOutput);
		Assert.True(Engine.isQuitRequested);
		Assert.DoesNotContain("終了しました", aOutput.ToString());
	}

	[Fact]
	public void VoidKeyOnTheSameFrameIsIgnored()
	{
		Play.Start();
		Play.ToMenu();
		// Every alt-held key is ignored, so the mark stays on stage 1, help is not opened and the
		// title stays.
		var aScreen = Play.Keys("alt 2", "alt h", "alt space", "0.5");
		Assert.Contains("170,185 ◆", aScreen);
		Assert.DoesNotContain("page:", aScreen);
		Assert.Contains("[itsTitlePicture]", aScreen);
	}
}
