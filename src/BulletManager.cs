/*
 * Emits bullets as particles through one particle emitter, and can drop shots whose path never
 * comes near the player. A coroutine copies the player position every 0.1 seconds and centres a 17
 * by 13 box on it. SingleShot tests shots against that cached box, so culling can trail the player
 * by up to one interval.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BulletManager : MonoBehaviour
{
	private ParticleEmitter	itsEmitter = null;
	private Transform		itsPlayerTransform = null;
	private Vector3			itsPlayerPosition;
	private Bounds			itsPlayerBounds;
	private Vector3[]		itsScaleTable;

	void Awake()
	{
		itsEmitter = particleEmitter;
		itsPlayerBounds = new Bounds(Vector3.zero, new Vector3(17, 13, 1));
		itsScaleTable = new Vector3[150];
		// Entry i holds per-axis factors for energies in [i/10, (i+1)/10), because SingleShot
		// indexes the table with floor(energy*10). For example, i=0 gives x = 8.5/8.9 ≈ 0.955.
		// Energies must stay below 15 to stay inside the 150 entries.
		for(int i = 0; i < 150; i++)	itsScaleTable[i] = new Vector3(8.5f / (8.5f + (i + 1) * 0.4f), 6.5f / (6.5f + (i + 1) * 0.4f), 1);
	}

	IEnumerator Start()
	{
		itsPlayerTransform = GameObject.FindWithTag("Player").transform;
		while(true)
		{
			itsPlayerPosition = itsPlayerTransform.position;
			itsPlayerBounds.center = itsPlayerPosition;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void SingleShot(Vector3 thePosition, Vector3 theVelocity, float theSize, float theEnergy, Color theColor, float theTime, bool theCulling)
	{
		bool aEnabled = true;
		// Only shots that start outside the box are culled; a shot starting inside it is always
		// emitted.
		if(theCulling && (! itsPlayerBounds.Contains(thePosition)))
		{
			Vector3 aEnd = thePosition + theVelocity * theEnergy;
			Vector3 aScale = itsScaleTable[Mathf.FloorToInt(theEnergy * 10)];
			// The shot is kept only if a ray from its start along this adjusted direction hits the
			// box within the length of that direction. A miss, or a hit farther away, drops the
			// shot.
			Vector3 aDir = Vector3.Scale(aEnd - itsPlayerPosition, aScale) - (thePosition - itsPlayerPosition);
			float aDist;
			if(itsPlayerBounds.IntersectRay(new Ray(thePosition, aDir), out aDist))
			{
				if(aDir.magnitude < aDist)	aEnabled = false;
			}
			else aEnabled = false;
		}
		// When theTime is above zero, the start point is advanced by velocity times the time
		// elapsed since theTime, so a shot scheduled in the past appears where it would be now.
		if(aEnabled)	itsEmitter.Emit((theTime <= 0.0f) ? thePosition : thePosition + theVelocity * (Time.time - theTime), theVelocity, theSize, theEnergy, theColor);
	}

	public void FieldClear()
	{
		itsEmitter.ClearParticles();
	}
}
