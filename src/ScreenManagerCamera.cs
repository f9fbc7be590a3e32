/*
 * Shrinks its camera's viewport to the standard-aspect area that ScreenManager computes, keeping
 * the rect set in the inspector as a base placed inside that area. Start applies the current
 * shared scale, ScreenManager calls ChangeAspect on resolution changes, and ChangeRect replaces
 * the base rect.
 */
using UnityEngine;


//	スクリーン制御オブジェクト（リゾルーション・アスペクト）
[System.Serializable]
public class ScreenManagerCamera : MonoBehaviour
{
	//=========================================================================
	//	永続的プライベートバッファ宣言セクション
	//=========================================================================
	//	カメラ参照変数
	private Camera itsCamera;
	//	ベースカメラ矩形
	private Rect	itsCameraRect;
	private Rect	itsBaseRect;
	//	現在変更検知用アスペクト拡大率
	private float	itsAspectScale;
	
	//	固有ルーチン
	public void Awake()
	{
		itsCamera = camera;
		itsCameraRect = itsCamera.rect;
		itsBaseRect = itsCameraRect;
	}
	public void Start()
	{
		itsAspectScale = ScreenManager.GetAspectScale();
		ChangeAspect(itsAspectScale);
	}
	
	//	カメラ矩形設定
	public void ChangeRect(Rect theValue)
	{
		itsBaseRect = theValue;
		ChangeAspect(itsAspectScale);
	}

	public void ChangeAspect(float theScale)
	{
		itsAspectScale = theScale;

		if (1.0f == itsAspectScale) {
			itsCameraRect = itsBaseRect;
		} else {
			//	アスペクト比が大きいということは左右に切り詰めると言うことである
			if (itsAspectScale > 1) {
				itsCameraRect.y = 0.0f;
				itsCameraRect.height = 1.0f;
				// A scale of 1.333 gives a width of 0.75 centred at x = 0.125.
				itsCameraRect.width = 1.0f/itsAspectScale;
				itsCameraRect.x = (1.0f - itsCameraRect.width) / 2;
			//	そうでないのなら上下に切り詰めるということだ
			} else {
				itsCameraRect.x = 0.0f;
				itsCameraRect.width = 1.0f;
				itsCameraRect.height = itsAspectScale;
				itsCameraRect.y = (1.0f - itsCameraRect.height) / 2;
			}
			//	ベースカメラ矩形設定
			if (itsBaseRect != new Rect(0.0f, 0.0f, 1.0f, 1.0f)) {
				// The base rect is taken relative to the boxed area: base x 0.5 and width 0.5 in a
				// 0.75-wide box at 0.125 give x 0.5 and width 0.375.
				itsCameraRect.x += itsBaseRect.x * itsCameraRect.width;
				itsCameraRect.y += itsBaseRect.y * itsCameraRect.height;
				itsCameraRect.width *= itsBaseRect.width;
				itsCameraRect.height *= itsBaseRect.height;
			}
		}
		itsCamera.rect = itsCameraRect;
	}
}
