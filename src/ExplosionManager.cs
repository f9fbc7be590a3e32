/*
 * Emits particle bursts through this object's legacy particle emitter, with particle count and
 * size scaled by a size argument. A looping Start coroutine keeps a copy of the player's position
 * for Explosion's culling test, so that copy can lag the player by up to 0.1 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionManager : MonoBehaviour
{
	private ParticleEmitter itsEmitter;

	private Transform itsPlayerTransform;

	private Vector3 itsPlayerPosition;

	public virtual void Awake()
	{
		itsEmitter = particleEmitter;
	}

	public virtual System.Collections.IEnumerator Start()
	{
		itsPlayerTransform = GameObject.FindWithTag("Player").transform;
		while (true)
		{
			itsPlayerPosition = itsPlayerTransform.position;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void Explosion(Vector3 thePosition, float theSize, Vector2 theBias, bool theCullingMode)
	{
		bool isVisible;
		if (theCullingMode)
		{
			// The rect is 28 by 24 units centred on the burst, and only x and y are tested.
			isVisible = new Rect(thePosition.x - 14f, thePosition.y - 12f, 28f, 24f).Contains(itsPlayerPosition);
		}
		else
		{
			isVisible = true;
		}
		if (isVisible)
		{
			// The count grows with the square of the size: size 0.5 gives 25 particles and size 2
			// gives 400.
			int particleCount = Mathf.RoundToInt(theSize * theSize * 100f);
			float particleSize = Mathf.Sqrt(theSize) * UnityEngine.Random.Range(0.12f, 0.18f);
			int i = 0;
			while (i < particleCount)
			{
				Vector3 spread = theSize * UnityEngine.Random.insideUnitSphere;
				itsEmitter.Emit(thePosition + spread * 0.35f, (spread + (Vector3)theBias) * 1.5f, particleSize, UnityEngine.Random.Range(0.3f, 0.5f), Color.white);
				i++;
			}
		}
	}
}
