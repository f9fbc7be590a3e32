// The engine's part of the game, done here because Unity cannot run: builds the scene and the
// prefabs the scripts expect (art and sound are blank placeholders named after their fields),
// feeds key lines to Input, runs frames and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game
{
	public static int screenWidth = 800;
	public static int screenHeight = 600;

	/// <summary>The root object tagged Player, which carries the managers.</summary>
	public static GameObject player;

	/// <summary>Adds a component whose art, sound and style fields get blank placeholders.</summary>
	static T Add<T>(GameObject theObject) where T : Component
	{
		var aComponent = theObject.AddComponent<T>();
		foreach (var aField in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (aField.FieldType == typeof(GUIStyle)) aField.SetValue(aComponent, new GUIStyle());
			if (aField.FieldType == typeof(Texture2D)) aField.SetValue(aComponent, new Texture2D(aField.Name));
			if (aField.FieldType == typeof(AudioClip)) aField.SetValue(aComponent, new AudioClip { name = aField.Name, length = 1 });
			if (aField.FieldType == typeof(float) && aField.Name.EndsWith("Volume")) aField.SetValue(aComponent, 1f);
			if (aField.FieldType == typeof(Texture2D[])) {
				var aArray = (Texture2D[])aField.GetValue(aComponent);
				for (var i = 0; i < aArray.Length; i++) aArray[i] = new Texture2D(aField.Name + i);
			}
		}
		return aComponent;
	}

	static GameObject Child(GameObject theParent, string theName, Vector3 thePosition)
	{
		var aChild = new GameObject(theName);
		aChild.transform.parent = theParent.transform;
		aChild.transform.localPosition = thePosition;
		return aChild;
	}

	static TextAsset Text(string thePath) { return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, thePath))); }

	/// <summary>Builds the scene and its prefabs on a new clock; the first Step wakes them.</summary>
	public static void Build()
	{
		Engine.Reset();
		UnityEngine.Screen.width = screenWidth;
		UnityEngine.Screen.height = screenHeight;
		var aPrefabs = new List<GameObject>();

		var aExplosion = new GameObject("Explosion");
		Add<ExplosionAction>(aExplosion);
		Add<AudioSource>(aExplosion);
		aPrefabs.Add(aExplosion);

		var aBlock = new GameObject("Block");
		Add<BoxCollider>(aBlock);
		Add<Renderer>(aBlock);
		Add<CollisionActionA>(aBlock).itsType = 0;
		Add<CollisionActionB>(aBlock);
		aPrefabs.Add(aBlock);

		var aOutside = new GameObject("Outside");
		Add<Renderer>(aOutside);
		aPrefabs.Add(aOutside);

		var aDeploySound = new GameObject("DeploySound");
		Add<AudioSource>(aDeploySound);
		Add<EffectCleaner>(aDeploySound);
		aPrefabs.Add(aDeploySound);

		var aShip = new GameObject("Ship");
		var aMotor = Add<IronCicadaMotor>(aShip);
		aMotor.itsSpeed = 6;
		aMotor.itsMaxLife = 50;
		aMotor.itsExplosion = aExplosion;
		Add<IronCicadaGunner>(aShip);
		Add<BoxCollider>(aShip).size = new Vector3(0.8f, 0.5f, 1);
		aShip.collider.enabled = false;
		Add<Rigidbody>(aShip);
		Add<AudioSource>(aShip);
		Add<CollisionActionA>(aShip).itsType = 1;
		Add<CollisionActionB>(aShip);
		Add<SoundEffectCaster>(aShip).itsSoundEffect = aDeploySound;
		aPrefabs.Add(aShip);

		var aMonitor = new GameObject("PerfMonitor");
		Add<PerformanceMonitor>(aMonitor);
		Add<ScreenManagerGui>(aMonitor);
		aPrefabs.Add(aMonitor);

		player = new GameObject("Player");
		player.tag = "Player";
		Add<GamePlayerController>(player).itsIronCicada = aShip;
		var aMenu = Add<MenuManager>(player);
		aMenu.itsScenary = new[] { Text("Scenary/Scenary0.txt"), Text("Scenary/Scenary1.txt"), Text("Scenary/Scenary2.txt") };
		aMenu.itsVersionText = Text("Version.txt");
		aMenu.itsGameMonitor = aMonitor;
		Add<HelpManager>(player).itsHelpText = new[] { Text("Help/Help1.txt"), Text("Help/Help2.txt") };
		Add<ScoreManager>(player);
		Add<SettingManager>(player);
		Add<LoopAudio>(player);
		Add<AudioSource>(player);
		Add<ScreenManagerGui>(player);
		var aCamera = Child(player, "Main Camera", new Vector3(0, 0, -10));
		aCamera.tag = "MainCamera";
		Add<Camera>(aCamera);
		Add<ObjectFollower>(aCamera);
		Add<ScreenManagerCamera>(aCamera);
		Add<ScreenCapture>(aCamera);
		Add<AudioListener>(aCamera);
		var aMask = Child(player, "MaskPlane", new Vector3(0, 0, -9));
		Add<Renderer>(aMask);
		Add<MaskPlaneController>(aMask);

		var aScreen = new GameObject("ScreenManager");
		Add<Camera>(aScreen);
		var aScreenManager = Add<ScreenManager>(aScreen);
		aScreenManager.itsStandardWidth = 800;
		aScreenManager.itsStandardHeight = 600;

		var aField = Add<FieldObjectsGenerator>(new GameObject("FieldObjects"));
		aField.itsFieldObject = new GameObject[52];
		aField.itsBarrierBlock = aBlock;
		var aBullets = Child(new GameObject("FieldMisc"), "BulletEmitter", Vector3.zero);
		Add<BulletManager>(aBullets);
		Add<ParticleEmitter>(aBullets).collides = true;
		Add<CollisionActionP>(aBullets);
		var aExplosions = new GameObject("ExplosionEmitter");
		Add<ExplosionManager>(aExplosions);
		Add<ParticleEmitter>(aExplosions);
		var aBorder = Add<FieldBorderGenerator>(new GameObject("FieldBorder"));
		aBorder.itsBlock = aBlock;
		aBorder.itsOutside = aOutside;

		foreach (var aPrefab in aPrefabs) Engine.MakePrefab(aPrefab);
	}

	/// <summary>Runs one input line: "[seconds] [key ...]" holds the keys that long (no number:
	/// one frame); a lone word with a decimal point, or an empty line, only waits; "capture N"
	/// asks ScreenCapture for N frames. Returns false once the game has quit.</summary>
	public static bool Play(string theLine)
	{
		var aWords = new List<string>(theLine.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		if (aWords.Count == 2 && aWords[0] == "capture") {
			ScreenCapture.Capture(int.Parse(aWords[1]));
			return true;
		}
		var aFrames = 1;
		if (0 < aWords.Count && (1 < aWords.Count || aWords[0].Contains('.')) && float.TryParse(aWords[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var aSeconds)) {
			aFrames = Math.Max(1, (int)Math.Round(aSeconds * 60));
			aWords.RemoveAt(0);
		}
		Input.SetKeys(aWords);
		for (var i = 0; i < aFrames && !Engine.isQuitRequested; i++) Engine.Step();
		Input.SetKeys(new string[0]);
		return !Engine.isQuitRequested;
	}

	public static void Run(TextReader theInput, TextWriter theOutput)
	{
		string aLine;
		while ((aLine = theInput.ReadLine()) != null) {
			var isRunning = Play(aLine);
			theOutput.Write(Screen());
			if (!isRunning) break;
		}
	}

	/// <summary>What the last frame showed: the 17 x 13 cells around the main camera, top row
	/// first (a collider's object by its first letter, * a particle, . empty), then one line per
	/// GUI draw, "x,y text" or "x,y [texture]", at its top-left on the screen.</summary>
	public static string Screen()
	{
		var aText = new StringBuilder();
		var aCamera = Camera.main;
		if (aCamera) {
			var aCenterX = (int)Math.Round(aCamera.transform.position.x);
			var aCenterY = (int)Math.Round(aCamera.transform.position.y);
			var aCells = new Dictionary<(int, int), char>();
			foreach (ParticleEmitter aEmitter in UnityEngine.Object.FindObjectsOfType(typeof(ParticleEmitter))) {
				foreach (var aParticle in aEmitter.particles) aCells[((int)Math.Round(aParticle.position.x), (int)Math.Round(aParticle.position.y))] = '*';
			}
			foreach (Collider aCollider in UnityEngine.Object.FindObjectsOfType(typeof(Collider))) {
				if (!aCollider.enabled) continue;
				for (var y = aCenterY + 6; aCenterY - 6 <= y; y--) {
					for (var x = aCenterX - 8; x <= aCenterX + 8; x++) {
						if (aCollider.bounds.Contains(new Vector3(x, y, 0))) aCells[(x, y)] = aCollider.gameObject.name[0];
					}
				}
			}
			for (var y = aCenterY + 6; aCenterY - 6 <= y; y--) {
				for (var x = aCenterX - 8; x <= aCenterX + 8; x++) aText.Append(aCells.TryGetValue((x, y), out var aCell) ? aCell : '.');
				aText.Append('\n');
			}
		}
		foreach (var aDraw in GUI.draws) {
			var aCorner = aDraw.matrix.MultiplyPoint(new Vector3(aDraw.rect.x, aDraw.rect.y, 0));
			var aWhat = (aDraw.texture == null) ? aDraw.text.TrimEnd().Replace("\n", " / ") : "[" + aDraw.texture.name + "]";
			aText.Append(Math.Round(aCorner.x) + "," + Math.Round(aCorner.y) + " " + aWhat + "\n");
		}
		return aText.ToString();
	}
}
