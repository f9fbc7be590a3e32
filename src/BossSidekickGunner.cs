/*
 * Fires volleys from five emitters spaced along a line, with all five bullets in a volley sharing
 * one world-space velocity. Emitter positions and direction are converted to world space once in
 * Start, so later movement of the object does not shift the shots. The gunner stays idle while
 * itsFireTime is infinite and starts one second after BossAwake. Each burst is three volleys 0.1 s
 * apart followed by an itsInterval pause.
 */
using UnityEngine;

[System.Serializable]
public class BossSidekickGunner : MonoBehaviour
{
	public float itsInterval;	// shot interval [s]

	private static	BulletManager	itsBulletManager;
	private static	Vector3[]		itsOffset;
	private static	Vector3			itsVelocity;
	private static	float			itsSize;
	private static	float			itsEnergy;
	private static	Color			itsColor;

	private			Transform		itsTransform;
	private			Vector3[]		itsEmitPosition;
	private			Vector3			itsEmitVelocity;
	private			int				itsFireCountShort;
	private			float			itsFireTime;


	public void Awake ()
	{
		itsTransform		 = transform;
		itsFireCountShort	 = 0;
		itsFireTime			 = Mathf.Infinity;
	}


	public void Start ()
	{
		// A non-null static manager means another instance has already filled the shared tables.
		if (!itsBulletManager) {
			itsBulletManager	= GameObject.Find ("BulletEmitter").GetComponent<BulletManager>();
			itsOffset	= new Vector3[5];
			itsOffset[0]	= new Vector3 ( 0.25f, 0.075f, 0);
			itsOffset[1]	= new Vector3 (0.125f, 0.075f, 0);
			itsOffset[2]	= new Vector3 (0,      0.075f, 0);
			itsOffset[3]	= new Vector3 (-0.125f, 0.075f, 0);
			itsOffset[4]	= new Vector3 (-0.25f, 0.075f, 0);
			// The velocity is local up at 5 units per second. TransformDirection only rotates it
			// and keeps its length.
			itsVelocity	= new Vector3 (0, 5, 0);	// m/s
			itsSize		=   0.2f;	// radius [m]
			itsEnergy		=   1.0f;	// J
			itsColor		= new Color (1.0f, 0.8f, 0);
		}
		// calculate world-coordinated emit-or-fire-position
		// 5 emitters are fixed on the range that it doesn't move in game-play, from Start to End
		itsEmitPosition		= new Vector3[5];
		itsEmitPosition[0]	= itsTransform.TransformPoint (itsOffset[0]);
		itsEmitPosition[1]	= itsTransform.TransformPoint (itsOffset[1]);
		itsEmitPosition[2]	= itsTransform.TransformPoint (itsOffset[2]);
		itsEmitPosition[3]	= itsTransform.TransformPoint (itsOffset[3]);
		itsEmitPosition[4]	= itsTransform.TransformPoint (itsOffset[4]);
		// calculate world-coordinated emit-or-fire-velocity
		itsEmitVelocity		= itsTransform.TransformDirection (itsVelocity);
	}


	public void Update ()
	{
		if (Time.time > itsFireTime) {
			// emit it
			// straight-shot
			// speed [m/s] = speed [m / (1/s)] = speed [m/s]
			itsBulletManager.SingleShot (itsEmitPosition[0], itsEmitVelocity, itsSize, itsEnergy, itsColor, itsFireTime, true);
			itsBulletManager.SingleShot (itsEmitPosition[1], itsEmitVelocity, itsSize, itsEnergy, itsColor, itsFireTime, true);
			itsBulletManager.SingleShot (itsEmitPosition[2], itsEmitVelocity, itsSize, itsEnergy, itsColor, itsFireTime, true);
			itsBulletManager.SingleShot (itsEmitPosition[3], itsEmitVelocity, itsSize, itsEnergy, itsColor, itsFireTime, true);
			itsBulletManager.SingleShot (itsEmitPosition[4], itsEmitVelocity, itsSize, itsEnergy, itsColor, itsFireTime, true);

			// Trace: counts 0 and 1 add 0.1 s to the planned time. The third volley sees count 2,
			// resets it and waits itsInterval from now, for 15 bullets per burst.
			if (2 > itsFireCountShort) {	// quick-shot
				itsFireCountShort++;
				itsFireTime		+= 0.1f;
			} else {	// interval-shot
				itsFireCountShort	= 0;
				itsFireTime			= Time.time + itsInterval;
			}
		}
	}


	public void BossAwake ()
	{
		itsFireTime = Time.time + 1.0f;
	}
}
