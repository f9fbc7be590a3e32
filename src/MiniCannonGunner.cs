/*
 * Fires a seven-bullet fan through a shared BulletManager, in pairs of bursts 0.10 s apart,
 * repeating every itsInterval. The first instance's Start fills the static tables for all
 * instances. Each instance's Start turns the offsets into fixed world emit positions.
 */
using UnityEngine;
using System;

[Serializable]
public class MiniCannonGunner : MonoBehaviour
{
	// static var
	static BulletManager itsBulletManager;
	static Vector3[] itsOffset;
	static Vector3[] itsVelocity;
	static float itsSize;
	static float itsEnergy;
	static Color itsColor;

	// original
	public float itsInterval;

	// work
	Transform itsTransform;
	Vector3[] itsEmitPosition;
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
		float theAngle = 0.0f;
		Vector3 theDirection = new Vector3(0, 0, 0);
		int i = 0;

		if (!itsBulletManager) {
			itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
			itsOffset        = new Vector3[7];
			itsVelocity      = new Vector3[7];
			for (i = 0; i < 7; i++) {
				// Angles run from 177° to 183° in 1° steps, pointing left; the velocities stay in
				// world space.
				theAngle             = (177 + i) * Mathf.Deg2Rad;
				theDirection         = new Vector3(Mathf.Cos(theAngle), Mathf.Sin(theAngle), 0);
				itsOffset[i]         = theDirection * 0.10f;
				// Speed drops with distance from the middle shot: i=3 gives 5, and i=0 or 6 gives
				// 5 × 0.991 = 4.955.
				itsVelocity[i]       = theDirection * 5 * (1.00f - Mathf.Pow(i - 3, 2) * 0.001f); // more far more slow
			}
			itsSize    = 0.15f;
			itsEnergy  = 3.0f;
			itsColor   = new Color(1, 1, 0);
		}
		itsEmitPosition    = new Vector3[7];
		for (i = 0; i < 7; i++) {
			itsEmitPosition[i] = itsTransform.TransformPoint(itsOffset[i]);
		}
	}

	public virtual void Update()
	{
		if (Time.time > itsFireTime) {
			SingleShot(0);
			SingleShot(1);
			SingleShot(2);
			SingleShot(3);
			SingleShot(4);
			SingleShot(5);
			SingleShot(6);
			if (itsFireCountShort == 0) {
				itsFireCountShort = 1;
				// The second burst is timed from the scheduled time, not the current frame.
				itsFireTime = itsFireTime + 0.10f;
			} else {
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
			}
		}
	}

	void SingleShot(int theIndex)
	{
		// Passes this burst's scheduled time, read before Update changes itsFireTime.
		itsBulletManager.SingleShot(itsEmitPosition[theIndex], itsVelocity[theIndex], itsSize, itsEnergy + UnityEngine.Random.Range(0.0f, 0.125f), itsColor, itsFireTime, true);
	}

}
