/*
 * Plays a looping clip with timed fades, using itsPhase as 0 idle, 1 fading in, 2 full and 3
 * fading out. PlayAudio and StopAudio only set the phase and fade speed, while the PlaySequence
 * coroutine started from idle applies the volume each frame and returns to phase 0 when a fade-out
 * ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoopAudio : MonoBehaviour
{
	private AudioSource		itsAudioSource;
	private float 			itsBaseVolume;
	private float			itsVolumeRate;
	private float			itsVolumeSpeed;
	private int				itsPhase;
	private bool			isActive;
	
	public void Start()
	{
		itsAudioSource = audio;
		itsBaseVolume = itsAudioSource.volume;
		itsPhase = 0;
	}

	//	オーディオを再生する
	public void PlayAudio(float theDelay)
	{
		switch (itsPhase) {
		case 0:
			if (0 < theDelay) {
				itsPhase = 1;
				itsVolumeRate = 0;
				// The rate rises by 1/delay per second, so a delay of 2 reaches full volume after
				// 2 s.
				itsVolumeSpeed = 1 / theDelay;
			} else {
				itsPhase = 2;
				itsVolumeRate = 1;
			}
			itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
			StartCoroutine(PlaySequence());
			break;
		case 3:
			// Reverses a fade-out from its current volume; the coroutine is still running, so none
			// is started.
			if (0 < theDelay) {
				itsPhase = 1;
				itsVolumeSpeed = 1 / theDelay;
			} else {
				itsPhase = 2;
				itsVolumeRate = 1;
				itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
			}
			break;
		}
	}
	
	//	オーディオを停止する
	public void StopAudio(float theDelay)
	{
		switch (itsPhase) {
		case 1:
		case 2:
			itsPhase = 3;
			if (0 < theDelay)
				itsVolumeSpeed = 1 / theDelay;
			else {
				// With no delay the rate is zeroed, so the coroutine's next step goes negative and
				// stops the source.
				itsVolumeRate = 0;
				itsVolumeSpeed = 1;
			}
			break;
		}
	}
	
	private IEnumerator PlaySequence()
	{
		itsAudioSource.Play();
		isActive = true;
		while (isActive) {
			switch (itsPhase) {
			case 1:
				itsVolumeRate += itsVolumeSpeed * Time.deltaTime;
				if (1 < itsVolumeRate) {
					itsVolumeRate = 1;
					itsPhase = 2;
				}
				itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
				break;
			case 3:
				itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;
				if (itsVolumeRate < 0) {
					itsVolumeRate = 0;
					isActive = false;
				}
				itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
				break;
			}
			if (isActive)
				yield return null;
		}
		itsAudioSource.Stop();
		itsPhase = 0;
	}
}
