/*
 * Runs three independent bullet streams, each with its own fire time and burst counter. All three
 * stay idle until BossAwake staggers their start by 0.5, 0.6 and 0.7 s. Stream 0 fires single
 * bullets along -x, stream 1 fires a five-bullet fan from velocity entries 1 to 5, and stream 2 a
 * seven-bullet fan from entries 6 to 12. Offsets are added to the world position without rotation,
 * and the static tables are filled once by the first instance to start.
 */
using UnityEngine;

[System.Serializable]
public class BossShellGunner : MonoBehaviour
{
	/// <summary>
	/// Pause in seconds after each burst, indexed by stream 0, 1 and 2.
	/// </summary>
	public float[] itsInterval	= new float[3];

	private static	BulletManager	itsBulletManager;
	private static	Vector3[]		itsOffset;
	private static	Vector3[]		itsVelocity;
	private static	float[]			itsSize;
	private static	float[]			itsEnergy;
	private static	Color[]			itsColor;

	private			Transform		itsTransform;
	private			int[]			itsFireCountShort;
	private			float[]			itsFireTime;
	private			bool			isCeiling;


	public void Awake ()
	{
		itsTransform		 = transform;
		itsFireCountShort	 = new int[3];
		itsFireCountShort[0] = 0;
		itsFireCountShort[1] = 0;
		itsFireCountShort[2] = 0;
		itsFireTime			 = new float[3];
		itsFireTime[0]		 = Mathf.Infinity;
		itsFireTime[1]		 = Mathf.Infinity;
		itsFireTime[2]		 = Mathf.Infinity;
	// for which you are attached, ceiling or floor
		isCeiling			 = 90 < Vector3.Angle (itsTransform.up, Vector3.up);
	}


	public void Start ()
	{
		if (!itsBulletManager) {
			itsBulletManager	= GameObject.Find ("BulletEmitter").GetComponent<BulletManager>();

			itsOffset	= new Vector3[3];
			itsOffset[0]	= new Vector3 (-1.15f, 0.22f, 0);
			itsOffset[1]	= new Vector3 (-1.25f, 0.60f, 0);
			itsOffset[2]	= new Vector3 (-1.10f, -0.5f, 0);

			itsVelocity	= new Vector3[13];
			itsVelocity[0]	= new Vector3 (-10.0f,    0, 0);			// cover-straight
			itsVelocity[1]	= new Vector3 ( -7.30836f, -3.25389f, 0);
			itsVelocity[2]	= new Vector3 ( -7.65044f, -2.33900f, 0);
			itsVelocity[3]	= new Vector3 ( -7.87846f, -1.38919f, 0);
			itsVelocity[4]	= new Vector3 ( -7.98904f, -0.41869f, 0);
			itsVelocity[5]	= new Vector3 ( -7.98051f,  0.55805f, 0);
			itsVelocity[6]	= new Vector3 ( -7.85302f, -1.52647f, 0);
			itsVelocity[7]	= new Vector3 ( -7.98051f, -0.55805f, 0);
			itsVelocity[8]	= new Vector3 ( -7.98904f,  0.41869f, 0);
			itsVelocity[9]	= new Vector3 ( -7.87846f,  1.38919f, 0);
			itsVelocity[10]	= new Vector3 ( -7.65044f,  2.33900f, 0);
			itsVelocity[11]	= new Vector3 ( -7.30836f,  3.25389f, 0);
			itsVelocity[12]	= new Vector3 ( -6.85734f,  4.12030f, 0);

			itsSize		= new float[3];
			itsSize[0]	= 0.15f;
			itsSize[1]	=  0.25f;
			itsSize[2]	=  0.25f;
			itsEnergy		= new float[3];
			itsEnergy[0]	= 2.0f;
			itsEnergy[1]	= 1.0f;
			itsEnergy[2]	= 1.0f;
			itsColor	= new Color[3];
			itsColor[0]	= new Color (1.0f, 0.8f, 0.6f);
			itsColor[1]	= new Color (1.0f, 0.8f, 0);
			itsColor[2]	= new Color (1.0f, 0.8f, 0);
		}
	}


	public void Update ()
	{
		Vector3	aEmitPosition;
		int		aArraySub;

		aEmitPosition	= itsTransform.position;

		// Counts 0 to 8 schedule the next bullet 0.03 s later, so a burst is ten bullets before
		// the itsInterval[0] pause. Each bullet's energy gets up to 0.125 added at random.
		if (Time.time > itsFireTime[0]) {	// if ready
			itsBulletManager.SingleShot (aEmitPosition + itsOffset[0], itsVelocity[0], itsSize[0], itsEnergy[0] + Random.Range (0.0f, 0.125f), itsColor[0], 0, true);

			if (9 > itsFireCountShort[0]) {
				itsFireCountShort[0]++;
				// The next time is measured from Time.time, so a late frame pushes back the rest
				// of the burst.
				itsFireTime[0]			= Time.time + 0.03f;
			} else {
				itsFireCountShort[0]	= 0;
				itsFireTime[0]			= Time.time + itsInterval[0];
			}
		}

		if (Time.time > itsFireTime[1]) {	// if ready
			for (aArraySub = 1; 6 > aArraySub; aArraySub++) {	// cover-ceiling
				itsBulletManager.SingleShot (aEmitPosition + itsOffset[1], itsVelocity[aArraySub], itsSize[1], itsEnergy[1] + Random.Range (0.0f, 0.125f), itsColor[1], 0, true);
			}

			// Counts 0 to 3 fire again after 0.04 s, so each burst is five fans, 25 bullets in
			// all.
			if (4 > itsFireCountShort[1]) {
				itsFireCountShort[1]++;
				itsFireTime[1]			= Time.time + 0.04f;
			} else {
				itsFireCountShort[1]	= 0;
				itsFireTime[1]			= Time.time + itsInterval[1];
			}
		}

		if (Time.time > itsFireTime[2]) {	// if ready
			for (aArraySub = 6; 13 > aArraySub; aArraySub++) {	// cover-floor
				itsBulletManager.SingleShot (aEmitPosition + itsOffset[2], itsVelocity[aArraySub], itsSize[2], itsEnergy[2] + Random.Range (0.0f, 0.125f), itsColor[2], 0, true);
			}

			// Uses the same five-fan burst as stream 1, here 35 bullets because each fan has seven
			// entries.
			if (4 > itsFireCountShort[2]) {
				itsFireCountShort[2]++;
				itsFireTime[2]			= Time.time + 0.04f;
			} else {
				itsFireCountShort[2]	= 0;
				itsFireTime[2]			= Time.time + itsInterval[2];
			}
		}
	}


	public void BossAwake ()
	{
		itsFireTime[0] = Time.time + 0.5f;
		itsFireTime[1] = Time.time + 0.6f;
		itsFireTime[2] = Time.time + 0.7f;
	}
}
