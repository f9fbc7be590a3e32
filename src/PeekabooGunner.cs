/*
 * Shoots three-bullet bursts at the object tagged Player when it is close, to the left and in line
 * of sight. Each cycle, count 0 aims; a failed aim sets the count to 9, which ends the cycle with
 * no shot. A good aim fires, then two more shots follow 0.03 s apart with the same velocity. The
 * BulletManager, the target and the bullet settings are static and set by the first instance's
 * Start.
 */
using UnityEngine;
using System;

[Serializable]
public class PeekabooGunner : MonoBehaviour
{
	// static var
	static BulletManager itsBulletManager;
	static Transform itsTargetTransform;
	static float itsSpeed;
	static float itsSize;
	static float itsEnergy;
	static Color itsColor;

	// original
	public float itsInterval;
	
	// work
	Transform itsTransform;
	Vector3 itsEmitPosition;
	Vector3 itsEmitVelocity;
	int itsFireCountShort;
	float itsFireTime;

	public virtual void Awake()
	{
		itsTransform = transform;
		itsFireCountShort = 0;
		itsFireTime = Time.time + 2.0f;
	}

	public virtual void Start()
	{
		if (!itsBulletManager) {
			itsBulletManager  = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
			itsTargetTransform = GameObject.FindWithTag("Player").transform;
			itsSpeed          = 12.0f;
			itsSize           = 0.25f;
			itsEnergy         = 1.25f;
			itsColor          = new Color(1, 1, 0);
		}
		itsEmitPosition    = itsTransform.position;
		itsEmitVelocity    = -Vector3.right * 10;
	}

	public virtual void Update()
	{
		Vector3 theDistance;
		float theRange = 0.00f;
		RaycastHit theHitInfo = default(RaycastHit);
		float theAngle = 0.00f;
		float theRadian = 0.00f;
		bool theTargetFlag = false;

		if (Time.time >= itsFireTime) {
			if (itsFireCountShort == 0) {
				theTargetFlag = false;
				itsEmitPosition   = itsTransform.position;
				theDistance = itsTargetTransform.position - itsEmitPosition;
				theRange = theDistance.magnitude;
				if (theRange < 15) {
					theAngle = Vector3.Angle(theDistance, -Vector3.right);
					// Aiming needs the target within 45° of straight left, and a 0.1-radius sphere
					// cast whose hit object sits within 0.1 of the target's position.
					if (theAngle < 45 && Physics.SphereCast(itsEmitPosition, 0.1f, theDistance, out theHitInfo, theRange)) {
						if ((theHitInfo.transform.position - itsTargetTransform.position).magnitude < 0.1f) {
							theTargetFlag = true;
							// Vector3.Angle is unsigned, so the sign of y picks the side. A target
							// at (-10, 5) gives 26.57°, then 153.43°, for a direction of (-0.894,
							// 0.447).
							if (theDistance.y > 0) {
								theRadian = (180 - theAngle) * Mathf.Deg2Rad;
							} else {
								theRadian = (180 + theAngle) * Mathf.Deg2Rad;
							}
						} else {
						}
					} else {
					}
				} else {
				}
				if (theTargetFlag) {
					itsEmitVelocity = new Vector3(Mathf.Cos(theRadian), Mathf.Sin(theRadian), 0) * itsSpeed;
				} else {
					itsEmitVelocity = -Vector3.right * 10;
					itsFireCountShort = 9;
				}
			} else {
				theTargetFlag = true;
			}
			if (theTargetFlag) {
				itsBulletManager.SingleShot(itsTransform.position, itsEmitVelocity, itsSize, itsEnergy, itsColor, 0, true);
			} else {
			}
			if (itsFireCountShort < 2) {
				itsFireCountShort++;
				itsFireTime = Time.time + 0.03f;
			} else {
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
			}
		} else {
		}
	}

}
