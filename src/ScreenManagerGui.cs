/*
 * Forwards a new GUI matrix as a ChangeGuiMatrix message to this object's components, none being
 * required.
 */
using UnityEngine;


//	スクリーン制御オブジェクト（リゾルーション・アスペクト）
[System.Serializable]
public class ScreenManagerGui : MonoBehaviour
{
	//	カメラ行列設定
	public void ChangeMatrix(Matrix4x4 theGuiMatrix)
	{
		SendMessage("ChangeGuiMatrix", theGuiMatrix, SendMessageOptions.DontRequireReceiver);
	}
}
