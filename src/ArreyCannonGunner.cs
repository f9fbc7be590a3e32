/*
 * Fires timed yellow bullets from five fixed points along a cannon edge through the shared
 * BulletManager. Start fills the class-wide shot settings once, for whichever instance starts
 * first, then converts this instance's offsets and velocity to world space a single time. Update
 * walks the five emitters 0.03 s apart and repeats that sweep five times 0.1 s apart. It then
 * waits itsInterval before the next cycle, giving 25 bullets per cycle, with the first one more
 * than 2 s after Awake.
 */
using UnityEngine;

[System.Serializable]
public class ArreyCannonGunner : MonoBehaviour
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
	private			int				itsEmitIndex;
	private			int				itsFireCountShort;
	private			float			itsFireTime;


	public void Awake ()
	{
		itsTransform		 = transform;
		itsEmitIndex		 = 0;
		itsFireCountShort	 = 0;
		itsFireTime			 = Time.time + 2.0f;
	}


	public void Start ()
	{
		// The static fields are shared by all instances, so a non-null manager means another
		// instance has already filled them.
		if (!itsBulletManager) {
			itsBulletManager	= GameObject.Find ("BulletEmitter").GetComponent<BulletManager>();
			// cannon edge, ship.up > 0
			itsOffset	= new Vector3[5];
			itsOffset[0]	= new Vector3 ( 0.209413f, 0.33807f, 0);
			itsOffset[1]	= new Vector3 ( 0.059413f, 0.33807f, 0);
			itsOffset[2]	= new Vector3 (-0.090587f, 0.33807f, 0);
			itsOffset[3]	= new Vector3 (-0.240587f, 0.33807f, 0);
			itsOffset[4]	= new Vector3 (-0.390587f, 0.33807f, 0);
			itsVelocity	= new Vector3 (-1.2941f, 4.8296f, 0);	// m/s	// theta=75 deg
			itsSize		=   0.12f;	// radius [m]
			itsEnergy		=   2.0f;	// J
			itsColor		= new Color (1.0f, 1.0f, 0);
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
		// One bullet fires per frame at most, with energy 2.0 plus up to 0.125 at random. The
		// short steps add to the planned time rather than to Time.time, so a late frame does not
		// stretch the gaps that follow.
		if (Time.time > itsFireTime) {
			// emit it
			// straight-shot
			// speed [m/s] = speed [m / (1/s)] = speed [m/s]
			itsBulletManager.SingleShot (itsEmitPosition[itsEmitIndex], itsEmitVelocity, itsSize, itsEnergy + Random.Range (0.0f, 0.125f), itsColor, itsFireTime, true);

			if (4 > itsEmitIndex) {	// ray-shot
				itsEmitIndex++;
				itsFireTime		+= 0.03f;
			} else {
				itsEmitIndex	= 0;	// blink-shot
				// Trace: after emitter 4 fires, the index returns to 0. Counts 0 to 3 add 0.1 s,
				// and the fifth sweep (count 4) resets the count and schedules Time.time +
				// itsInterval.
				if (4 > itsFireCountShort) {	// quick-shot
					itsFireCountShort++;
					itsFireTime		+= 0.1f;
				} else {	// interval-shot
					itsFireCountShort	= 0;
					itsFireTime			= Time.time + itsInterval;
				}
			}
		}
	}
}
