/*
 * Fires the player's two shot patterns through a bullet manager found at startup, with bullet
 * settings held in static fields that the first instance fills and later instances reuse. Each
 * frame Update checks a cooldown time and the "Void" button, then turns a Fire1 press into a
 * three-way spread or a Fire2 press into a sixteen-bullet formation, each followed by its own
 * cooldown.
 */
using UnityEngine;

[System.Serializable]
public class IronCicadaGunner : MonoBehaviour
{
	//=========================================================================
	//	発射音
	//=========================================================================
	public AudioClip		itsFire1SoundClip;
	public float			itsFire1SoundVolume;
	public AudioClip		itsFire2SoundClip;
	public float			itsFire2SoundVolume;


	//=========================================================================
	//	弾管理オブジェクト
	//=========================================================================
	private static BulletManager itsBulletManager;

	//=========================================================================
	//	パラメーター
	//=========================================================================
	private static Vector3[]	itsVelocity1;
	private static float	itsSize1;
	private static float	itsEnergy1;
	private static Color	itsColor1;

	private static Vector3[]	itsOffset2;
	private static Vector3	itsVelocity2;
	private static float 	itsSize2;
	private static float	itsEnergy2;
	private static Color 	itsColor2;
	
	private Transform		itsTransform;
	private AudioSource		itsAudio;
	private float			itsHoldTime;
	
	//=========================================================================
	//	機能分割永続的サブルーチン定義セクション
	//=========================================================================
	//	初期化処理
	public void Awake()
	{
		itsTransform = transform;
		itsAudio = audio;
		// Firing is blocked for the first 0.1 s after the object appears.
		itsHoldTime = Time.time + 0.1f;
	}

	//	初期設定
	public void Start()
	{
		if (!itsBulletManager) {
			//	オブジェクトを取得
			itsBulletManager = GameObject.Find("BulletEmitter").GetComponent<BulletManager>();
			itsVelocity1 = new Vector3[3];
			// Each spread velocity has length 8, since 6.9282² + 4² = 48 + 16 = 64, so the outer
			// two leave 30 degrees above and below straight ahead.
			itsVelocity1[0] = new Vector3(6.9282f, 4.0f, 0.0f);	//速度
			itsVelocity1[1] = new Vector3(8.0f, 0.0f, 0.0f);	//速度
			itsVelocity1[2] = new Vector3(6.9282f, -4.0f, 0.0f);	//速度
			itsSize1 = 0.18f;					//弾サイズ
			itsEnergy1 = 1;						//威力
			itsColor1 = new Color(1.0f,0.8f,1.0f);

			itsOffset2 = new Vector3[16];
			// The sixteen offsets form a diamond whose rows hold 1, 2, 3, 4, 3, 2, 1 bullets from
			// x = 1.6 back to x = 0.4, spaced 0.2 apart.
			itsOffset2[0] = new Vector3(1.6f, 0.0f, 0.0f);
			itsOffset2[1] = new Vector3(1.4f, 0.1f, 0.0f);
			itsOffset2[2] = new Vector3(1.4f, -0.1f, 0.0f);
			itsOffset2[3] = new Vector3(1.2f, 0.2f, 0.0f);
			itsOffset2[4] = new Vector3(1.2f, 0.0f, 0.0f);
			itsOffset2[5] = new Vector3(1.2f, -0.2f, 0.0f);
			itsOffset2[6] = new Vector3(1.0f, 0.3f, 0.0f);
			itsOffset2[7] = new Vector3(1.0f, 0.1f, 0.0f);
			itsOffset2[8] = new Vector3(1.0f, -0.1f, 0.0f);
			itsOffset2[9] = new Vector3(1.0f, -0.3f, 0.0f);
			itsOffset2[10] = new Vector3(0.8f, 0.2f, 0.0f);
			itsOffset2[11] = new Vector3(0.8f, 0.0f, 0.0f);
			itsOffset2[12] = new Vector3(0.8f, -0.2f, 0.0f);
			itsOffset2[13] = new Vector3(0.6f, 0.1f, 0.0f);
			itsOffset2[14] = new Vector3(0.6f, -0.1f, 0.0f);
			itsOffset2[15] = new Vector3(0.4f, 0.0f, 0.0f);
			itsVelocity2 = Vector3.right * 3.0f;	//速度
			itsSize2 = 0.3f;					//弾サイズ
			itsEnergy2 = 0.15f;						//威力
			// All sixteen share this slow speed, faint alpha and low power, so a full volley
			// carries 16 × 0.15 = 2.4 energy against 3 for the spread.
			itsColor2 = new Color(1.0f,0.8f,1.0f, 0.15f);
		}
	}

	//	毎フレーム更新処理
	public void Update()
	{
		//	弾発射処理
		var position = Vector3.zero;
		// Cooldown and the Void button gate both shots; because Fire2 sits in the else branch,
		// pressing both buttons in one frame fires only the spread.
		if (itsHoldTime < Time.time && !Input.GetButton("Void")) {
			if (Input.GetButtonDown("Fire1")) {
				itsAudio.PlayOneShot(itsFire1SoundClip, itsFire1SoundVolume);

				position = itsTransform.position;
				itsBulletManager.SingleShot(position, itsVelocity1[0], itsSize1, itsEnergy1, itsColor1, 0.0f, false);
				itsBulletManager.SingleShot(position, itsVelocity1[1], itsSize1, itsEnergy1, itsColor1, 0.0f, false);
				itsBulletManager.SingleShot(position, itsVelocity1[2], itsSize1, itsEnergy1, itsColor1, 0.0f, false);
				itsHoldTime = Time.time + 0.1f;

			} else if (Input.GetButtonDown("Fire2")) {
				itsAudio.PlayOneShot(itsFire2SoundClip, itsFire2SoundVolume);

				position = itsTransform.position;
				// The loop count must match the length of itsOffset2.
				for (var i = 0; i < 16; i++)  {
					itsBulletManager.SingleShot(position + itsOffset2[i], itsVelocity2, itsSize2, itsEnergy2, itsColor2, 0.0f, false);
				}

				// The formation's cooldown is ten times the spread's.
				itsHoldTime = Time.time + 1.0f;
			}
		}
	}
}
