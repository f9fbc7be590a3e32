/*
 * Keeps the damage total of the current game and the seven best (lowest) totals for the selected
 * game, stored in PlayerPrefs under a key chosen by game id. MenuChange loads that game's records,
 * GameEnter resets the total, and LostScore adds to it. GameExit either ranks the total into the
 * records and saves them, or discards it. OnGUI draws the running total during play, a timed
 * message afterwards, and the record table while the menu is active; the value 99999999 marks an
 * empty slot or no score.
 */
using UnityEngine;

[System.Serializable]
public class ScoreManager : MonoBehaviour
{
	public GUIStyle itsScoreStyle;
	public GUIStyle itsRecordStyle;
	public GUIStyle itsCurrentStyle;
	int itsGameId;
	string itsGameName;
	string itsDisplayName;
	int itsScore;
	int[] itsRecords;
	int itsLastScoreIndex;
	string[] itsPrefsKey;
	string itsMessageText;
	float itsMessageTime;
	bool isGameActive;
	bool isMenuActive;
	bool isDisplayEnable;
	bool isRecordCleard;
	Matrix4x4 itsGuiMatrix;

	public void Awake() {
		itsGameId = -1;
		itsGameName = string.Empty;
		itsDisplayName = string.Empty;
		itsScore = 99999999;
		// There are eight slots but only seven are shown; slot 7 receives the entry pushed off the
		// bottom when TestScore inserts.
		itsRecords = new int[8];
		itsRecords[0] = 99999999;
		itsRecords[1] = 99999999;
		itsRecords[2] = 99999999;
		itsRecords[3] = 99999999;
		itsRecords[4] = 99999999;
		itsRecords[5] = 99999999;
		itsRecords[6] = 99999999;
		itsLastScoreIndex = 7;
		itsPrefsKey = new string[10];
		itsPrefsKey[0] = "UserPrefs_Record0";
		itsPrefsKey[1] = "UserPrefs_Record1";
		itsPrefsKey[2] = "UserPrefs_Record2";
		itsPrefsKey[3] = "UserPrefs_Record3";
		itsPrefsKey[4] = "UserPrefs_Record4";
		itsPrefsKey[5] = "UserPrefs_Record5";
		itsPrefsKey[6] = "UserPrefs_Record6";
		itsPrefsKey[7] = "UserPrefs_Record7";
		itsPrefsKey[8] = "UserPrefs_Record8";
		itsPrefsKey[9] = "UserPrefs_Record9";
		itsMessageText = "Welcome to IronCicada.";
		itsMessageTime = Time.time + 0.8f;
		isGameActive = false;
		isMenuActive = false;
		isDisplayEnable = true;
		isRecordCleard = false;
	}
	
	public void Start() {
		itsGuiMatrix = ScreenManager.GetGuiMatrix (Vector2.zero, 1.0f, 0.0f);
	}

	public void Update() {
		if (isGameActive && Input.GetButtonDown("Select0") && !Input.GetButtonDown("Void")) {
			isDisplayEnable = ! isDisplayEnable;
		}
	}
	
	public void OnGUI() {
		var aIndex = 0;
		GUI.matrix = itsGuiMatrix;
		if (isGameActive) {
			if (isDisplayEnable) {
				// A total of zero shows the game's display name instead of the damage text.
				GUI.Label (new Rect(25, 525, 750, 55), ((0 < itsScore) ? "damage > " + itsScore : itsDisplayName), itsScoreStyle);
			}
		}
		else if (0 < itsMessageText.Length) {
			if (Time.time < itsMessageTime) {
				GUI.Label (new Rect(25, 525, 750, 55), itsMessageText, itsScoreStyle);
			}
			else {
				// Clearing the text stops this branch from running again until GameExit sets a new
				// message.
				itsMessageText = string.Empty;
			}
		}
		if (isMenuActive) {
			// The table is drawn only when at least one record exists.
			if (itsRecords[0] < 99999999) {
				GUI.Label (new Rect(410, 200, 150, 28), "Records", itsRecordStyle);
				for (aIndex = 0; aIndex < 7; ++aIndex) {
					if (aIndex == itsLastScoreIndex) {
						GUI.Label (new Rect(430, 230 + aIndex * 30, 30, 28), (aIndex + 1).ToString(), itsCurrentStyle);
						GUI.Label (new Rect(460, 230 + aIndex * 30, 120, 28), "-" + itsRecords[aIndex], itsCurrentStyle);
					}
					else if (itsRecords[aIndex] < 99999999) {
						GUI.Label (new Rect(430, 230 + aIndex * 30, 30, 28), (aIndex + 1).ToString(), itsRecordStyle);
						GUI.Label (new Rect(460, 230 + aIndex * 30, 120, 28), "-" + itsRecords[aIndex], itsRecordStyle);
					}
				}
				// A score that did not make the table (index still 7) is shown on its own line
				// below it.
				if (6 < itsLastScoreIndex && itsScore < 99999999) {
					GUI.Label (new Rect(430, 440, 25, 28), ":", itsCurrentStyle);
					GUI.Label (new Rect(460, 440, 120, 28), "-" + itsScore, itsCurrentStyle);
				}
			}
			else if (isRecordCleard) {
				GUI.Label (new Rect(410, 200, 250, 28), "マップの変更に伴って", itsRecordStyle);
				GUI.Label (new Rect(410, 230, 250, 28), "成績を消去しました。", itsRecordStyle);
			}
		}
	}
	
