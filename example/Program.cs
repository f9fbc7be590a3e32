// The start program: builds the game's scene, then runs it on key lines read from standard input.
// Unity's own standalone options -screen-width W -screen-height H set the screen size.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] theArguments)
	{
		for (var i = 0; i + 1 < theArguments.Length; i++) {
			if (theArguments[i] == "-screen-width") Game.screenWidth = int.Parse(theArguments[i + 1]);
			if (theArguments[i] == "-screen-height") Game.screenHeight = int.Parse(theArguments[i + 1]);
		}
		PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		Game.Build();
		Game.Run(Console.In, Console.Out);
		return 0;
	}
}
