/*
 * Runs a round of play as a phase value: 0 idle at the menu, 9 while a start, clear or abort
 * coroutine is in progress, 1 waiting to deploy, and 2 with a deployed object live. GameStart
 * moves 0 to 1. Update then spawns itsIronCicada at the deploy time and moves to 2. TargetLost
 * drops back to 1 for a later redeploy, and GameClear or GameAbort return to 0 before reopening
 * the menu. Each transition also calls ScoreManager, the mask plane and the camera's
 * ObjectFollower, and OnGUI shows a control guide for ten seconds after a start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GamePlayerController : MonoBehaviour
{
	public GameObject itsIronCicada;
	public GUIStyle itsGuideStyle;
	public GUIStyle itsDimStyle;
	public Texture2D itsGuidePicture;
	Transform itsTransform;
	ObjectFollower itsObjectFollower;
	ScoreManager itsScoreManager;
	MenuManager itsMenuManager;
	MaskPlaneController itsMaskPlane;
	int itsPlayerPhase;
	float itsDeployTime;
	float itsGuideTime;
	Matrix4x4 itsGuiMatrix;

	public void Awake() {
		itsTransform = transform;
		itsScoreManager = GetComponent<ScoreManager>();
		itsMenuManager = GetComponent<MenuManager>();
		itsPlayerPhase = 0;
		itsGuideTime = 0.0f;
	}
	
	public IEnumerator Start() {
		itsObjectFollower = Camera.main.GetComponent<ObjectFollower>();
		itsObjectFollower.SetOwner(this);
		itsMaskPlane = itsTransform.Find("MaskPlane").GetComponent<MaskPlaneController>();
		itsGuiMatrix = ScreenManager.GetGuiMatrix (Vector2.zero, 1.0f, 0.0f);
		// The menu opens one second after startup, once the follower, mask plane and GUI matrix
		// references are set.
		yield return new WaitForSeconds(1.0f);
		itsMenuManager.MenuStart();
	}

	public void Update() {
		switch (itsPlayerPhase) {
		case 1:
			if (itsDeployTime < Time.time) {
				itsPlayerPhase = 2;
				Instantiate (itsIronCicada, itsTransform.position, Quaternion.identity);
			}
			break;
		case 2:
			break;
		// Phases 0 and 9 return here, so the abort key is read only during play.
		default:
			return;
		}
		if (Input.GetButtonDown("Abort") && !Input.GetButtonDown("Void")) {
			StartCoroutine(GameAbort());
		}
	}
	
	public void OnGUI() {
		GUIStyle aStyle = null;
		//! draw guide
		if (Time.time < itsGuideTime) {
			GUI.matrix = itsGuiMatrix;
			GUI.DrawTexture (new Rect(25, 25, 200, 100), itsGuidePicture);
			// The movement and shot lines stay dimmed until the object is deployed (phase 2). The
			// abort line below dims only once the phase passes 2, that is, during the phase-9
			// exit.
			aStyle = (2 != itsPlayerPhase) ? itsDimStyle : itsGuideStyle;
			GUI.Label(new Rect(35, 35, 180, 20), "矢印キーで移動", aStyle);
			GUI.Label(new Rect(35, 55, 180, 20), "空白キーでTriShot", aStyle);
			GUI.Label(new Rect(35, 75, 180, 20), "[control]キーでGhostShot", aStyle);
			aStyle = (2 < itsPlayerPhase) ? itsDimStyle : itsGuideStyle;
			GUI.Label(new Rect(35, 95, 180, 20), "[esc]キーで強制中断", aStyle);
		}
	}
	
	public void StartPosition(Vector2 thePosition) {
		//! setup starting position
		if (0 == itsPlayerPhase) {
			itsTransform.position = thePosition;
		}
	}
	
	public IEnumerator GameStart() {
		if (0 == itsPlayerPhase) {
			// Phase 9 blocks StartPosition, a second GameStart and abort input while the mask is
			// lifted.
			itsPlayerPhase = 9;
			yield return new WaitForSeconds(0.2f);
			itsMaskPlane.MaskOff();
			yield return new WaitForSeconds(0.5f);
			itsPlayerPhase = 1;
			itsScoreManager.GameEnter();
			itsDeployTime = Time.time + 0.5f;
			itsGuideTime = Time.time + 10.0f;
		}
	}
	
	public void TargetLost() {
		if (2 == itsPlayerPhase) {
			itsPlayerPhase = 1;
			// Two seconds later Update spawns a new object and sets phase 2 again.
			itsDeployTime = Time.time + 2.0f;
		}
	}
	
	public IEnumerator GameClear() {
		// Runs from phases 1 and 2 only, so a clear during an abort transition is ignored.
		if (0 < itsPlayerPhase && 9 > itsPlayerPhase) {
			itsPlayerPhase = 9;
			itsScoreManager.GameExit(true);
			itsMaskPlane.MaskOn();
			yield return new WaitForSeconds(2.0f);
			itsGuideTime = 0.0f;
			itsObjectFollower.DestroyTarget();
			itsPlayerPhase = 0;
			itsMenuManager.MenuStart();
		}
	}
	
	public IEnumerator GameAbort() {
		if (0 < itsPlayerPhase) {
			itsPlayerPhase = 9;
			itsScoreManager.GameExit(false);
			itsMaskPlane.MaskOn();
			yield return new WaitForSeconds(0.2f);
			itsGuideTime = 0.0f;
			yield return new WaitForSeconds(1.8f);
			itsObjectFollower.DestroyTarget();
			itsPlayerPhase = 0;
			itsMenuManager.MenuStart();
		}
	}
	
	public bool IsTargetActive() {
		return (2 == itsPlayerPhase);
	}

	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
