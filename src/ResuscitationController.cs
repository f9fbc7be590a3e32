/*
 * After itsDelay seconds, spawns one copy of itsObject at this object's position.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ResuscitationController : MonoBehaviour
{
	public GameObject		itsObject;
	public float			itsDelay;

	public IEnumerator Start()
	{
		yield return new WaitForSeconds(itsDelay);
		Instantiate( itsObject, transform.position, Quaternion.identity );
	}
}
