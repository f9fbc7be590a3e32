/*
 * Moves the boss shell up and down within 1.55 units of its start height once BossAwake sets
 * itsMovePhase to 1. The shell is destroyed when its life runs out, or 0.2 s after its kernel
 * child disappears. FixedUpdate cycles four move phases: push up, brake with drag, push down,
 * brake again. ObjectCollided hands the kernel back to the shell's parent before destroying, so
 * the kernel is not destroyed along with its parent.
 */
using UnityEngine;

[System.Serializable]
public class BossShellMotor : MonoBehaviour
{
	public int itsMaxLife;
	public GameObject itsExplosion;

	private		Transform	itsTransform;
	private		Rigidbody	itsRigidbody;
	private		Transform	itsKernelTransform;
	private		Vector3		itsStartPosition;
	private		float		itsMoveRangeUp;
	private		float		itsMoveRangeDown;
	private		Vector3		itsMoveSpeed;
	private int			itsLife;
	private int		itsPhase;
	private int		itsMovePhase;
	private		float		itsLifeTime;


	public void Awake ()
	{
		itsTransform		= transform;
		itsRigidbody		= rigidbody;
		itsMoveSpeed		= Vector3.up * 5;
		itsLife				= itsMaxLife;
		itsPhase			= 0;
		itsMovePhase		= 0;
	}


	public void Start ()
	{
		// The kernel is found by name. A null result, or a kernel destroyed later, both read as
		// eliminated in Update.
		itsKernelTransform	= itsTransform.Find ("BossKernelPrefab(Clone)");
		itsStartPosition	= itsTransform.position;
		itsMoveRangeUp		= itsStartPosition.y + 1.55f;
		itsMoveRangeDown	= itsStartPosition.y - 1.55f;
		itsPhase			= 1;
	}


	public void Update ()
	{
		switch (itsPhase) {
		case 1:
			if (!itsKernelTransform) {	// if kernel eliminated
				itsPhase		= 2;
				itsLifeTime		= Time.time + 0.2f;		// -> 2 : death
			}
			break;
		case 2:
			if (Time.time > itsLifeTime) {
				itsPhase		= 9;	// destroy
				Object.Instantiate (itsExplosion, itsTransform.position, Quaternion.identity);
				Destroy (gameObject);
			}
			break;
		}
	}


	public void FixedUpdate ()
	{
		switch (itsMovePhase) {
		case 1:
			if (itsTransform.position.y < itsMoveRangeUp) {
				// The force is proportional to how far the upward speed is from 1. At rest it
				// pushes with 5, at speed 1 it pushes with 0, and above 1 it pulls back.
				itsRigidbody.AddForce (itsMoveSpeed * (1 - itsRigidbody.velocity.y));	// config speed
			} else {
				itsMovePhase		= 2;
				itsRigidbody.drag	= 2.0f;		// reduce speed or drag = drag
			}
			break;
		case 2:
			// Drag stays on until the upward speed falls to 0.1 or less, after which the downward
			// push begins.
			if (0.1f < itsRigidbody.velocity.y) {
			} else {
				itsMovePhase		= 3;
				itsRigidbody.drag	= 0;		// no reduce speed or drag = 0
			}
			break;
		case 3:
			if (itsMoveRangeDown < itsTransform.position.y) {
				itsRigidbody.AddForce (itsMoveSpeed * (-1 - itsRigidbody.velocity.y));	// config speed
			} else {
				itsMovePhase		= 4;
				itsRigidbody.drag	= 2.0f;		// reduce speed or drag = drag
			}
			break;
		case 4:
			if (-0.1f > itsRigidbody.velocity.y) {
			} else {
				itsMovePhase		= 1;
				itsRigidbody.drag	= 0;		// no reduce speed or drag = 0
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
				itsPhase		= 9;	// destroy
				if (itsKernelTransform) {	// it is on operation
					itsKernelTransform.parent	= itsTransform.parent;	// reset reference
					itsKernelTransform			= null;
				}
				Object.Instantiate (itsExplosion, itsTransform.position, Quaternion.identity);
				Destroy (gameObject);
			}
		}
	}


	public void BossAwake ()
	{
		itsMovePhase = 1;
	}
}
