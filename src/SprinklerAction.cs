/*
 * Releases a plankton every itsInterval seconds from a point just below its origin, the first
 * after 3 seconds. The first 100 are instantiated, numbered and parented to this object's parent.
 * After that, the same 100 are relaunched in order through Sortie. Each bullet hit (type 5) costs
 * one life, and it explodes at the itsMaxLife-th hit.
 */
using UnityEngine;

[System.Serializable]
public class SprinklerAction : MonoBehaviour
{
	public GameObject			itsPlankton  = null;
	public GameObject			itsExplosion = null;

	public float				itsInterval = 3.0f;
	public int					itsMaxLife  = 3;

	private Transform			itsTransform = null;
	private Transform			itsParent    = null;
	private Vector3				itsCenterPosition;
	private int					itsPhase;
	private int					itsLife = 0;
	private float				itsHoldTime;
	private PlanktonMotor[]		itsPlanktonTable;
	private int					itsPlanktonIndex;
	private bool				itsPlanktonMode;

	void Awake()
	{
		itsTransform = transform;
		itsPhase = 0;
		// The release point is fixed in world space at Awake and does not follow later movement.
		itsCenterPosition = itsTransform.TransformPoint(new Vector3(0.0f, -0.3f, 0.0f));
		itsHoldTime = Time.time + 3.0f;
		itsLife = itsMaxLife;
		itsPlanktonTable = new PlanktonMotor[100];
		itsPlanktonIndex = 0;
		itsPlanktonMode = true;
	}

	void Start()
	{
		itsParent = itsTransform.parent;
		itsPhase = 1;
	}

	void Update()
	{
		if(itsHoldTime < Time.time)
		{
			if(itsPlanktonMode)
			{
				itsPlanktonTable[itsPlanktonIndex] = ((GameObject)Instantiate(itsPlankton, itsCenterPosition, Quaternion.identity)).GetComponent<PlanktonMotor>();
				itsPlanktonTable[itsPlanktonIndex].Setup(itsPlanktonIndex);
				itsPlanktonTable[itsPlanktonIndex].transform.parent = itsParent;
			}
			// The launch x sways ±0.23 with sin(5t), and the velocity is 5 along the sprinkler's
			// up axis.
			itsPlanktonTable[itsPlanktonIndex].Sortie(itsCenterPosition + new Vector3(Mathf.Sin(Time.time * 5) * 0.23f, 0, 0), itsTransform.up * 5.0f);
			if(itsPlanktonIndex < 99)	itsPlanktonIndex++;
			else
			{
				// After slot 99 the index wraps to 0 and instantiation stops, so later releases
				// reuse existing objects.
				itsPlanktonIndex = 0;
				itsPlanktonMode = false;
			}
			itsHoldTime = Time.time + itsInterval;
		}
	}

	void ObjectCollided(int theTargetType)
	{
		if((theTargetType == 5) && (itsPhase < 9))
		{
			if(1 < itsLife)	itsLife--;
			else
			{
				// Phase 9 makes hits arriving before Destroy takes effect do nothing, so only one
				// explosion is spawned.
				itsPhase = 9;
				Instantiate(itsExplosion, itsCenterPosition, itsTransform.rotation);
				Destroy(gameObject);
			}
		}
	}
}
