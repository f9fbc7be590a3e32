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

	/// <summary>A stage open on all sides but the field's border, with only the given row at
	/// y 16 (x 0 is its first character).</summary>
	public static void Line(string theRow)
	{
		var aRows = new string[17];
		for (var i = 0; i < 17; i++) aRows[i] = "........................................";
		aRows[15] = theRow;
		Stage(aRows);
	}

	/// <summary>Stage 1 started from the menu, the craft deployed and under control.</summary>
	public static string ToPlay() { return Keys("1.2", "space", "2.0"); }

	/// <summary>Gives the craft's prefab that much life, before it is deployed.</summary>
	public static void ShipLife(int theLife) { Game.player.GetComponent<GamePlayerController>().itsIronCicada.GetComponent<IronCicadaMotor>().itsMaxLife = theLife; }

	public static GameObject ship { get { return GameObject.Find("Ship(Clone)"); } }

	public static string Damage() { return System.Text.RegularExpressions.Regex.Match(Game.Screen(), "damage > (\\d+)").Groups[1].Value; }

	/// <summary>From the start to the menu, with the stage list showing.</summary>
	public static string ToMenu() { return Keys("1.2"); }

	/// <summary>Flies the craft to 5 left of the object (its shots reach 8), then fires until
	/// the object is gone.</summary>
	public static void ShootDown(string theName)
	{
		for (var i = 0; i < 150 && GameObject.Find(theName); i++) {
			var aGap = GameObject.Find(theName).transform.position - new Vector3(5, 0, 0) - Play.ship.transform.position;
			var aKeys = ((aGap.x < -0.3f) ? " left" : (0.3f < aGap.x) ? " right" : "") + ((aGap.y < -0.2f) ? " down" : (0.2f < aGap.y) ? " up" : "");
			Play.Keys((aKeys.Length == 0) ? "space" : "0.05" + aKeys, "0.05");
		}
		Assert.Null(GameObject.Find(theName));
	}

	public static int Score() { return int.Parse(Damage()); }

	public static T Get<T>(string theObject) where T : Component { return GameObject.Find(theObject).GetComponent<T>(); }
}
