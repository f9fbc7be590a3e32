/*
 * Moves the player craft from input, makes the camera follow it and turns collisions into sound,
 * score loss and life loss. Start links the shared player, score and camera components once, then
 * steps itsPhase from 1 to 2 after a short delay, and only phase 2 accepts steering and damage.
 * When life runs out the craft enters phase 9, charges a final score loss, spawns the explosion
 * and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IronCicadaMotor : MonoBehaviour
{
	public float			itsSpeed;
	public int				itsMaxLife;
	//爆発
	public GameObject		itsExplosion;

	//=========================================================================
	//	衝突音
	//=========================================================================
	public AudioClip		itsBlockSoundClip;
	public float			itsBlockSoundVolume;
	public AudioClip		itsEnemySoundClip;
	public float			itsEnemySoundVolume;

	//=========================================================================
	//	永続バッファ
	//=========================================================================
	private static GamePlayerController itsPlayerController;
	private static ScoreManager itsScoreManager;
	private static ObjectFollower itsObjectFollower;

	private Transform		itsTransform;
	private Rigidbody		itsRigidbody;
	private AudioSource		itsAudio;
	private int				itsPhase;
	private bool			itsThrustMode;
	private int				itsLife;

	private int[]			itsDamageTable;
	private float			itsStartTime;
	private float			itsSoundLimit;

	//=========================================================================
	//	機能分割永続的サブルーチン定義セクション
	//=========================================================================
	//	プレーヤー処理

	//	初期化処理
	public void Awake()
	{
		itsTransform = transform;
		itsRigidbody = rigidbody;
		itsAudio = audio;
		itsPhase = 0;
		itsThrustMode = false;

		itsLife = itsMaxLife;
		//	撃墜得点設定
		itsDamageTable = new int [7];
		itsDamageTable[0] = 1;
		itsDamageTable[1] = 0;
		itsDamageTable[2] = 7;
		itsDamageTable[3] = 3;
		itsDamageTable[4] = 5;
		itsDamageTable[5] = 9;
		itsDamageTable[6] = 145;

		itsStartTime = Time.time;
		itsSoundLimit = 0;
	}
	//	初期設定
	public IEnumerator Start()
	{
		//	誰かがplayerかい？
		GameObject thePlayer = null;
		if (!itsPlayerController) {
			//	着目オブジェクトを取得
			thePlayer = GameObject.FindWithTag("Player");
			if (thePlayer) {
				//	抽出したオブジェクトから情報を抽出
				itsPlayerController = thePlayer.GetComponent<GamePlayerController>();
				itsScoreManager = thePlayer.GetComponent<ScoreManager>();
			}
				//	スクロール制御用オブジェクトを取得
			itsObjectFollower = Camera.main.GetComponent<ObjectFollower>();
		}

		// Registers this craft as the camera target on every Start, even when the lookups above
		// were skipped.
		itsObjectFollower.SetTarget(gameObject);

		//	初期位置設定
		itsPhase = 1;
		yield return new WaitForSeconds(0.2f);

		// The collider comes on only after 0.2 s, and damage one frame later when the phase
		// reaches 2.
		collider.enabled = true;
		yield return null;
		itsPhase = 2;
	}
		
	//	FixedUpdate生成
	public void FixedUpdate()
	{
		if (2 == itsPhase) {
			// Horizontal input is rounded to -1, 0 or 1 while vertical stays analogue; holding
			// Void cancels all steering.
			Vector2 theMoveAxis = (Input.GetButton("Void")) ? Vector2.zero : new Vector2(Mathf.Round(Input.GetAxis("Horizontal")), Input.GetAxis("Vertical"));
			if (0.1f < Mathf.Abs(theMoveAxis.magnitude)) {
				if (!itsThrustMode) {
					itsThrustMode = true;
					itsRigidbody.drag = 0;
				}
				Vector3 theVelocity = theMoveAxis.normalized * itsSpeed;
				// Force is the velocity error times 50: speed 5, input (1, 0) and velocity (2, 0)
				// push with (150, 0).
				itsRigidbody.AddForce((theVelocity - itsRigidbody.velocity) * 50);
			} else if (itsThrustMode) {
				itsThrustMode = false;
				// High drag brakes the craft once input drops into the dead zone; thrust sets drag
				// back to zero so it does not fight the force.
				itsRigidbody.drag = 30;
			}
		}
	}

	//	当たり判定処理
	public void ObjectCollided(int theTargetType)
	{
		//	ダメージテーブル
			switch (theTargetType) {
			case 5:
				break;
			case 0:
				if (itsSoundLimit < Time.time)
					itsAudio.PlayOneShot(itsBlockSoundClip, itsBlockSoundVolume);
				// The limit is renewed on every hit, so continuous contact stays silent until hits
				// pause for 0.5 s.
				itsSoundLimit = Time.time + 0.5f;
				break;
			case 3:
			case 4:
				if (itsSoundLimit < Time.time)
					itsAudio.PlayOneShot(itsEnemySoundClip, itsEnemySoundVolume);
				itsSoundLimit = Time.time + 0.5f;
				break;
			}
			if (2 == itsPhase) {
				var theDamagePoint = itsDamageTable[theTargetType];
				itsScoreManager.LostScore(theDamagePoint);
				itsLife = itsLife - theDamagePoint;
				if (itsLife < 1) { 
					itsPhase = 9;
					// The extra loss is the life overshoot minus whole seconds survived, capped at
					// 30: max 10, life -2 and 12 s give 10 + 2 - 12 = 0.
					itsScoreManager.LostScore(itsMaxLife - itsLife - Mathf.Min(Mathf.RoundToInt(Time.time - itsStartTime), 30));
					Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
					Destroy(gameObject);
				}
		}
	}
}
