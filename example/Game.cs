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

	static GameObject itsExplosion;
	static readonly List<GameObject> itsPrefabs = new List<GameObject>();

	static T Add<T>(GameObject theObject) where T : Component { return (T)Add(theObject, typeof(T)); }

	/// <summary>Adds a component whose art, sound and style fields get blank placeholders, and
	/// whose explosion is the plain one.</summary>
	static Component Add(GameObject theObject, Type theType)
	{
		var aComponent = theObject.AddComponent(theType);
		foreach (var aField in theType.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (aField.FieldType == typeof(GUIStyle)) aField.SetValue(aComponent, new GUIStyle { name = aField.Name });
			if (aField.FieldType == typeof(Texture2D)) aField.SetValue(aComponent, new Texture2D(aField.Name));
			if (aField.FieldType == typeof(AudioClip)) aField.SetValue(aComponent, new AudioClip { name = aField.Name, length = 1 });
			if (aField.FieldType == typeof(float) && aField.Name.EndsWith("Volume")) aField.SetValue(aComponent, 1f);
			if (aField.Name == "itsExplosion") aField.SetValue(aComponent, itsExplosion);
			if (aField.FieldType == typeof(Texture2D[])) {
				var aArray = (Texture2D[])aField.GetValue(aComponent);
				for (var i = 0; i < aArray.Length; i++) aArray[i] = new Texture2D(aField.Name + i);
			}
		}
		return aComponent;
	}

	/// <summary>A prefab: taken out of the scene once the scene is built.</summary>
	static GameObject Prefab(string theName)
	{
		var aPrefab = new GameObject(theName);
		itsPrefabs.Add(aPrefab);
		return aPrefab;
	}

	/// <summary>A prefab with a box, a collision type, the receiver beside its scripts, and the
	/// scripts with their life and firing interval.</summary>
	static GameObject Enemy(string theName, int theType, int theLife, float theInterval, params Type[] theScripts)
	{
		var aEnemy = Prefab(theName);
		Add<BoxCollider>(aEnemy);
		Add<CollisionActionA>(aEnemy).itsType = theType;
		Add<CollisionActionB>(aEnemy);
		foreach (var aType in theScripts) {
			var aScript = Add(aEnemy, aType);
			var aLife = aType.GetField("itsMaxLife");
			var aInterval = aType.GetField("itsInterval");
			if (aLife != null) aLife.SetValue(aScript, theLife);
			if (aInterval != null && aInterval.FieldType == typeof(float)) aInterval.SetValue(aScript, theInterval);
		}
		return aEnemy;
	}

	/// <summary>Fills a stage slot, and the next one with the ceiling variant: the same prefab
	/// turned upside down.</summary>
	static void Slots(GameObject[] theSlots, int theSlot, Func<GameObject> theMake)
	{
		theSlots[theSlot] = theMake();
		theSlots[theSlot + 1] = theMake();
		theSlots[theSlot + 1].transform.localRotation = Quaternion.Euler(0, 0, 180);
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
		itsPrefabs.Clear();

		itsExplosion = Prefab("Explosion");
		Add<ExplosionAction>(itsExplosion);
		Add<AudioSource>(itsExplosion);

		var aBlock = Prefab("Block");
		Add<BoxCollider>(aBlock);
		Add<Renderer>(aBlock);
		Add<CollisionActionA>(aBlock).itsType = 0;
		Add<CollisionActionB>(aBlock);

		var aOutside = Prefab("Outside");
		Add<Renderer>(aOutside);

		var aDeploySound = Prefab("DeploySound");
		Add<AudioSource>(aDeploySound);
		Add<EffectCleaner>(aDeploySound);

		var aShip = Prefab("Ship");
		var aMotor = Add<IronCicadaMotor>(aShip);
		aMotor.itsSpeed = 6;
		aMotor.itsMaxLife = 100;
		Add<IronCicadaGunner>(aShip);
		Add<BoxCollider>(aShip).size = new Vector3(0.8f, 0.5f, 1);
		aShip.collider.enabled = false;
		Add<Rigidbody>(aShip);
		Add<AudioSource>(aShip);
		Add<CollisionActionA>(aShip).itsType = 1;
		Add<CollisionActionB>(aShip);
		Add<SoundEffectCaster>(aShip).itsSoundEffect = aDeploySound;

		var aMonitor = Prefab("PerfMonitor");
		Add<PerformanceMonitor>(aMonitor);
		Add<ScreenManagerGui>(aMonitor);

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

		BuildEnemies(aField.itsFieldObject);
		foreach (var aPrefab in itsPrefabs) Engine.MakePrefab(aPrefab);
	}

	/// <summary>The prefabs of the stage letters, in the slots FieldObjectsGenerator maps them to.</summary>
	static void BuildEnemies(GameObject[] theSlots)
	{
		Slots(theSlots, 0, () => Enemy("TriCannon", 3, 3, 2, typeof(TriCannonGunner), typeof(TriCannonAction)));
		Slots(theSlots, 2, () => Enemy("MiniCannon", 3, 3, 2, typeof(MiniCannonGunner), typeof(MiniCannonAction)));
		Slots(theSlots, 4, () => Enemy("MultiCannon", 3, 5, 1.5f, typeof(MultiCannonGunner), typeof(MultiCannonAction)));
		Slots(theSlots, 6, () => Enemy("ArreyCannon", 3, 3, 0.8f, typeof(ArreyCannonGunner), typeof(ArreyCannonAction)));
		Slots(theSlots, 8, () => Enemy("Sniper", 3, 3, 2, typeof(SniperGunner), typeof(SniperAction)));
		Slots(theSlots, 10, () => Enemy("Streamer", 3, 3, 3, typeof(StreamerGunner), typeof(StreamerAction)));
		Slots(theSlots, 12, () => {
			var aPeekaboo = Enemy("Peekaboo", 3, 3, 1.5f, typeof(PeekabooMotor), typeof(PeekabooGunner));
			Add<Rigidbody>(aPeekaboo);
			return aPeekaboo;
		});

		var aPlankton = Enemy("Plankton", 2, 1, 0, typeof(PlanktonMotor), typeof(Rigidbody));
		aPlankton.GetComponent<PlanktonMotor>().itsSpeed = 2;
		aPlankton.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1);
		// Its plankton start inside its box, so it counts as a flier (type 2) that they ignore.
		Slots(theSlots, 14, () => {
			var aSprinkler = Enemy("Sprinkler", 2, 3, 3, typeof(SprinklerAction));
			aSprinkler.GetComponent<SprinklerAction>().itsPlankton = aPlankton;
			return aSprinkler;
		});

		var aLauncher = Enemy("Launcher", 3, 5, 4, typeof(LauncherAction)).GetComponent<LauncherAction>();
		aLauncher.itsMayfly0 = Prefab("Mayfly0");
		Add<Renderer>(aLauncher.itsMayfly0);
		aLauncher.itsMayfly1 = Prefab("Mayfly1");
		Add<BoxCollider>(aLauncher.itsMayfly1).size = new Vector3(0.4f, 0.4f, 1);
		Add<CollisionActionA>(aLauncher.itsMayfly1).itsType = 2;
		Add<Renderer>(Child(aLauncher.itsMayfly1, "FacePlaneHub", Vector3.zero));
		aLauncher.itsMayfly3 = Enemy("Mayfly", 2, 1, 0, typeof(MayflyMotor), typeof(Rigidbody));
		aLauncher.itsMayfly3.GetComponent<MayflyMotor>().itsSpeed = 3;
		aLauncher.itsMayfly3.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1);
		theSlots[16] = aLauncher.gameObject;

		theSlots[18] = Enemy("BackCannon", 3, 3, 2, typeof(TriCannonGunner), typeof(BackCannonAction));
		theSlots[18].transform.localRotation = Quaternion.Euler(0, 180, 0);
		// A hazard without a box: the craft flies into it.
		theSlots[20] = Prefab("Hazard");
		Add<CollisionActionX>(theSlots[20]);
		Add<Renderer>(theSlots[20]);

		Slots(theSlots, 44, () => Enemy("BossSidekick", 4, 5, 1.5f, typeof(BossSidekickAction), typeof(BossSidekickGunner)));
		Slots(theSlots, 46, () => Enemy("BossCovering", 4, 5, 1.5f, typeof(BossCoveringAction), typeof(BossCoveringGunner)));
		Slots(theSlots, 48, () => Enemy("BossShield", 0, 1, 0, typeof(BossShieldAction)));

		var aBossExplosion = Prefab("BossExplosion");
		Add<ExplosionAction>(aBossExplosion).itsSize = 2;
		Add<AudioSource>(aBossExplosion);
		var aAfterShock = Add<ResuscitationController>(aBossExplosion);
		aAfterShock.itsObject = itsExplosion;
		aAfterShock.itsDelay = 0.5f;
		var aShell = Enemy("BossShell", 4, 15, 0, typeof(BossShellMotor), typeof(BossShellGunner), typeof(Rigidbody));
		aShell.GetComponent<BoxCollider>().size = new Vector3(1.6f, 2.2f, 1);
		aShell.GetComponent<BossShellGunner>().itsInterval = new[] { 2f, 3f, 3f };
		Slots(theSlots, 50, () => {
			var aKernel = Enemy("BossKernelPrefab", 4, 10, 0, typeof(BossKernelAction));
			aKernel.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 1);
			aKernel.GetComponent<BossKernelAction>().itsShell = aShell;
			aKernel.GetComponent<BossKernelAction>().itsExplosion = aBossExplosion;
			Add<Renderer>(Child(aKernel, "FacePlane1", Vector3.zero));
			Add<Renderer>(Child(aKernel, "FacePlane2", Vector3.zero)).enabled = false;
			return aKernel;
		});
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
	/// first (a collider's object by its first letter on the cells it covers and the cell of its
	/// centre, * a particle, . empty), then one line per GUI draw, "x,y text" or "x,y [texture]",
	/// at its top-left on the screen.</summary>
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
				var aMin = aCollider.bounds.min;
				var aMax = aCollider.bounds.max;
				if (!aCollider.enabled || 0 < aMin.z || aMax.z < 0) continue;
				for (var y = (int)Math.Round(aMin.y + 0.49f); y <= (int)Math.Round(aMax.y - 0.49f); y++) {
					for (var x = (int)Math.Round(aMin.x + 0.49f); x <= (int)Math.Round(aMax.x - 0.49f); x++) aCells[(x, y)] = aCollider.gameObject.name[0];
				}
				aCells[((int)Math.Round(aCollider.bounds.center.x), (int)Math.Round(aCollider.bounds.center.y))] = aCollider.gameObject.name[0];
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
