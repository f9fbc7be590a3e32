/*
 * Fires bursts of seven straight leftward volleys from a column of 17 points 0.05 apart. Each
 * volley uses alternating even or odd points, so the rows interleave. Shots pass their scheduled
 * fire time, so BulletManager advances each shot by the frame lag since then.
 */
using UnityEngine;

[System.Serializable]
public class StreamerGunner : MonoBehaviour
{
	public float itsInterval = 2;	// Set in Prefab

	private static BulletManager itsBulletManager = null;
	private static Vector3 itsVelocity = Vector3.zero;
	private static float itsSize   = 0.12f;
	private static float itsEnergy = 5;
	private static Color itsColor  = new Color(1, 1, 0) ;
	private Transform itsTransform = null;
	private Vector3 [] itsEmitPosition;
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
			itsVelocity = - Vector3.right * 4.0f;
			itsSize   = 0.12f;
			itsEnergy = 5;
			itsColor  = new Color(1, 1, 0) ;
		}
		itsEmitPosition = new Vector3[17];
		// Index 8 is the gunner's own position, and indices 0 and 16 sit 0.4 below and above it.
		for(int i = 0; i < 17; i++)	itsEmitPosition[i] = itsTransform.position + Vector3.up * (i - 8) * 0.05f;
	}

	void Update()
	{
		if(itsFireTime < Time.time)
		{
			switch(itsFireCountShort)
			{
				// Counts 0 and 6 fire even points 2–14 (7 shots), counts 1, 3 and 5 fire odd
				// points 1–15 (8 shots), and counts 2 and 4 fire even points 0–16 (9 shots).
				case 0:
				case 6:
					SingleShot(2);
					SingleShot(4);
					SingleShot(6);
					SingleShot(8);
					SingleShot(10);
					SingleShot(12);
					SingleShot(14);
					break;
				case 1:
				case 3:
				case 5:
					SingleShot(1);
					SingleShot(3);
					SingleShot(5);
					SingleShot(7);
					SingleShot(9);
					SingleShot(11);
					SingleShot(13);
					SingleShot(15);
					break;
				default:
					SingleShot(0);
					SingleShot(2);
					SingleShot(4);
					SingleShot(6);
					SingleShot(8);
					SingleShot(10);
					SingleShot(12);
					SingleShot(14);
					SingleShot(16);
					break;
			}
			if(itsFireCountShort < 6)
			{
				itsFireCountShort++;
				// Adding to itsFireTime instead of reading Time.time keeps volleys on a 0.1 s
				// grid, which the lag correction in SingleShot relies on.
				itsFireTime += 0.1f;
			}
			else
			{
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
			}
		}
	}

	void SingleShot(int theIndex)
	{
		itsBulletManager.SingleShot(itsEmitPosition[theIndex],
									itsVelocity,
									itsSize,
									itsEnergy + Random.Range(0.0f, 0.125f),
									itsColor,
									itsFireTime,
									true);
	}
}
