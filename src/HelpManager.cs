/*
 * Shows up to nine help pages loaded from text assets, switched with numbered select buttons, plus
 * a poster picture for selection 0. HelpStart opens the screen and loads the pages while none are
 * loaded. Update handles the keys, and on Abort HelpClose hands control back to MenuManager after
 * 0.2 seconds. OnGUI draws through a matrix that ChangeGuiMatrix can replace.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HelpManager : MonoBehaviour
{
	public TextAsset[] itsHelpText;

	public GUIStyle itsHelpStyle;

	public GUIStyle itsPageLgStyle;

	public GUIStyle itsPageStStyle;

	public GUIStyle itsGuideStyle;

	public Texture2D itsHelpGuidePicture;

	public Texture2D itsPosterPicture;

	private MenuManager itsMenuManager;

	private string[] itsHelpString;

	private int itsPageCount;

	private int itsCurrentPage;

	private bool isHelpActive;

	private string[] itsKeyTable;

	private Matrix4x4 itsGuiMatrix;

	public virtual void Awake()
	{
		itsMenuManager = GetComponent<MenuManager>();
		itsPageCount = 0;
		isHelpActive = false;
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

	public virtual void Start()
	{
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}

	public virtual void Update()
	{
		// Holding Void blocks every help key, Abort included.
		if (!isHelpActive || Input.GetButton("Void"))
		{
			return;
		}
		if (Input.GetButtonDown("Abort"))
		{
			isHelpActive = false;
			StartCoroutine_Auto(HelpClose());
		}
		else
		{
			if (itsPageCount < 1)
			{
				return;
			}
			// Key N selects page index N minus 1, so Select0 gives -1 and OnGUI shows the poster;
			// with 3 pages, Select2 shows index 1. Keys above the page count are not checked, and
			// a page count of at most 9 keeps key inside the table.
			int key = 0;
			while (key <= itsPageCount)
			{
				if (Input.GetButtonDown(itsKeyTable[key]) && key != itsCurrentPage + 1)
				{
					itsCurrentPage = key - 1;
				}
				key++;
			}
		}
	}

	public virtual void OnGUI()
	{
		if (isHelpActive)
		{
			GUI.matrix = itsGuiMatrix;
			if (0 <= itsCurrentPage)
			{
				GUI.Label(new Rect(20f, 20f, 760f, 450f), itsHelpString[itsCurrentPage], itsHelpStyle);
			}
			else
			{
				GUI.DrawTexture(new Rect(144f, 128f, 512f, 256f), itsPosterPicture);
			}
			GUI.Label(new Rect(190f, 480f, 50f, 24f), "page:", itsPageLgStyle);
			int page = 1;
			while (page <= itsPageCount)
			{
				// The current page number uses the large style one unit higher than the others,
				// and the numbers start at x = 245 and step by 25.
				if (page == itsCurrentPage + 1)
				{
					GUI.Label(new Rect(220 + page * 25, 482f, 25f, 24f), page.ToString(), itsPageLgStyle);
				}
				else
				{
					GUI.Label(new Rect(220 + page * 25, 483f, 25f, 24f), page.ToString(), itsPageStStyle);
				}
				page++;
			}
			GUI.DrawTexture(new Rect(150f, 514f, 500f, 60f), itsHelpGuidePicture);
			GUI.Label(new Rect(160f, 530f, 500f, 20f), "数字キーで表示ページを選ぶ。", itsGuideStyle);
			GUI.Label(new Rect(160f, 550f, 500f, 20f), "[ esc ]キーでメニューに戻る。", itsGuideStyle);
		}
	}

	public virtual void HelpStart()
	{
		// Pages load only while none are loaded, so an empty itsHelpText is read again on every
		// call.
		if (itsPageCount < 1)
		{
			itsPageCount = Mathf.Min(itsHelpText.Length, 9);
			if (0 < itsPageCount)
			{
				itsHelpString = new string[itsPageCount];
				int page = 0;
				while (page < itsPageCount)
				{
					itsHelpString[page] = itsHelpText[page].text;
					page++;
				}
			}
			itsCurrentPage = 0;
		}
		else if (itsCurrentPage < 0)
		{
			// Reopening help after the poster was shown starts again at the first page.
			itsCurrentPage = 0;
		}
		isHelpActive = true;
	}

	private IEnumerator HelpClose()
	{
		yield return new WaitForSeconds(0.2f);
		itsMenuManager.MenuStart();
	}

	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
