using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossSidekickAction : MonoBehaviour
{
	public int itsMaxLife;
	public GameObject itsExplosion;

	private int itsLife;
	private int	itsPhase;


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

		yield return new WaitForSeconds (Random.Range (0.2f, 0.5f));
	 	// Recheck, because a hit may have destroyed it during the wait.
	 	if (9 > itsPhase) {	// if boss is not dead
			itsPhase = 9;	// destroy

			Object.Instantiate (itsExplosion, transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}


	public void ObjectCollided (int theTargetType)
	{
		if (5 == theTargetType && 9 > itsPhase) {	// if target is Player
			// itsMaxLife hits are needed in total; a value of 0 or 1 dies on the first.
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
		if (1 == itsPhase) {
			itsPhase = 2;	// skill off
		}
	}
}
