/*
 * Fires short aimed bursts at the Player-tagged object, staying idle while itsFireTime is infinite
 * until BossAwake arms it. At the start of each burst, Update checks range, angle and line of
 * sight. If all three pass, it fires three shots 0.05 s apart with one aimed velocity; otherwise
 * it fires nothing and waits itsInterval. The shot settings and the target are static and are
 * filled by the first instance to start.
 */
using UnityEngine;

[System.Serializable]
public class BossCoveringGunner : MonoBehaviour
{
	public float itsInterval;	// position-finding aimed-shot interval [s]

	private static	BulletManager	itsBulletManager;
	private static	Transform		itsTargetTransform;
	private static	float			itsSpeed;
	private static	float			itsSize;
	private static	float			itsEnergy;
	private static	Color			itsColor;

	private			Transform		itsTransform;
	private			Vector3			itsEmitPosition;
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
		if (!itsBulletManager) {
			itsBulletManager	= GameObject.Find ("BulletEmitter").GetComponent<BulletManager>();
			itsTargetTransform	= GameObject.FindWithTag ("Player").transform;
			itsSpeed		=  15.0f;
			itsSize			=   0.2f;
			itsEnergy		=   0.7f;
			itsColor		= new Color (1.0f, 0.8f, 0);
		}
		itsEmitPosition		= itsTransform.position;
		itsEmitVelocity		= -Vector3.right * 10;
	}


	public void Update ()
	{
		Vector3	aTargetDirection;
		var aHit		= new RaycastHit();
		var aDeclination	= 0.0f;
		var aTheta			= 0.0f;
		var aAimed			= false;

		if (Time.time > itsFireTime) {
			if (0 == itsFireCountShort) {
				aAimed			= false;
				itsEmitPosition	= itsTransform.position;
				// find the free direction closest to the target
				aTargetDirection	= itsTargetTransform.position - itsEmitPosition;
				// Aims only when the target is under 10 units away and within 30 degrees of -x,
				// and a sphere cast of radius 0.4 along that line first hits something lying
				// within 0.1 of the target. A hit on any other collider cancels the shot.
				if (10 > aTargetDirection.magnitude) {
					aDeclination		= Vector3.Angle (aTargetDirection, -Vector3.right);
					if (30 > aDeclination) {
						if (Physics.SphereCast (itsEmitPosition, 0.4f, aTargetDirection, out aHit, aTargetDirection.magnitude)) {
							if (0.1f > (aHit.transform.position - itsTargetTransform.position).magnitude) {
								aAimed		= true;
								// Vector3.Angle is unsigned, so the sign of y picks the side. A
								// target 20 degrees off and above gives 160 degrees, a velocity of
								// about (-14.1, 5.1, 0) at speed 15.
								if (0 < aTargetDirection.y) {
									aTheta	= (180 - aDeclination) * Mathf.Deg2Rad;	// upper part
								} else {
									aTheta	= (180 + aDeclination) * Mathf.Deg2Rad;	// lower part
								}
							}
						}
					}
				}
				if (aAimed) {
					itsEmitVelocity	= new Vector3 (Mathf.Cos (aTheta), Mathf.Sin (aTheta), 0) * itsSpeed;
				} else {
					itsEmitVelocity	= -Vector3.right * 10;	// forward straight
					// A count of 9 fails the 2 > count test below, so the burst ends at once with
					// no shot and the next attempt is itsInterval away.
					itsFireCountShort	= 9;	// save a little-time
				}
			} else {
				aAimed	= true;	// forward straight
			}

			if (aAimed) {	// aimed or not
				itsBulletManager.SingleShot (itsTransform.position, itsEmitVelocity, itsSize, itsEnergy, itsColor, itsFireTime, true);
			}
			if (2 > itsFireCountShort) {
				itsFireCountShort++;
				itsFireTime		+= 0.05f;
			} else {
				itsFireCountShort	= 0;
				itsFireTime			= Time.time + itsInterval;
			}
		}
	}


	/// <summary>
	/// Arms the gunner: the first burst check happens one second after this call.
	/// </summary>
	public void BossAwake ()
	{
		itsFireTime = Time.time + 1.0f;
	}
}
