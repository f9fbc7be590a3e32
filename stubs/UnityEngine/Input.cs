// Stand-in for the Unity engine: Input, read from the keys the host says are held, and
// PlayerPrefs, kept in a plain text file. Leaves out the mouse, joysticks, axis smoothing and
// the registry.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Buttons and axes are named to keys by InputManager.txt beside the program: a line
	/// "name key" is a button, "name negative-key positive-key" an axis.</summary>
	public static class Input
	{
		static Dictionary<string, string[]> itsMap;
		static readonly HashSet<string> itsHeld = new HashSet<string>();
		static readonly HashSet<string> itsLastHeld = new HashSet<string>();

		/// <summary>Host side: the keys pressed now and held until the next call.</summary>
		public static void SetKeys(IEnumerable<string> theKeys)
		{
			itsLastHeld.Clear();
			itsHeld.Clear();
			itsHeld.UnionWith(theKeys);
		}

		internal static void EndFrame()
		{
			itsLastHeld.Clear();
			itsLastHeld.UnionWith(itsHeld);
		}

		internal static void Reset()
		{
			itsHeld.Clear();
			itsLastHeld.Clear();
		}

		/// <summary>True only on the frame one of the button's keys goes down.</summary>
		public static bool GetButtonDown(string theButton) { return GetKeyDown(Keys(theButton)[0]); }

		public static bool GetButton(string theButton) { return itsHeld.Contains(Keys(theButton)[0]); }

		public static bool GetKeyDown(string theKey) { return itsHeld.Contains(theKey) && !itsLastHeld.Contains(theKey); }

		/// <summary>-1, 0 or 1 from the axis's two keys.</summary>
		public static float GetAxis(string theAxis)
		{
			var aKeys = Keys(theAxis);
			return (itsHeld.Contains(aKeys[1]) ? 1 : 0) - (itsHeld.Contains(aKeys[0]) ? 1 : 0);
		}

		static string[] Keys(string theName)
		{
			if (itsMap == null) {
				itsMap = new Dictionary<string, string[]>();
				foreach (var aLine in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "InputManager.txt"))) {
					var aWords = aLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (aWords.Length > 1) itsMap[aWords[0]] = aWords[1..];
				}
			}
			if (!itsMap.TryGetValue(theName, out var aKeys)) throw new ArgumentException("Input " + theName + " is not set up");
			return aKeys;
		}
	}

	/// <summary>One "key=value" line each, written on each Set and read back on the next start.</summary>
	public static class PlayerPrefs
	{
		static string itsPath = "PlayerPrefs.txt";
		static Dictionary<string, string> itsValues;

		/// <summary>Host side: where the values are kept.</summary>
		public static string path {
			get { return itsPath; }
			set { itsPath = value; itsValues = null; }
		}

		public static string GetString(string theKey, string theDefault)
		{
			return Values().TryGetValue(theKey, out var aValue) ? aValue : theDefault;
		}

		public static int GetInt(string theKey, int theDefault)
		{
			return Values().TryGetValue(theKey, out var aValue) && int.TryParse(aValue, out var aNumber) ? aNumber : theDefault;
		}

		public static void SetString(string theKey, string theValue)
		{
			Values()[theKey] = theValue;
			var aLines = new List<string>();
			foreach (var aPair in itsValues) aLines.Add(aPair.Key + "=" + aPair.Value);
			File.WriteAllLines(itsPath, aLines);
		}

		public static void SetInt(string theKey, int theValue) { SetString(theKey, theValue.ToString()); }

		static Dictionary<string, string> Values()
		{
			if (itsValues == null) {
				itsValues = new Dictionary<string, string>();
				if (File.Exists(itsPath)) {
					foreach (var aLine in File.ReadAllLines(itsPath)) {
						var aAt = aLine.IndexOf('=');
						if (0 < aAt) itsValues[aLine.Substring(0, aAt)] = aLine.Substring(aAt + 1);
					}
				}
			}
			return itsValues;
		}
	}
}
