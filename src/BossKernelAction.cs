/*
 * Drives the boss core. In Start it spawns a shell at its own position under the same parent,
 * moves itself inside that shell, and sets the shield's BossAwake request flag. While the shell
 * exists, the kernel copies the shell's velocity; once the shell is gone it swaps face planes and
 * coasts to a stop. Its own destruction starts the player's GameClear coroutine and broadcasts
 * BossDead through the original parent's hierarchy.
 */
using UnityEngine;

[System.Serializable]
public class BossKernelAction : MonoBehaviour
{
	public int itsMaxLife;
	public GameObject itsShell;
	public GameObject itsExplosion;

	private static GamePlayerController	itsPlayerController;

	private		Transform	itsTransform;
	private		Transform	itsHub;
	private int			itsLife;
	private int		itsPhase;
	private		GameObject	itsShellInstance;
	private		Vector3		itsVelocity;


	public void Awake ()
	{
		itsTransform	= transform;
		itsLife			= itsMaxLife;
		itsPhase		= 0;
		itsVelocity		= Vector3.zero;
	}


	public void Start ()
	{
		if (!itsPlayerController) {
			itsPlayerController	= GameObject.FindWithTag ("Player").GetComponent<GamePlayerController>();
		}
		itsHub				= itsTransform.parent;
		itsShellInstance	= (GameObject)Object.Instantiate (itsShell, itsTransform.position, Quaternion.identity);
		itsShellInstance.transform.parent	= itsHub;
		// Being parented under the shell makes the kernel follow the shell's motion until the
		// shell hands it back to the hub.
		itsTransform.parent	= itsShellInstance.transform;
		BossShieldAction.itsMessageRequest	= true;
		itsPhase	= 1;
	}


	public void Update ()
	{
		switch (itsPhase) {
		case 1:
			if (!itsShellInstance) {	// if shell eliminated
				itsPhase	= 2;
				itsTransform.Find ("FacePlane2").renderer.enabled	= true;
				itsTransform.Find ("FacePlane1").renderer.enabled	= false;
				itsTransform.Translate (itsVelocity * Time.deltaTime);
			} else {
				itsVelocity	= itsShellInstance.rigidbody.velocity;
			}
			break;
		case 2:
			itsTransform.Translate (itsVelocity * Time.deltaTime);
			// Velocity shrinks by 1.4 times the frame time each frame. At 0.02 s per frame it
			// keeps 97.2 percent, and phase 3 begins once its magnitude drops below 0.01.
			itsVelocity	*= (1 - 1.4f * Time.deltaTime);
			if (0.01f > itsVelocity.magnitude) {
				itsPhase	= 3;
			}
			break;
		}
	}


	public void ObjectCollided (int theTargetType)
	{
		if (5 == theTargetType && 9 > itsPhase) {	// if target is Player
			if (1 < itsLife) {	// if still alive
				itsLife--;	// damage it
			} else {
				itsPhase	= 9;	// destroy

				if (itsPlayerController) {
					itsPlayerController.StartCoroutine_Auto (itsPlayerController.GameClear ());
				}

				itsHub.BroadcastMessage ("BossDead", SendMessageOptions.DontRequireReceiver);

				Object.Instantiate (itsExplosion, itsTransform.position, Quaternion.identity);
				Destroy (gameObject);
			}
		}
	}// ObjectCollided
}
