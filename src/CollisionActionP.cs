/*
 * Reports each particle collision as a bullet hit, which requires a CollisionActionA on the struck
 * object.
 */
using UnityEngine;

[System.Serializable]
public class CollisionActionP : MonoBehaviour
{

	void OnParticleCollision(GameObject theOther)
	{
			theOther.GetComponent<CollisionActionA>().HitBullet();
	}
}
