/*
 * Fires bursts of three volleys 0.05 s apart, each volley three shots fanned at 60, 75 and 90
 * degrees around the gunner's local −X side. Each shot starts one unit from the centre and moves
 * outward along the same direction at 8 units per second. For example, (−6.9282, 4) has length 8.
 */
using UnityEngine;

[System.Serializable]
public class TriCannonGunner : MonoBehaviour
{
	public float itsInterval = 2;	// Set in Prefab

	private static BulletManager itsBulletManager = null;
	/// <summary>
	/// The offset and velocity tables are static and built only by the first instance.
	/// </summary>
	private static Vector3 [] itsOffset;
	private static Vector3 [] itsVelocity;
	private static float itsSize   = 0.2f;
	private static float itsEnergy = 2.5f;
	private static Color itsColor  = new Color(1, 1, 0) ;
	private Transform itsTransform = null;
	private Vector3 [] itsEmitPosition = null;
	private Vector3 [] itsEmitVelocity = null;
	private int itsFireCountShort;
	private float itsFireTime;

	void Awake()
	{
		itsTransform = transform;
		itsFireCountShort = 0;
		itsFireTime = Time.time + 2.0f;
	}

	void Start()
	{
		if(!itsBulletManager)
		{
			itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
			itsOffset = new Vector3[3];
			itsOffset[0] = new Vector3(-0.8660f		, 0.5000f	, 0.0f);	// sin60	cos60
			itsOffset[1] = new Vector3(-0.9659f		, 0.2588f	, 0.0f);	// sin75	cos75
			itsOffset[2] = new Vector3(-1.0000f		, 0.0000f	, 0.0f);	// sin90	cos90
			itsVelocity = new Vector3[3];
			itsVelocity[0] = new Vector3(-6.9282f	, 4.0000f	, 0.0f);	// sin60	cos60
			itsVelocity[1] = new Vector3(-7.7274f	, 2.0706f	, 0.0f);	// sin75	cos75
			itsVelocity[2] = new Vector3(-8.0000f	, 0.0000f	, 0.0f);	// sin90	cos90
			itsSize = 0.2f;
			itsEnergy = 2.5f;
			itsColor = new Color(1, 1, 0) ;
		}
		itsEmitPosition = new Vector3[3];
		// Emit points and velocities are turned into world space once at Start, so later movement
		// or rotation of the gunner is not followed.
		itsEmitPosition[0] = itsTransform.TransformPoint(itsOffset[0]);
		itsEmitPosition[1] = itsTransform.TransformPoint(itsOffset[1]);
		itsEmitPosition[2] = itsTransform.TransformPoint(itsOffset[2]);
		itsEmitVelocity = new Vector3[3];
		itsEmitVelocity[0] = itsTransform.TransformDirection(itsVelocity[0]);
		itsEmitVelocity[1] = itsTransform.TransformDirection(itsVelocity[1]);
		itsEmitVelocity[2] = itsTransform.TransformDirection(itsVelocity[2]);
	}

	void Update()
	{
		if(itsFireTime < Time.time)
		{
			// Passing the scheduled itsFireTime lets BulletManager move each shot forward by how
			// late this frame ran.
			itsBulletManager.SingleShot(itsEmitPosition[0], itsEmitVelocity[0], itsSize, itsEnergy + Random.Range(0.0f, 0.125f), itsColor, itsFireTime, true);
			itsBulletManager.SingleShot(itsEmitPosition[1], itsEmitVelocity[1], itsSize, itsEnergy + Random.Range(0.0f, 0.125f), itsColor, itsFireTime, true);
			itsBulletManager.SingleShot(itsEmitPosition[2], itsEmitVelocity[2], itsSize, itsEnergy + Random.Range(0.0f, 0.125f), itsColor, itsFireTime, true);
			if(itsFireCountShort < 2)
			{
				itsFireCountShort++;
				// Counts 0, 1 and 2 give three volleys; then the count resets and the next burst
				// waits itsInterval.
				itsFireTime += 0.05f;
			}
			else
			{
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
			}
		}
	}
}
