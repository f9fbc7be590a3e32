/*
 * Passes collisions to the nearest CollisionActionB on this object or one of its ancestors, as
 * type codes. A code is the other collider's itsType, or 5 for a bullet hit and 6 for an extra
 * hit. Continuous contact repeats the report every 0.25 seconds.
 */
using UnityEngine;

[System.Serializable]
public class CollisionActionA : MonoBehaviour
{
	public int		itsType = 0;

	private CollisionActionB	itsSlave = null;
	private float itsContactTime;

	void Start()
	{
		Transform aTransform;
		itsSlave = null;
		aTransform = transform;
		// Climbs the parent chain until it finds a CollisionActionB. If none is found, every
		// report below is skipped.
		while(aTransform)
		{
			itsSlave = aTransform.GetComponent(typeof(CollisionActionB)) as CollisionActionB;
			if(itsSlave)	break;
			aTransform = aTransform.parent;
		}
		if(! itsSlave )	print("Slave is not found.");
		itsContactTime = 0;
	}

	void OnCollisionEnter(Collision theCollision)
	{
		CollisionActionA aCollisionAction;
		if(itsSlave)
		{
			// A collider is reported only if it carries its own CollisionActionA.
			aCollisionAction = theCollision.collider.GetComponent(typeof(CollisionActionA)) as CollisionActionA;
			if(aCollisionAction)	itsSlave.CollisionOccured(aCollisionAction.GetObjectType());
		}
	}

	void OnCollisionStay(Collision theCollision)
	{
		CollisionActionA aCollisionAction;
		itsContactTime += Time.deltaTime;
		if(0.25f < itsContactTime)
		{
			if(itsSlave)
			{
				aCollisionAction = theCollision.collider.GetComponent(typeof(CollisionActionA)) as CollisionActionA;
				if(aCollisionAction)	itsSlave.CollisionOccured(aCollisionAction.GetObjectType());
			}
			// Subtracting the interval instead of zeroing keeps the leftover time, so long
			// contacts report at a steady rate. OnCollisionExit clears it, so the next contact
			// waits the full 0.25 s.
			itsContactTime -= 0.25f;
		}
	}

	void OnCollisionExit()
	{
		itsContactTime = 0;
	}

	public void HitBullet()
	{
		if(itsSlave)	itsSlave.CollisionOccured(5);
	}

	public void HitExtra()
	{
		if(itsSlave)	itsSlave.CollisionOccured(6);
	}

	public int GetObjectType()
	{
		return itsType;
	}
}
