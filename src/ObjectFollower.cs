/*
 * Keeps the camera rig's root on a target object just before the camera culls, and reports to its
 * owner once when the target has been destroyed. SetOwner must be called before a registered
 * target can disappear, since that report goes to the owner.
 */
using UnityEngine;

[System.Serializable]
public class ObjectFollower : MonoBehaviour
{
	//=========================================================================
	//	永続的プライベートバッファ宣言セクション
	//=========================================================================
	private Transform	itsRootTransform;
	//オーナー
	private GamePlayerController
						itsOwner;
	//	着目オブジェクト
	private Transform	itsTarget;
	private bool 		isTargetExist;

	//=========================================================================
	//	機能分割永続的サブルーチン定義セクション
	//=========================================================================
	//	初期化処理
	public void Awake()
	{
		isTargetExist = false;
	}

	//	初期化設定
	public void Start()
	{
		itsRootTransform = transform.root;
	}
	
	//	毎フレーム後更新処理
	public void OnPreCull()
	{
		//	着目オブジェクトが無ければ直ぐ戻る
		if (isTargetExist) {
			if (itsTarget) {
				itsRootTransform.position = itsTarget.position;
			} else {
				itsOwner.TargetLost();
				isTargetExist = false;
			}
		}
	}
	//	オーナー設定
	public void SetOwner(GamePlayerController theOwner)
	{
		itsOwner = theOwner;
	}
	
	//	着目オブジェクトを登録
	public void SetTarget(GameObject theTarget)
	{
		itsTarget = theTarget.transform;
		isTargetExist = true;
	}

	//	着目オブジェクトを破棄
	public void DestroyTarget()
	{
		// Clears the flag so the owner is not told about a target removed on purpose.
		if (itsTarget)
			Destroy(itsTarget.gameObject);
		isTargetExist = false;
	}
}
