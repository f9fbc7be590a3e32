/*
 * Drives one pooled flyer with a fixed heading. Sortie picks a target velocity, and FixedUpdate
 * pulls the body toward it with gain 2. A hit from any type but 2, taken only while flying,
 * explodes it and parks it at the base set by Setup.
 */
using UnityEngine;
using System;

[Serializable]
public class PlanktonMotor : MonoBehaviour
{
	// original
	public float itsSpeed = 0.0f;
	public GameObject itsExplosion = null;

	// work
	Transform itsTransform;
	Rigidbody itsRigidbody;
	int itsOccurrenceId;
	int itsPhase;
	Vector3 itsFinalSpeed;
	Vector3 itsBasePosition;
	
	public virtual void Awake()
	{
		itsTransform = transform;
		itsRigidbody = rigidbody;
		itsOccurrenceId = -1;
		itsPhase = 0;
	}

	public virtual void FixedUpdate()
	{
		if (itsPhase == 1) {
			itsRigidbody.AddForce((itsFinalSpeed - itsRigidbody.velocity) * 2);
		} else {
		}
	}

	public virtual void Setup(int theId)
	{
		itsOccurrenceId = theId;
		itsBasePosition = itsTransform.position - Vector3.forward * (100 + itsOccurrenceId);
	}

	public virtual void Sortie(Vector3 thePosition, Vector3 theVelocity)
	{
		float theRadian = 0.00f;

		// Launching again while still flying explodes it first.
		if (itsPhase == 1) {
			Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
			itsRigidbody.isKinematic = true;
		} else {
		}
		// The angle swings within ±0.7854 rad with Time.time; at cos = 1 the target direction is
		// (-0.707, 0.707), up and to the left.
		theRadian = Mathf.Cos(Time.time * 7) * 0.7854f;
		itsFinalSpeed = new Vector3(-Mathf.Cos(theRadian), Mathf.Sin(theRadian), 0) * itsSpeed;
		itsTransform.position = thePosition;
		itsRigidbody.isKinematic = false;
		itsRigidbody.velocity = theVelocity;
		itsPhase = 1;
	}

	public virtual void ObjectCollided(int theTargetType)
	{
		if (theTargetType != 2 && itsPhase == 1) {
			itsPhase = 2;
			Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
			itsRigidbody.isKinematic = true;
			itsTransform.position = itsBasePosition;
		} else {
		}
	}

}
