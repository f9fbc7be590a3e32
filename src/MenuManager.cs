/*
 * Runs the title menu as a phase state machine and sends control to a game, the help screen or
 * quitting. MenuStart moves idle phase 0 to 1. Update then clears the field and starts MenuAction,
 * which holds phase 2 while keys pick a stage and an action, then maps that action to starting the
 * game, HelpManager.HelpStart or exiting. OnGUI draws the title, stage list and guide in phases 2
 * to 5, and a closing message in phase 9.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MenuManager : MonoBehaviour
{
	public TextAsset[] itsScenary;

	public GameObject itsGameMonitor;

	public GUIStyle itsMenuStyle;

	public GUIStyle itsHighlightStyle;

	public GUIStyle itsDimmStyle;

	public GUIStyle itsGuideStyle;

	public GUIStyle itsQuitStyle;

	public GUIStyle itsVersionStyle;

	public TextAsset itsVersionText;

	public Texture2D itsTitlePicture;

	public Texture2D itsMenuGuidePicture;

	private GamePlayerController itsPlayerController;

	private ScoreManager itsScoreManager;

	private HelpManager itsHelpManager;

	private FieldObjectsGenerator itsObjectsGenerator;

	private GameObject itsGameMonitorObject;

	private int itsScenaryCount;

	private string[] itsScenaryData;

	private string[] itsScenaryName;

	private string[] itsDisplayName;

	private string itsVersionString;

	private int itsMenuPhase;

	private int itsGameId;

	private string[] itsKeyTable;

	private Matrix4x4 itsGuiMatrix;

	public virtual void Awake()
	{
		itsPlayerController = GetComponent<GamePlayerController>();
		itsScoreManager = GetComponent<ScoreManager>();
		itsHelpManager = GetComponent<HelpManager>();
		itsMenuPhase = 0;
		itsGameId = 1;
		itsKeyTable = new string[10];
		itsKeyTable[0] = "Select0";
		itsKeyTable[1] = "Select1";
		itsKeyTable[2] = "Select2";
		itsKeyTable[3] = "Select3";
		itsKeyTable[4] = "Select4";
		itsKeyTable[5] = "Select5";
		itsKeyTable[6] = "Select6";
		itsKeyTable[7] = "Select7";
		itsKeyTable[8] = "Select8";
		itsKeyTable[9] = "Select9";
	}

	public virtual IEnumerator Start()
	{
		itsObjectsGenerator = GameObject.Find("FieldObjects").GetComponent<FieldObjectsGenerator>();
		// Up to 10 scenarios are loaded, and unused slots get empty data and a placeholder name
		// that is drawn dimmed.
		itsScenaryCount = Mathf.Min(itsScenary.Length, 10);
		itsScenaryData = new string[10];
		itsScenaryName = new string[10];
		itsDisplayName = new string[10];
		int stage = 0;
		while (stage < itsScenaryCount)
		{
			itsScenaryData[stage] = itsScenary[stage].text;
			// A scenario's name is its first whitespace-separated token, and the displayed name
			// drops its first two characters: stage 3 named xxRiver shows as 3 River.
			itsScenaryName[stage] = itsScenaryData[stage].Split(new char[0])[0];
			itsDisplayName[stage] = stage.ToString() + " " + itsScenaryName[stage].Substring(2);
			stage++;
		}
		if (itsScenaryCount < 10)
		{
			stage = itsScenaryCount;
			while (stage < 10)
			{
				itsScenaryData[stage] = string.Empty;
				itsScenaryName[stage] = string.Empty;
				itsDisplayName[stage] = "=====";
				stage++;
			}
		}
		itsVersionString = itsVersionText.text;
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		// The first MenuChange is sent one frame after setup.
		yield return null;
		itsScoreManager.MenuChange(itsGameId, itsScenaryName[itsGameId]);
	}

	public virtual void Update()
	{
		switch (itsMenuPhase)
		{
		// Starting MenuAction sets phase 2 before its first yield, so this case runs once per
		// MenuStart.
		case 1:
			itsObjectsGenerator.FieldClear();
			itsScoreManager.MenuEnter();
			if (itsGameMonitorObject)
			{
				itsGameMonitorObject.GetComponent<PerformanceMonitor>().GameEnd();
			}
			StartCoroutine_Auto(MenuAction());
			break;
		case 2:
		{
			// Holding Void ignores the selection and action keys, but not the l toggle below.
			if (!Input.GetButtonDown("Void"))
			{
				int stage = 0;
				while (stage < itsScenaryCount)
				{
					// Only loaded stages can be chosen, and that includes stage 0.
					if (Input.GetButtonDown(itsKeyTable[stage]) && stage != itsGameId)
					{
						itsGameId = stage;
						itsScoreManager.MenuChange(itsGameId, itsScenaryName[itsGameId]);
					}
					stage++;
				}
				if (Input.GetButtonDown("Fire1"))
				{
					itsMenuPhase = 3;
				}
				if (Input.GetButtonDown("Help"))
				{
					itsMenuPhase = 4;
				}
				if (Input.GetButtonDown("Abort"))
				{
					itsMenuPhase = 5;
				}
			}
			// The l key creates the performance monitor object or destroys it, and it is ignored
			// once an action key has left phase 2 in the same frame.
			if (itsMenuPhase == 2 && Input.GetKeyDown("l"))
			{
				if (!itsGameMonitorObject)
				{
					itsGameMonitorObject = (GameObject)UnityEngine.Object.Instantiate(itsGameMonitor);
				}
				else
				{
					UnityEngine.Object.Destroy(itsGameMonitorObject);
				}
			}
			break;
		}
		}
	}

	public virtual void OnGUI()
	{
		GUI.matrix = itsGuiMatrix;
		switch (itsMenuPhase)
		{
		case 2:
			GUI.DrawTexture(new Rect(150f, 514f, 500f, 60f), itsMenuGuidePicture);
			GUI.Label(new Rect(160f, 530f, 500f, 20f), "数字キーでゲーム番号を選び、空白キーでゲーム開始。", itsGuideStyle);
			GUI.Label(new Rect(160f, 550f, 500f, 20f), "[ esc ]キーで終了、[ H ]キーで説明表示、[ , ]と[ . ]キーで音量調節。", itsGuideStyle);
			goto case 3;
		case 3:
		case 4:
		case 5:
			GUI.DrawTexture(new Rect(100f, 0f, 600f, 200f), itsTitlePicture);
			GUI.Label(new Rect(500f, 150f, 125f, 20f), itsVersionString, itsVersionStyle);
			// The list starts at 1, so stage 0 is never drawn. The listing shows while selecting
			// and while a choice is pending.
			int stage = 1;
			while (stage < 10)
			{
				// Rows are 35 units apart, starting at y = 185 for stage 1; the selected stage is
				// highlighted even when it is not loaded.
				if (stage == itsGameId)
				{
					GUI.Label(new Rect(170f, 150 + stage * 35, 30f, 32f), "◆", itsHighlightStyle);
					GUI.Label(new Rect(200f, 150 + stage * 35, 220f, 32f), itsDisplayName[stage], itsHighlightStyle);
				}
				else if (stage < itsScenaryCount)
				{
					GUI.Label(new Rect(200f, 150 + stage * 35, 220f, 32f), itsDisplayName[stage], itsMenuStyle);
				}
				else
				{
					GUI.Label(new Rect(200f, 150 + stage * 35, 220f, 32f), itsDisplayName[stage], itsDimmStyle);
				}
				stage++;
			}
			break;
		case 9:
			GUI.Label(new Rect(100f, 100f, 600f, 400f), "終了しました。ウインドウを閉じて下さい。", itsQuitStyle);
			break;
		}
	}

	public virtual void MenuStart()
	{
		if (itsMenuPhase == 0)
		{
			itsMenuPhase = 1;
		}
	}

	private IEnumerator MenuAction()
	{
		itsMenuPhase = 2;
		while (itsMenuPhase == 2)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// After a 0.2 second pause, phases 3, 4 and 5 become 6, 7 and 8, which start the game,
		// open help or quit.
		yield return new WaitForSeconds(0.2f);
		itsMenuPhase += 3;
		itsScoreManager.MenuExit();
		switch (itsMenuPhase)
		{
		case 6:
			itsObjectsGenerator.FieldGenerate(itsScenaryData[itsGameId]);
			itsPlayerController.StartCoroutine_Auto(itsPlayerController.GameStart());
			if (itsGameMonitorObject)
			{
				itsGameMonitorObject.GetComponent<PerformanceMonitor>().GameStart();
			}
			// Returning to 0 lets the next MenuStart reopen the menu.
			itsMenuPhase = 0;
			break;
		case 7:
			itsHelpManager.HelpStart();
			itsMenuPhase = 0;
			break;
		case 8:
			if (itsGameMonitorObject)
			{
				UnityEngine.Object.Destroy(itsGameMonitorObject);
			}
			// In the editor or web player, the menu moves to phase 9 and shows the closing message
			// instead of calling Application.Quit, and nothing here leaves phase 9.
			if (Application.isEditor || Application.isWebPlayer)
			{
				itsMenuPhase = 9;
			}
			else
			{
				Application.Quit();
			}
			break;
		}
	}

	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
