/*
 * Moves the object up and back along its own up axis in a loop that FixedUpdate runs by
 * itsMovePhase, changing drag between stages. It counts type-5 hits like the other enemies. The
 * push direction is fixed in Awake and the start position in Start.
 */
using UnityEngine;
using System;

[Serializable]
public class PeekabooMotor : MonoBehaviour
{
	// original
	public int itsMaxLife;
	public GameObject itsExplosion = null;

	// work
	Transform itsTransform;
	Rigidbody itsRigidbody;
	Vector3 itsStartPosition;
	Vector3 itsMoveSpeed;
	int itsLife;
	int itsPhase;
	int itsMovePhase;
	float itsWaitTime;
	
	public virtual void Awake()
	{
		itsTransform = transform;
		itsRigidbody = rigidbody;
		itsMoveSpeed = itsTransform.up * 5;
		itsLife = itsMaxLife;
		itsPhase = 0;
		itsMovePhase = 0;
		itsWaitTime = Time.time + 3.0f;
	}
	
	public virtual void Start()
	{
		itsStartPosition = itsTransform.position;
		itsPhase = 1;
	}

	public virtual void FixedUpdate()
	{
		float theDiffY = 0.00f;
		
		// The start position in local space: a negative y means the body sits above it along up,
		// e.g. -1.2 after rising 1.2 units at unit scale.
		theDiffY = itsTransform.InverseTransformPoint(itsStartPosition).y;
		switch (itsMovePhase) {
		case 0:
			if (Time.time < itsWaitTime) {
				itsRigidbody.AddForce((itsStartPosition - itsTransform.position) * 0.5f);
			} else {
				itsMovePhase = 1;
				itsRigidbody.drag = 0;
			}
			break;
		case 1:
			if (theDiffY > -1.2f) {
				// A force of 5 × (1 − local up speed) drives the up speed toward 1; phase 3 uses
				// −1 to come back down.
				itsRigidbody.AddForce(itsMoveSpeed * (1.00f - itsTransform.InverseTransformDirection(itsRigidbody.velocity).y));
			} else {
				itsMovePhase = 2;
				itsRigidbody.drag = 5;
			}
			break;
		case 2:
			// Stages 2 and 4 wait for the world y speed to fall below 0.1 under raised drag.
			if (Mathf.Abs(itsRigidbody.velocity.y) < 0.1f) {
				itsMovePhase = 3;
				itsRigidbody.drag = 0;
			} else {
			}
			break;
		case 3:
			if (theDiffY < -0.12f) {
				itsRigidbody.AddForce(itsMoveSpeed * (-1.00f - itsTransform.InverseTransformDirection(itsRigidbody.velocity).y));
			} else {
				itsMovePhase = 4;
				itsRigidbody.drag = 10;
			}
			break;
		case 4:
			if (Mathf.Abs(itsRigidbody.velocity.y) < 0.1f) {
				itsMovePhase = 0;
				itsWaitTime = Time.time + 1.0f;
			} else {
			}
			break;
		default:
			break;
		}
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
