/*
 * Counts type-5 hits down from itsMaxLife; the hit that finds life at 1 or less spawns
 * itsExplosion and destroys the object, and phase 9 stops repeats.
 */
using UnityEngine;
using System;

[Serializable]
public class MultiCannonAction : MonoBehaviour
{
	// original
	public int itsMaxLife;
	public GameObject itsExplosion = null;

	// work
	int itsLife;
	int itsPhase;

	public virtual void Awake()
	{
		itsLife = itsMaxLife;
		itsPhase = 0;
	}

	public virtual void ObjectCollided(int theTargetType)
	{
		if (theTargetType == 5 && itsPhase < 9) {
			if (itsLife > 1) {
				itsLife--;
			} else {
				itsPhase = 9;
				Instantiate(itsExplosion, transform.position, Quaternion.identity);
				Destroy(gameObject);
			}
		}
	}

}
