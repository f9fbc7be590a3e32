/*
 * Adjusts the master volume from the SoundVol axis, showing a dial and playing looped audio while
 * it changes. Once input stops for half a second, it saves the volume to PlayerPrefs as a whole
 * percentage.
 */
using UnityEngine;

[System.Serializable]
public class SettingManager : MonoBehaviour
{
	public Texture2D itsVolumeBasePicture;
	public Texture2D itsVolumePointerPicture;
	LoopAudio itsLoopAudio;
	string itsPrefsAudioKey;
	float itsAudioVolume;
	float itsAudioAngle;
	float itsAudioSettingTime;
	bool isAudioSetting;
	Matrix4x4 itsGuiMatrix;

	public void Awake() {
		itsLoopAudio = GetComponent<LoopAudio>();
		itsPrefsAudioKey = "UserPrefs_AudioVolume";
		itsAudioVolume = PlayerPrefs.GetInt(itsPrefsAudioKey, 30) * 0.01f;
		if (0 > itsAudioVolume) itsAudioVolume = 0; else if (itsAudioVolume > 1) itsAudioVolume = 1;
		// Maps volume 0..1 to a dial angle from -112.5 to 112.5 degrees; the default 30 percent
		// gives -45.
		itsAudioAngle = itsAudioVolume * 225 - 112.5f;
		// Audio stays silent until Start applies the loaded volume.
		AudioListener.volume = 0.0f;
		itsAudioSettingTime = 0.0f;
		isAudioSetting = false;
	}
	
	public void Start() {
		AudioListener.volume = itsAudioVolume;
		itsGuiMatrix = ScreenManager.GetGuiMatrix (Vector2.zero, 1.0f, 0.0f);
	}
	
	//! sound setting
	public void Update() {
		var aSoundVol = 0.0f;
		aSoundVol = (! Input.GetButton("Void"))? Input.GetAxis("SoundVol") : 0.0f;
		// Axis values up to 0.1 are ignored. Past 0.1 the dial stays open, and past 0.5 the volume
		// moves by 0.1 per second, so the full range takes ten seconds.
		if (0.1f < Mathf.Abs (aSoundVol)) {
			itsAudioSettingTime = Time.time + 0.5f;
			if (0.5f < Mathf.Abs (aSoundVol)) {
				if (0 < aSoundVol) {
					itsAudioVolume = Mathf.Min (itsAudioVolume + 0.1f*Time.deltaTime, 1.0f);
				}
				else {
					itsAudioVolume = Mathf.Max (itsAudioVolume - 0.1f*Time.deltaTime, 0.0f);
				}
				itsAudioAngle = itsAudioVolume * 225 - 112.5f;
				AudioListener.volume = itsAudioVolume;
			}
		}
		if (isAudioSetting) {
			if (itsAudioSettingTime < Time.time) {
				isAudioSetting = false;
				itsLoopAudio.StopAudio(0.5f);
				// Saved as an integer percent, matching the 0.01 scale read in Awake.
				PlayerPrefs.SetInt(itsPrefsAudioKey, Mathf.RoundToInt(itsAudioVolume * 100));
			}
		}
		else if (itsAudioSettingTime > Time.time) {
			isAudioSetting = true;
			itsLoopAudio.PlayAudio(0.2f);
		}
	}
	
	public void OnGUI() {
		if (isAudioSetting) {
			GUI.matrix = itsGuiMatrix;
			GUI.DrawTexture (new Rect (725, 525, 50, 50), itsVolumeBasePicture);
			// Rotates about a point near the lower-right dial so the pointer turns with
			// itsAudioAngle.
			GUI.matrix = ScreenManager.GetGuiMatrix (new Vector2(0.9375f, 0.9167f), 0.1953f, itsAudioAngle);
			GUI.DrawTexture (new Rect (-5, -100, 10, 90), itsVolumePointerPicture);
		}
	}

	public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
	}
}
