/*
 * Shows a frame-rate indicator orb. During a game it also tracks the peak particle count of the
 * scene's BulletEmitter and prints it in the editor when GameEnd is called.
 */
using UnityEngine;

[System.Serializable]
public class PerformanceMonitor : MonoBehaviour
{
	public Texture2D[] itsOrbPicture = new Texture2D[5];
	float[] itsDeltatimeTable;
	ParticleEmitter itsBulletEmitter;
	int itsParticleCount;
	int itsOrbIndex;
	bool isGameActive;
	Matrix4x4 itsGuiMatrix;

	public void Awake() {
		itsDeltatimeTable = new float[5];
		itsDeltatimeTable[0] = 0.0f;
		itsDeltatimeTable[1] = 0.0166666675f; //60fps*
		// Thresholds rise with the index: 0, one 60 fps frame, two frames, four frames, then
		// Time.maximumDeltaTime. itsOrbPicture needs one picture per entry.
		itsDeltatimeTable[2] = itsDeltatimeTable[1] * 2;
		itsDeltatimeTable[3] = itsDeltatimeTable[1] * 4;
		itsDeltatimeTable[4] = Time.maximumDeltaTime;
		itsParticleCount = 0;
		itsOrbIndex = 0;
		isGameActive = false;
	}
	
	public void Start() {
		itsBulletEmitter = GameObject.Find("BulletEmitter").particleEmitter;
		itsGuiMatrix = ScreenManager.GetGuiMatrix (Vector2.zero, 1.0f, 0.0f);
	}
	
	public void Update() {
		var aDeltaTime = 0.0f;
		var aIndex = 0;
		aDeltaTime = Mathf.Max (Time.deltaTime, Time.smoothDeltaTime);
		// Picks the highest index whose threshold is exceeded by the slower of deltaTime and
		// smoothDeltaTime; for 0.025 s that is index 1. A delta of zero matches nothing and keeps
		// the previous orb.
		for (aIndex = 4; 0 <= aIndex; --aIndex) {
			if (itsDeltatimeTable[aIndex] < aDeltaTime) {
				itsOrbIndex = aIndex;
				break;
			}
		}
		if (isGameActive) {
			itsParticleCount = Mathf.Max (itsParticleCount, itsBulletEmitter.particleCount);
		}
	}
	
	public void OnGUI() {
		GUI.matrix = itsGuiMatrix;
		GUI.DrawTexture (new Rect (762, 13, 25, 25), itsOrbPicture[itsOrbIndex]);
	}
	
	public void GameStart() {
		itsParticleCount = 0;
		isGameActive = true;
	}
	
	public void GameEnd() {
		if (isGameActive) {
			isGameActive = false;
			if (Application.isEditor) {
				print (itsParticleCount + " bullets");
			}
		}
	}

	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
