// Runs the game as the start program joins it: its scene, its input lines, its screen print.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>A home of the tests' own, with the Desktop folder that screen shots go to.</summary>
	public static readonly string home = Path.Combine(Path.GetTempPath(), "shooter-tests-" + Environment.ProcessId);

	static Play()
	{
		Directory.CreateDirectory(Path.Combine(home, "Desktop"));
		Environment.SetEnvironmentVariable("HOME", home);
	}

	/// <summary>Builds the scene at that screen size with records kept in a new file.</summary>
	public static void Start(int theWidth = 800, int theHeight = 600)
	{
		PlayerPrefs.path = Path.Combine(home, Guid.NewGuid() + ".txt");
		Restart(theWidth, theHeight);
	}

	/// <summary>Builds the scene again, as a new start of the program with the same records.</summary>
	public static void Restart(int theWidth = 800, int theHeight = 600)
	{
		PlayerPrefs.path = PlayerPrefs.path;
		Game.screenWidth = theWidth;
		Game.screenHeight = theHeight;
		Game.Build();
	}

	/// <summary>Plays the input lines and returns the screen of the last one.</summary>
	public static string Keys(params string[] theLines)
	{
		foreach (var aLine in theLines) Game.Play(aLine);
		return Game.Screen();
	}

	/// <summary>Puts a stage of the test's own in place of stage 1, before the first frame.</summary>
	public static void Stage(params string[] theRows)
	{
		Game.player.GetComponent<MenuManager>().itsScenary[1] = new TextAsset("01Test\n" + string.Join("\n", theRows) + "\n");
	}

	/// <summary>Stage 1 started from the menu, the craft deployed and under control.</summary>
	public static string ToPlay() { return Keys("1.2", "space", "2.0"); }

	public static GameObject ship { get { return GameObject.Find("Ship(Clone)"); } }

	public static string Damage() { return System.Text.RegularExpressions.Regex.Match(Game.Screen(), "damage > (\\d+)").Groups[1].Value; }

	/// <summary>From the start to the menu, with the stage list showing.</summary>
	public static string ToMenu() { return Keys("1.2"); }

	public static T Get<T>(string theObject) where T : Component { return GameObject.Find(theObject).GetComponent<T>(); }
}
