using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossCoveringAction : MonoBehaviour
{
	public int itsMaxLife;
	public GameObject itsExplosion;

	private int itsLife;
	private int itsPhase;


	public void Awake ()
	{
		itsLife = itsMaxLife;
		itsPhase = 0;
	}


	public IEnumerator Start ()
	{
		itsPhase = 1;	// touch-skill waiting
		while (itsPhase == 1) {
			yield return new WaitForSeconds (0.2f);
		}

		// Random delay of 0.1 to 0.4 s staggers the explosions of several covering parts.
		yield return new WaitForSeconds (Random.Range (0.1f, 0.4f));
	 	// Recheck after the wait, because ObjectCollided may have destroyed it meanwhile.
	 	if (9 > itsPhase) {	// if boss is not dead
			itsPhase = 9;	// destroy

			Object.Instantiate (itsExplosion, transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}


	public void ObjectCollided (int theTargetType)
	{
		if (5 == theTargetType && 9 > itsPhase) {	// if target is Player
			// Life counts down to 1, then the next hit destroys it, so itsMaxLife hits are needed
			// in total; a value of 0 or 1 dies on the first hit.
			if (1 < itsLife) {	// if still alive
				itsLife--;	// damage it
			} else {
				itsPhase = 9;	// destroy

				Object.Instantiate (itsExplosion, transform.position, Quaternion.identity);
				Destroy (gameObject);
			}
		}
	}// ObjectCollided


	public void BossDead ()
	{
		// Only phase 1 reacts, so a part that is already dying or dead ignores repeat broadcasts.
		if (1 == itsPhase) {
			itsPhase = 2;	// skill off
		}
	}
}
