/*
 * Turns a text scenario into a grid of prefab instances and gives the player controller its start
 * cell. FieldGenerate reads one character per cell, maps it to a prefab through GetPrefab, and
 * parents every instance to a new hub object. FieldClear destroys that hub and broadcasts
 * FieldClear to the object named FieldMisc. Start must run before FieldGenerate, because the
 * controller and FieldMisc are looked up there.
 */
using System;
using UnityEngine;

[Serializable]
public class FieldObjectsGenerator : MonoBehaviour
{
	public GameObject[] itsFieldObject;

	public GameObject itsBarrierBlock;

	private Transform itsTransform;

	private GamePlayerController itsPlayerController;

	private GameObject itsFieldMisc;

	private GameObject itsHub;

	public virtual void Awake()
	{
		itsTransform = transform;
		itsHub = null;
	}

	public virtual void Start()
	{
		itsPlayerController = GameObject.FindWithTag("Player").GetComponent<GamePlayerController>();
		itsFieldMisc = GameObject.Find("FieldMisc");
	}

	public virtual void FieldGenerate(string theScenary)
	{
		Vector2 startPosition = Vector2.zero;
		// An empty separator array splits on any whitespace, so a row cannot contain spaces.
		// Consecutive whitespace yields empty tokens, and those still count as rows. Token 0 is
		// never read as a row.
		string[] lines = theScenary.Split(new char[0]);
		itsHub = new GameObject("FieldObjectsHub");
		Transform hubTransform = itsHub.transform;
		hubTransform.parent = itsTransform;
		// At most 32 rows are read, rows 1 through rowCount minus 1: row 1 becomes y = 31 and row
		// 32 becomes y = 0.
		int rowCount = Mathf.Min(lines.Length - 1, 33);
		int row = 1;
		while (row < rowCount)
		{
			int fieldY = 32 - row;
			int columnCount = Mathf.Min(lines[row].Length, 128);
			int column = 0;
			while (column < columnCount)
			{
				string objectKey = lines[row].Substring(column, 1);
				if (objectKey != ".")
				{
					if (objectKey == "0")
					{
						// A later 0 overrides an earlier one, and with no 0 the start stays at (0,
						// 0).
						startPosition = new Vector2(column, fieldY);
					}
					else
					{
						GameObject prefab = GetPrefab(objectKey);
						// Keys without a prefab leave the cell empty, and instances keep the
						// prefab's own rotation.
						if (prefab)
						{
							((GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(column, fieldY, 0f), prefab.transform.rotation)).transform.parent = hubTransform;
						}
					}
				}
				column++;
			}
			row++;
		}
		itsPlayerController.StartPosition(startPosition);
	}

	private GameObject GetPrefab(string theObjectKey)
	{
		GameObject result = null;
		switch (theObjectKey)
		{
		case "1":
			result = itsBarrierBlock;
			break;
		case "A":
			result = itsFieldObject[0];
			break;
		case "a":
			result = itsFieldObject[1];
			break;
		case "B":
			result = itsFieldObject[2];
			break;
		case "b":
			result = itsFieldObject[3];
			break;
		case "C":
			result = itsFieldObject[4];
			break;
		case "c":
			result = itsFieldObject[5];
			break;
		case "D":
			result = itsFieldObject[6];
			break;
		case "d":
			result = itsFieldObject[7];
			break;
		case "E":
			result = itsFieldObject[8];
			break;
		case "e":
			result = itsFieldObject[9];
			break;
		case "F":
			result = itsFieldObject[10];
			break;
		case "f":
			result = itsFieldObject[11];
			break;
		case "G":
			result = itsFieldObject[12];
			break;
		case "g":
			result = itsFieldObject[13];
			break;
		case "H":
			result = itsFieldObject[14];
			break;
		case "h":
			result = itsFieldObject[15];
			break;
		case "I":
			result = itsFieldObject[16];
			break;
		case "J":
			result = itsFieldObject[18];
			break;
		case "K":
			result = itsFieldObject[20];
			break;
		case "L":
			result = itsFieldObject[22];
			break;
		case "M":
			result = itsFieldObject[24];
			break;
		case "N":
			result = itsFieldObject[26];
			break;
		case "O":
			result = itsFieldObject[28];
			break;
		case "P":
			result = itsFieldObject[30];
			break;
		case "W":
			result = itsFieldObject[44];
			break;
		case "w":
			result = itsFieldObject[45];
			break;
		case "X":
			result = itsFieldObject[46];
			break;
		case "x":
			result = itsFieldObject[47];
			break;
		case "Y":
			result = itsFieldObject[48];
			break;
		case "y":
			result = itsFieldObject[49];
			break;
		case "Z":
			result = itsFieldObject[50];
			break;
		case "z":
			result = itsFieldObject[51];
			break;
		default:
			result = null;
			if (Application.isEditor)
			{
				print("Unknown ObjectKey " + theObjectKey);
			}
			break;
		}
		return result;
	}

	public virtual void FieldClear()
	{
		if (itsHub)
		{
			UnityEngine.Object.Destroy(itsHub);
		}
		if (itsFieldMisc)
		{
			itsFieldMisc.BroadcastMessage("FieldClear");
		}
	}
}
