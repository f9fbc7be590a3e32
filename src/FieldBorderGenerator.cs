/*
 * Builds the fixed frame around a field that spans x 0 to 127 and y 0 to 31, and parents every
 * instance to this object. A ring of block prefabs sits one unit outside each field edge. The
 * outside prefab is placed further out, at the four corners and every 8 units along each side, so
 * each call adds 44 outside pieces and 320 blocks.
 */
using System;
using UnityEngine;

[Serializable]
public class FieldBorderGenerator : MonoBehaviour
{
	public GameObject itsBlock;

	public GameObject itsOutside;

	public virtual void Start()
	{
		((GameObject)UnityEngine.Object.Instantiate(itsOutside, new Vector3(-4.5f, -4.5f, 0f), Quaternion.identity)).transform.parent = transform;
		((GameObject)UnityEngine.Object.Instantiate(itsOutside, new Vector3(-4.5f, 35.5f, 0f), Quaternion.identity)).transform.parent = transform;
		((GameObject)UnityEngine.Object.Instantiate(itsOutside, new Vector3(131.5f, -4.5f, 0f), Quaternion.identity)).transform.parent = transform;
		((GameObject)UnityEngine.Object.Instantiate(itsOutside, new Vector3(131.5f, 35.5f, 0f), Quaternion.identity)).transform.parent = transform;
		int i = 0;
		while (i < 4)
		{
			// This gives y = 3.5, 11.5, 19.5 and 27.5 on the left and right sides.
			float offset = 3.5f + i * 8;
			((GameObject)UnityEngine.Object.Instantiate(itsOutside, new Vector3(-5.5f, offset, 0f), Quaternion.identity)).transform.parent = transform;
			((GameObject)UnityEngine.Object.Instantiate(itsOutside, new Vector3(132.5f, offset, 0f), Quaternion.identity)).transform.parent = transform;
			i++;
		}
		i = 0;
		while (i < 16)
		{
			// This gives x = 3.5 through 123.5, in steps of 8, along the bottom and top.
			float offset = 3.5f + i * 8;
			((GameObject)UnityEngine.Object.Instantiate(itsOutside, new Vector3(offset, -5.5f, 0f), Quaternion.identity)).transform.parent = transform;
			((GameObject)UnityEngine.Object.Instantiate(itsOutside, new Vector3(offset, 36.5f, 0f), Quaternion.identity)).transform.parent = transform;
			i++;
		}
		i = 0;
		// These are 32 blocks per side at x = -1 and x = 128, one for every field row.
		while (i < 32)
		{
			((GameObject)UnityEngine.Object.Instantiate(itsBlock, new Vector3(-1f, i, 0f), Quaternion.identity)).transform.parent = transform;
			((GameObject)UnityEngine.Object.Instantiate(itsBlock, new Vector3(128f, i, 0f), Quaternion.identity)).transform.parent = transform;
			i++;
		}
		i = 0;
		// These are rows y = -1 and y = 32 across all 128 columns, so the four corner cells such
		// as (-1, -1) get no block.
		while (i < 128)
		{
			((GameObject)UnityEngine.Object.Instantiate(itsBlock, new Vector3(i, -1f, 0f), Quaternion.identity)).transform.parent = transform;
			((GameObject)UnityEngine.Object.Instantiate(itsBlock, new Vector3(i, 32f, 0f), Quaternion.identity)).transform.parent = transform;
			i++;
		}
	}
}
