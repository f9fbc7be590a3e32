/*
 * Checks the volume keys with their dial and looping sound, the l-key performance monitor,
 * wide-screen scaling and letterboxing, and screen capture. Each test reads the screen print,
 * PlayerPrefs, or files written under Play.home.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void VolumeKeysShowDialPlayLoopAndSaveTheVolume()
	{
		Play.Start();
		Play.ToMenu();
		// The default volume is 0.3.
		Assert.Equal(0.3f, AudioListener.volume, 3);
		var aScreen = Play.Keys("2.0 .");
		Assert.Equal(0.5f, AudioListener.volume, 2);
		Assert.Contains("725,525 [itsVolumeBasePicture]", aScreen);
		Assert.Contains("[itsVolumePointerPicture]", aScreen);
		var aLoop = Game.player.GetComponent<AudioSource>();
		Assert.True(aLoop.isPlaying);
		Assert.Equal(1f, aLoop.volume, 3);
		Play.Keys("0.4");
		Assert.Contains("[itsVolumeBasePicture]", Game.Screen());
		// The volume is not saved while the dial still shows, so the -1 fallback comes back.
		Assert.Equal(-1, PlayerPrefs.GetInt("UserPrefs_AudioVolume", -1));
		aScreen = Play.Keys("0.2");
		Assert.DoesNotContain("[itsVolumeBasePicture]", aScreen);
		// Saved as a percentage once the dial goes, while the loop fades below full volume.
		Assert.Equal(50, PlayerPrefs.GetInt("UserPrefs_AudioVolume", -1));
		Assert.True(aLoop.volume < 1);
		Play.Keys("0.6");
		Assert.False(aLoop.isPlaying);
		Play.Keys("1.0 ,", "0.6");
		Assert.Equal(0.4f, AudioListener.volume, 2);

		Play.Restart();
		Play.ToMenu();
		// After a rebuild the saved 40 gives 0.4.
		Assert.Equal(0.4f, AudioListener.volume, 2);
	}

	[Fact]
	public void LKeyTogglesMonitorThatKeepsPeakBulletsAndGoesOnQuit()
	{
		Play.Start();
		Play.ToMenu();
		// The monitor draws on the frame after the key.
		Assert.Contains("762,13 [itsOrbPicture", Play.Keys("l", ""));
		Assert.DoesNotContain("[itsOrbPicture", Play.Keys("l", ""));
		Play.Keys("l");
		Play.ToPlay();
		Play.Keys("ctrl", "0.1");
		Assert.Contains("762,13 [itsOrbPicture", Game.Screen());
		var aPeak = typeof(PerformanceMonitor).GetField("itsParticleCount", BindingFlags.NonPublic | BindingFlags.Instance);
		// Reads the private peak, which is 16 after one cluster shot.
		Assert.Equal(16, aPeak.GetValue(Play.Get<PerformanceMonitor>("PerfMonitor(Clone)")));
		// Aborts the game, waits for the menu, then quits from it.
		Play.Keys("esc", "3.0", "esc", "0.5");
		Assert.True(Engine.isQuitRequested);
		Assert.Null(GameObject.Find("PerfMonitor(Clone)"));
	}

	[Fact]
	public void WideScreenScalesAndCentresGuiAndLetterboxesCameras()
	{
		Play.Start(1920, 1080);
		var aScreen = Play.ToMenu();
		// Scale is 1080/600 = 1.8 with a (1920 − 1440)/2 = 240 margin, so 100,0 becomes 420,0 and
		// 200,185 becomes 600,333.
		Assert.Contains("420,0 [itsTitlePicture]", aScreen);
		Assert.Contains("600,333 1 Ravine", aScreen);
		// The camera view matches that margin: 240/1920 = 0.125 and 1440/1920 = 0.75.
		Assert.Equal(new Rect(0.125f, 0, 0.75f, 1), Camera.main.rect);
		Assert.True(Play.Get<Camera>("ScreenManager").enabled);
	}

	[Fact]
	public void CaptureWritesAShotForEachOfTheNextFrames()
	{
		Play.Start();
		var aDesktop = Path.Combine(Play.home, "Desktop");
		// Play.home is shared by every test in the process, so old shots are cleared first.
		foreach (var aFile in Directory.GetFiles(aDesktop)) File.Delete(aFile);
		Play.Keys("0.5", "capture 3");
		var aFrame = Time.frameCount;
		Play.Keys("0.1");
		Assert.Equal(3, Directory.GetFiles(aDesktop).Length);
		for (var i = 1; i <= 3; i++) {
			var aBytes = File.ReadAllBytes(Path.Combine(aDesktop, "ScreenShot" + (aFrame + i) + ".png"));
			Assert.Equal(0x89, aBytes[0]);
			// PNG keeps width and height as big-endian at bytes 16–19 and 20–23, and only the low
			// two bytes are read.
			Assert.Equal(800, (aBytes[18] << 8) | aBytes[19]);
			Assert.Equal(600, (aBytes[22] << 8) | aBytes[23]);
		}
	}
}
