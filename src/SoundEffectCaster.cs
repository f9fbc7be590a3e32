/*
 * Creates one copy of the assigned sound-effect object at scene start.
 */
using UnityEngine;

[System.Serializable]
public class SoundEffectCaster : MonoBehaviour
{
	public GameObject itsSoundEffect;

	public void Start() {
		Instantiate(itsSoundEffect);
	}
}
