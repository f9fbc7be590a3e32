/*
 * At start, asks the shared ExplosionManager on the "ExplosionEmitter" object for an explosion at
 * this position, using itsSize and itsBias turned into world space. It then destroys itself once
 * its sound has played.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExplosionAction : MonoBehaviour
{
	public float		itsSize = 1.0f;
	public Vector2		itsBias = Vector2.zero;

	private static ExplosionManager itsExplosionManager = null;

	IEnumerator Start()
	{
		Transform		aTransform = null;
		AudioSource		aAudio = null;
		if(!itsExplosionManager)	itsExplosionManager = GameObject.Find("ExplosionEmitter").GetComponent<ExplosionManager>();
		aTransform = transform;
		itsExplosionManager.Explosion(aTransform.position, itsSize, aTransform.TransformDirection(itsBias), true);
		aAudio = GetComponent<AudioSource>();
		// Clip length is divided by pitch because higher pitch plays faster. For example, a 2 s
		// clip at pitch 2 waits 1 + 0.1 s.
		yield return new WaitForSeconds(((! aAudio) ? 0.0f : aAudio.clip.length / aAudio.pitch) + 0.1f);
		Destroy(gameObject);
	}
}
