/*
 * Fires aimed bursts of six shots at the player through the shared BulletManager. Only the first
 * shot of a burst chooses a direction, leading the player's frame-to-frame motion. It fires only
 * if the aim point is within 15 units and 45 degrees of the gunner's local −X, and any sphere-cast
 * hit lies at that point. The other five shots reuse that velocity 0.1 s apart, and the next burst
 * waits itsInterval.
 */
using UnityEngine;

[System.Serializable]
public class SniperGunner : MonoBehaviour
{
	public float itsInterval = 2;	// Set in Prefab

	private static BulletManager itsBulletManager = null;
	private static Transform itsTargetTransform = null;
	private static GamePlayerController itsTargetController = null;
	private static float itsSpeed = 10;
	private static float itsSize  = 0.22f;
	private static float itsEnergy = 1.5f;
	private static Color itsColor = new Color(1, 1, 0) ;
	private Transform itsTransform = null;
	private Vector3 itsEmitPosition;
	private Vector3 itsEmitVelocity;
	private int     itsFireCountShort;
	private Vector3 itsTargetLastPosition;
	private float itsFireTime;

	void Awake()
	{
		itsTransform = transform;
		itsFireCountShort = 0;
		// The first shot waits 2 seconds after Awake.
		itsFireTime = Time.time + 2.0f;
	}

	void Start()
	{
		// The static references and settings are filled by the first instance and shared by all
		// later ones.
		if(!itsBulletManager)
		{
			itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
			itsTargetTransform = GameObject.FindWithTag("Player").transform;
			itsTargetController = itsTargetTransform.GetComponent<GamePlayerController>();
			itsSpeed = 10.0f;
			itsSize  = 0.22f;
			itsEnergy = 1.5f;
			itsColor = new Color(1, 1, 0) ;
		}
		itsEmitPosition = itsTransform.position;
		itsEmitVelocity = - Vector3.right * 10.0f;
		itsTargetLastPosition = itsTargetTransform.position;
	}

	void Update()
	{
		Vector3 aEmitTargetPosition = itsTargetTransform.position;
		if(itsFireTime < Time.time)
		{
			bool aDecisionMade;
			if(itsFireCountShort == 0)
			{
				aDecisionMade = false;
				if(itsTargetController.IsTargetActive())
				{
					itsEmitPosition = itsTransform.position;
					// The player's velocity is estimated from its movement since the previous
					// frame; the last position is stored at the end of every Update.
					Vector3 aVelocity = (aEmitTargetPosition - itsTargetLastPosition) / Time.deltaTime;
					Vector3 aPredict;
					// Above 1 unit per second, the aim leads the player along its heading by half
					// its distance from the gunner. For example, a player 8 units away moving up
					// is aimed at 4 units above it.
					if(1 < aVelocity.magnitude)	aPredict = aEmitTargetPosition + aVelocity.normalized * (aEmitTargetPosition - itsEmitPosition).magnitude * 0.5f;
					else						aPredict = aEmitTargetPosition;
					Vector3 aDirection = aPredict - itsEmitPosition;
					float aDistance = aDirection.magnitude;
					if(aDistance < 15)
					{
						Vector3 aLocalDirection = itsTransform.InverseTransformDirection(aDirection);
						// Signed angle from local −X, with the sign taken from the local y of the
						// direction, so ±45 bounds a 90-degree cone.
						float aDegree = Vector3.Angle(aLocalDirection, -Vector3.right) * Mathf.Sign(aLocalDirection.y);
						if(Mathf.Abs(aDegree) < 45)
						{
							RaycastHit aHit;
							if(Physics.SphereCast(itsEmitPosition, 0.1f, aDirection, out aHit, aDistance))
							{
								// When the sphere cast hits something, the shot fires only if that
								// object's position lies within 0.1 of the aim point.
								if((aHit.transform.position - aPredict).magnitude < 0.1f)
								{
									aDecisionMade = true;
									// The velocity is itsSpeed along world angle 180 + the
									// gunner's z rotation − aDegree.
									itsEmitVelocity = new Vector3(Mathf.Cos((180 + itsTransform.eulerAngles.z - aDegree) * Mathf.Deg2Rad), Mathf.Sin((180 + itsTransform.eulerAngles.z - aDegree) * Mathf.Deg2Rad), 0) * itsSpeed;
								}
							}
							else
							{
								aDecisionMade = true;
								itsEmitVelocity = new Vector3(Mathf.Cos((180 + itsTransform.eulerAngles.z - aDegree) * Mathf.Deg2Rad), Mathf.Sin((180 + itsTransform.eulerAngles.z - aDegree) * Mathf.Deg2Rad), 0) * itsSpeed;
							}
						}
					}
				}
				if(!aDecisionMade)
				{
					itsEmitVelocity = - Vector3.right * 10.0f;
					// Setting the count to 9 sends the counter branch below to its reset, so this
					// burst is skipped without a shot and the next try waits itsInterval.
					itsFireCountShort = 9;
				}
			}
			else
			{
				aDecisionMade = true;
			}
			if(aDecisionMade)	itsBulletManager.SingleShot(itsTransform.position, itsEmitVelocity, itsSize, itsEnergy, itsColor, 0, true);
			// Counts 0 to 5 give six shots; after the sixth, the count resets and the long
			// interval starts.
			if(itsFireCountShort < 5)
			{
				itsFireCountShort++;
				itsFireTime = Time.time + 0.1f;
			}
			else
			{
				itsFireCountShort = 0;
				itsFireTime = Time.time + itsInterval;
			}
		}
		itsTargetLastPosition = aEmitTargetPosition;
	}
}