	public void LostScore(int theValue) {
		if (isGameActive) {
			// The cap keeps a long game from passing the empty-slot value or overflowing.
			itsScore = Mathf.Min (itsScore + theValue, 99999999);
		}
	}
	
	public void GameEnter() {
		isGameActive = true;
		itsScore = 0;
		itsLastScoreIndex = 7;
		isDisplayEnable = true;
	}
	
	public void GameExit(bool theStatus) {
		isGameActive = false;
		if (theStatus) {
			itsMessageText = "Game cleard.";
			TestScore();
		}
		else {
			itsMessageText = "Game aborted.";
			itsScore = 99999999;
		}
		itsMessageTime = Time.time + 1.8f;
	}

	void TestScore() {
		var aIndex = 0;
		var aTest = false;
		isRecordCleard = false;
		// Walks up from the last slot, moving each record larger than the score down one place and
		// putting the score in its slot. The score ends just after the last smaller or equal
		// record: records 10, 20, 30 and a score of 15 end as 10, 15, 20, 30 with index 1.
		for (aIndex = 6; 0 <= aIndex; --aIndex) {
			if (itsScore < itsRecords[aIndex]) {
				itsRecords[aIndex+1] = itsRecords[aIndex];
				itsRecords[aIndex] = itsScore;
				itsLastScoreIndex = aIndex;
				aTest = true;
			}
		}
		if (aTest) {
			SaveRecord();
		}
	}
	
	public void MenuEnter() {
		isMenuActive = true;
	}

	public void MenuChange(int theGameId, string theGameName) {
		if (theGameId != itsGameId) {
			itsGameId = theGameId;
			itsGameName = theGameName;
			// Drops the first two characters of the name; a name shorter than two characters
			// throws.
			itsDisplayName = theGameName.Substring(2);
			LoadRecord();
		}
	}
	
	public void MenuExit() {
		isMenuActive = false;
	}

	void LoadRecord() {
		string aString = null;
		string[] aArray = null;
		var aTest = true;
		var aIndex = 0;
		itsRecords[0] = 99999999;
		itsRecords[1] = 99999999;
		itsRecords[2] = 99999999;
		itsRecords[3] = 99999999;
		itsRecords[4] = 99999999;
		itsRecords[5] = 99999999;
		itsRecords[6] = 99999999;
		isRecordCleard = false;
		// The game id indexes the ten keys, so it must be 0 to 9.
		aString = PlayerPrefs.GetString(itsPrefsKey[itsGameId], string.Empty);
		if (0 < aString.Length) {
			aArray = aString.Split();
			// The stored string is the game name followed by seven totals, separated by
			// whitespace. A missing or short entry, or one saved under a different name, is
			// replaced with empty records; a name mismatch also shows the cleared-records notice.
			if (8 <= aArray.Length) {
				if (aArray[0] == itsGameName) {
					for (aIndex = 0; aIndex < 7; ++aIndex) {
						itsRecords[aIndex] = System.Convert.ToInt32(aArray[aIndex+1]);
					}
					aTest = false;
				}
				else {
					isRecordCleard = true;
				}
			}
		}
		if (aTest) {
			SaveRecord();
		}
		itsScore = 99999999;
		itsLastScoreIndex = 7;
	}
	
	void SaveRecord() {
		string aString = null;
		string[] aArray = null;
		var aIndex = 0;
		// Skipped until MenuChange has set a game id.
		if (0 <= itsGameId) {
			aArray = new string[8];
			aArray[0] = itsGameName;
			for (aIndex = 0; aIndex < 7; ++aIndex) {
				aArray[aIndex+1] = itsRecords[aIndex].ToString();
			}
			aString = string.Join(" ", aArray);
			PlayerPrefs.SetString(itsPrefsKey[itsGameId], aString);
		}
	}
	
	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
