/*
 * Uses the same hit-counting death as the other cannon parts: each type-5 collision costs one
 * life, and the last one spawns an explosion and destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class BackCannonAction : MonoBehaviour
{
	public int itsMaxLife;
	public GameObject itsExplosion;

	private int itsLife;
	private int			itsPhase;


	public void Awake ()
	{
		itsLife = itsMaxLife;
		itsPhase = 0;
	}


	public void ObjectCollided (int theTargetType)
	{
		if (5 == theTargetType && 9 > itsPhase) {	// if target is Player
			if (1 < itsLife) {	// if still alive
				itsLife--;	// damage it
			} else {
				itsPhase = 9;	// destroy
				// The explosion is placed 0.2 units against the object's local right axis rather
				// than at its centre.
				Object.Instantiate (itsExplosion, transform.position - transform.right * 0.2f, Quaternion.identity);
				Destroy (gameObject);
			}
		}
	}// ObjectCollided
}
