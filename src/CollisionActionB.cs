/*
 * Passes a collision type code on as an ObjectCollided message to the components on the same
 * object, and a missing receiver is not an error.
 */
using UnityEngine;

[System.Serializable]
public class CollisionActionB : MonoBehaviour
{

	public void CollisionOccured(int theTargetType)
	{
		SendMessage("ObjectCollided",theTargetType , SendMessageOptions.DontRequireReceiver);
	}
}
