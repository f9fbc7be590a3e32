/*
 * Destroys its object after its audio clip length, or after 0.5 seconds if there is no
 * AudioSource, then waits in 0.1-second steps until no children remain.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EffectCleaner : MonoBehaviour
{
	IEnumerator Start()
	{
		AudioSource theAudio = null;
		theAudio = GetComponent<AudioSource>();
		if(theAudio)	yield return new WaitForSeconds(theAudio.clip.length);
		else			yield return new WaitForSeconds(0.5f);
		while(0 < transform.childCount)	yield return new WaitForSeconds(0.1f);
		Destroy(gameObject);
	}
}
