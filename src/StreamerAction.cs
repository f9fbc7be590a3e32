/*
 * Counts down itsMaxLife bullet hits (type 5), then spawns its explosion at its position and
 * destroys itself. Phase 9 ignores hits that arrive before the destroy takes effect.
 */
using UnityEngine;

[System.Serializable]
public class StreamerAction : MonoBehaviour
{
	public GameObject	itsExplosion = null;

	public int			itsMaxLife  = 3;

	private int			itsLife = 0;
	private int			itsPhase;

	void Awake()
	{
		itsLife = itsMaxLife;
		itsPhase = 0;
	}

	void ObjectCollided(int theTargetType)
	{
		if((theTargetType == 5) && (itsPhase < 9))
		{
			if(1 < itsLife)	itsLife--;
			else
			{
				itsPhase = 9;
				Instantiate(itsExplosion, transform.position, Quaternion.identity);
				Destroy(gameObject);
			}
		}
	}
}
