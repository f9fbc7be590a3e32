/*
 * Breaks on any collision, whatever the target type, and spawns an explosion. The first shield to
 * break while BossKernelAction's static request is set broadcasts BossAwake through its parent's
 * hierarchy.
 */
using UnityEngine;

[System.Serializable]
public class BossShieldAction : MonoBehaviour
{
	public GameObject itsExplosion;

	public static bool	itsMessageRequest;

	private int			itsPhase;


	public void Awake ()
	{
		itsPhase = 0;
	}


	public void ObjectCollided (int theTargetType)
	{
		if (9 > itsPhase) {	// if kernel is not dead
			itsPhase = 9;	// destroy

			Object.Instantiate (itsExplosion, transform.position, Quaternion.identity);

			if (itsMessageRequest) {
				itsMessageRequest = false;
				transform.parent.BroadcastMessage ("BossAwake", SendMessageOptions.DontRequireReceiver);
			}

			Destroy (gameObject);
		}
	}
}
