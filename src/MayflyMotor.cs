/*
 * Drives one pooled flyer. Sortie places it and gives it a velocity, then FixedUpdate steers it
 * left at itsSpeed with a cosine vertical wobble. A collision with any type but 2 explodes it and
 * parks it at a base position set by Setup. Setup relies on Awake having cached the Transform.
 */
using UnityEngine;
using System;

[Serializable]
public class MayflyMotor : MonoBehaviour
{
	// original
	public float itsSpeed = 0.0f;
	public GameObject itsExplosion = null;

	// work
	Transform itsTransform;
	Rigidbody itsRigidbody;
	int itsOccurrenceId;
	int itsPhase;
	float itsStartTime;
	float itsSpeedAmp;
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
		Vector3 theAmbition;

		if (itsPhase == 1) {
			theAmbition = Vector3.zero;
			theAmbition.x = -itsSpeed;
			// The wobble amplitude is the launch velocity's y. For example, a y of 1.0 at 7 rad/s
			// gives a target that swings between +1 and -1 about every 0.9 s.
			theAmbition.y = Mathf.Cos((Time.time - itsStartTime) * 7.0f) * itsSpeedAmp;
			itsRigidbody.AddForce((theAmbition - itsRigidbody.velocity) * 10.0f);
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
		itsStartTime = Time.time;
		if (itsPhase == 1) {
			Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
			itsRigidbody.isKinematic = true;
		} else {
		}
		itsTransform.position = thePosition;
		itsRigidbody.isKinematic = false;
		itsRigidbody.velocity = theVelocity;
		itsSpeedAmp = theVelocity.y;
		itsPhase = 1;
	}

	public virtual void ObjectCollided(int theTargetType)
	{
		if (theTargetType != 2 && itsPhase < 2) {
			itsPhase = 2;
			Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
			itsRigidbody.isKinematic = true;
			itsTransform.position = itsBasePosition;
		} else {
		}
	}

}
