/*
 * Polls whether the player is inside a 2 by 2 box around this object, and while it is, sends a
 * hit-extra report to the player's type-1 CollisionActionA. The polling interval grows with
 * distance.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CollisionActionX : MonoBehaviour
{
	private static Transform	itsTargetTransform = null;
	private Transform			itsTransform = null;
	private Bounds				itsBounds;
	private CollisionActionA	itsTargetAction = null;
	
	void Awake()
	{
		itsTransform = transform;
		itsBounds = new Bounds(itsTransform.position, new Vector3(2, 2, 1));
		itsTargetAction = null;
	}

	IEnumerator Start()
	{
		RaycastHit[] theHits = null;
		CollisionActionA theCollisionAction = null;
		// The player transform is static, so the first instance finds it for all.
		if(!itsTargetTransform)	itsTargetTransform = GameObject.FindWithTag("Player").transform;	
		while(true)
		{
			// The wait is (distance − 2)/4 seconds, with a floor of 0.02. For example, a distance
			// of 10 waits 2 seconds, and within 2.08 units it polls every 0.02 s.
			yield return new WaitForSeconds(Mathf.Max(((itsTargetTransform.position - itsTransform.position).magnitude - 2) / 4, 0.02f));
			itsBounds.center = itsTransform.position;
			if(itsBounds.Contains(itsTargetTransform.position))
			{
				if(!itsTargetAction)
				{
					// Casts 2 units forward from just in front of the player to find a collider of
					// type 1. The result is cached, so this raycast runs only until a target is
					// found.
					theHits = Physics.RaycastAll(itsTargetTransform.position + new Vector3(0, 0, -2), Vector3.forward, 2);
					foreach(RaycastHit theHit in theHits)
					{
						theCollisionAction = theHit.collider.GetComponent<CollisionActionA>();
						if(theCollisionAction && (theCollisionAction.GetObjectType() == 1))
						{
							itsTargetAction = theCollisionAction;
							break;
						}
					}
				}
				if(itsTargetAction)	itsTargetAction.HitExtra();
			}
		}
	}
}
