/*
 * Fires alternating volleys through a shared BulletManager from 21 emit points on an arc: five
 * volleys 0.05 s apart, then a pause of itsInterval. The first instance's Start builds the static
 * offset and velocity tables. Each instance's Start maps them into world space by its own
 * transform, once.
 */
using UnityEngine;
using System;

[Serializable]
public class MultiCannonGunner : MonoBehaviour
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
	Vector3[] itsEmitVelocity;
	int itsFireCountShort;
	float itsFireTime;

	public virtual void Awake()
	{
		itsTransform = transform;
		itsFireCountShort = 0;
		// The first volley comes 2 s after Awake.
		itsFireTime = Time.time + 2.0f;
	}

	public virtual void Start()
	{
		float theAngle = 0.00f;
		int i = 0;

		if (!itsBulletManager) {
			itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
			itsOffset        = new Vector3[21];
			itsVelocity      = new Vector3[21];
			for (i = 0; i < 21; i++) {
				// i=0 is 165°, i=10 is 135° and i=20 is 105°, in 3° steps; offsets lie 0.8 out, so
				// every velocity has speed 4.
				theAngle = (165 - i * 3) * Mathf.Deg2Rad;
				itsOffset[i]   = new Vector3(Mathf.Cos(theAngle) * 0.8f, Mathf.Sin(theAngle) * 0.8f, 0);
				itsVelocity[i] = itsOffset[i] * 5;
			}
			itsSize   = 0.10f;
			itsEnergy = 2.00f;
			itsColor  = new Color(1, 1, 0);
		}
		itsEmitPosition    = new Vector3[21];
		itsEmitVelocity    = new Vector3[21];
		for (i = 0; i < 21; i++) {
			itsEmitPosition[i] = itsTransform.TransformPoint(itsOffset[i]);
			itsEmitVelocity[i] = itsTransform.TransformDirection(itsVelocity[i]);
		}
	}

	public virtual void Update()
	{
		if (Time.time > itsFireTime) {
			// Counts 0 and 4 fire the nine even points 2 to 18. Counts 1 and 3 fire the ten odd
			// points 1 to 19. Count 2, through default, fires all eleven even points 0 to 20.
			switch (itsFireCountShort) {
			case 0:
			case 4:
				SingleShot( 2);
				SingleShot( 4);
				SingleShot( 6);
				SingleShot( 8);
				SingleShot(10);
				SingleShot(12);
				SingleShot(14);
				SingleShot(16);
				SingleShot(18);
				break;
			case 1:
			case 3:
				SingleShot( 1);
				SingleShot( 3);
				SingleShot( 5);
				SingleShot( 7);
				SingleShot( 9);
				SingleShot(11);
				SingleShot(13);
				SingleShot(15);
				SingleShot(17);
				SingleShot(19);
				break;
			default:
				SingleShot( 0);
				SingleShot( 2);
				SingleShot( 4);
				SingleShot( 6);
				SingleShot( 8);
				SingleShot(10);
				SingleShot(12);
				SingleShot(14);
				SingleShot(16);
				SingleShot(18);
				SingleShot(20);
				break;
			}
			// Count 4 fires and then resets, so each cycle has five volleys.
			if (itsFireCountShort < 4) {
				itsFireCountShort++;
				itsFireTime = Time.time + 0.05f;
			} else {
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
			}
		} else {
		}
	}

	void SingleShot(int theIndex)
	{
		itsBulletManager.SingleShot(itsEmitPosition[theIndex], itsEmitVelocity[theIndex], itsSize, itsEnergy + UnityEngine.Random.Range(0.0f, 0.125f), itsColor, 0, true);
	}

}
