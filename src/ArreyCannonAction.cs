/*
 * Takes damage from type-5 collisions and, once its life is spent, spawns an explosion and
 * destroys its object. Phase 9 makes any later call do nothing.
 */
using UnityEngine;

[System.Serializable]
public class ArreyCannonAction : MonoBehaviour
{
	public int itsMaxLife;
	public GameObject itsExplosion;

	private int			itsLife;
	private int		itsPhase;


	public void Awake ()
	{
		itsLife = itsMaxLife;
		itsPhase = 0;
	}


	public void ObjectCollided (int theTargetType)
	{
		if (5 == theTargetType && 9 > itsPhase) {	// if target is Player
			// With itsMaxLife 3, hits leave 2 and then 1, and the third hit destroys the object. A
			// value of 1 or less dies on the first hit.
			if (1 < itsLife) {	// if still alive
				itsLife--;	// damage it
			} else {
				itsPhase = 9;	// destroy
				Object.Instantiate (itsExplosion, transform.position, Quaternion.identity);
				Destroy (gameObject);
			}
		}
	}// ObjectCollided
}
