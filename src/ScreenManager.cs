/*
 * Compares the screen resolution against a standard size and derives, in static fields, the scale
 * and GUI placement used to pillarbox or letterbox the view. Awake computes them for the standard
 * size, and Start polls every 0.1 s; on a size change it recomputes and pushes the new scale to
 * each active ScreenManagerCamera and a new matrix to each ScreenManagerGui. GetAspectScale and
 * GetGuiMatrix read those static values, so they reflect whichever manager computed last.
 */
using UnityEngine;
using System.Collections;


//	スクリーン制御オブジェクト（リゾルーション・アスペクト）
[System.Serializable]
public class ScreenManager : MonoBehaviour
{
	//=========================================================================
	//	コンポーネント変数
	//=========================================================================
	public int 				itsStandardWidth;
	public int				itsStandardHeight;
	//=========================================================================
	//	永続的静的変数
	//=========================================================================
	//	拡大比率
	private static float 	itsAspectScale;
	//	画面サイズ＝スクリーンの何割か？
	private static float	itsGuiScale;
	//	画面サイズ＝スクリーン表左下からのオフセット
	private static Vector2	itsGuiOffset;
	//	スクリーンで使われているGUI領域サイズ
	private static Vector2	itsGuiView;
	//	標準アスペクトのサイズ
	private static Vector2	itsStandardSize;
	//	現在アスペクトのサイズ
	private static Vector2	itsCurrentSize;

	//	オブジェクト参照用
	private Camera	itsCamera;
	//	前回値（アスペクト検出）
	private int 	itsCurrentWidth;
	private int		itsCurrentHeight;
	private float	itsCurrentAspect;
	//	標準アスペクト
	private float 	itsStandardAspect;


	//=========================================================================
	//	機能分割永続的サブルーチン定義セクション
	//=========================================================================
	//	==	関数・システム系機能オーバーライド
	//	初期化処理
	public void Awake()
	{
		itsCamera = camera;
		itsStandardSize = new Vector2(itsStandardWidth, itsStandardHeight);
		// 90.0f comes first so the division is done in floats; the factor cancels when two aspects
		// are divided.
		itsStandardAspect = 90.0f * itsStandardWidth/ itsStandardHeight;

		// Starting from the standard size means Start's first check fires only when the real
		// screen differs from it.
		itsCurrentWidth = itsStandardWidth;
		itsCurrentHeight = itsStandardHeight;
		SetupAspect();
	}
	
	//	初期設定
	public IEnumerator Start()
	{
		ScreenManagerCamera[] theScreenManagerCameras = null;
		ScreenManagerGui[] theScreenManagerGuis = null;
		while(true) {
			//	スクリーンサイズ・リゾルーションが変更されれば処理を行う
			if (itsCurrentWidth != Screen.width || itsCurrentHeight != Screen.height) {
				//	現在値を取得
				itsCurrentWidth = Screen.width;
				itsCurrentHeight = Screen.height;
				//	アスペクトを再設定
				SetupAspect();
				//	スクリーン用カメラに変更通知
				theScreenManagerCameras = (ScreenManagerCamera[])FindObjectsOfType(typeof(ScreenManagerCamera));
				if (theScreenManagerCameras != null) {
					foreach(var theScreenManagerCamera in theScreenManagerCameras) {
						theScreenManagerCamera.ChangeAspect (itsAspectScale);
					}
				}
				//	スクリーン用GUIに変更通知
				theScreenManagerGuis = (ScreenManagerGui[])FindObjectsOfType(typeof(ScreenManagerGui));
				if (theScreenManagerGuis != null) {
					foreach(var theScreenManagerGui in theScreenManagerGuis) {
						theScreenManagerGui.ChangeMatrix ( GetGuiMatrix(Vector2.zero, 1.0f, 0.0f) );
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	//	アスペクト処理
	private void SetupAspect()
	{
		itsCurrentAspect = 90.0f * itsCurrentWidth / itsCurrentHeight;

		//	拡大比率を求める
		itsAspectScale = itsCurrentAspect / itsStandardAspect;
		//	現在のスクリーンサイズをパックしておく
		itsCurrentSize = new Vector2(itsCurrentWidth, itsCurrentHeight);
		
		//	アスペクト比が同じならカメラは不要（超かんたん処理で助かったわー）
		if (1.0f == itsAspectScale) {
			// The manager's own camera is enabled only while the aspect differs from standard.
			if (itsCamera)
				itsCamera.enabled = false;
			itsGuiScale = 1.0f * itsCurrentWidth / itsStandardWidth;
			itsGuiOffset = Vector2.zero;
			itsGuiView = Vector2.one;
		} else {
			if (itsCamera)
				itsCamera.enabled = true;
			//	アスペクト比が大きいと言うことは横方向に影響があると言うことだ
			if (1.0f < itsAspectScale) {
				// For 1280×720 against 640×480: scale 720 / 480 = 1.5, used width 640 × 1.5 / 1280
				// = 0.75, leaving 0.125 of the width on each side.
				itsGuiScale = 1.0f * itsCurrentHeight / itsStandardHeight;
				var theSize = itsStandardWidth * itsGuiScale / itsCurrentWidth;
				itsGuiOffset = new Vector2((1.0f - theSize) / 2, 0.0f);
				itsGuiView = new Vector2(theSize, 1.0f);
			} else {
				// Narrower screens are fitted by width and centred vertically instead.
				itsGuiScale = 1.0f * itsCurrentWidth / itsStandardWidth;
				var theSize = itsStandardHeight * itsGuiScale / itsCurrentHeight;
				itsGuiOffset = new Vector2(0.0f, (1.0f - theSize) / 2);
				itsGuiView = new Vector2(1.0f, theSize);
			}
		}
	}
		
	//	拡大比率を返す
	public static float GetAspectScale()
	{
		return itsAspectScale;
	}
	//	標準サイズスクリーン用変換行列を返す
	public static Matrix4x4 GetGuiMatrix(Vector2 thePosition, float theSize, float theAngle)
	{
		// thePosition is a fraction of the standard-aspect area: it is scaled by the used view,
		// shifted by the border offset and converted to pixels, so (0, 0) on 1280×720 lands at x =
		// 160.
		Vector3 thePositionVector;
		Quaternion theRotation;
		Vector3 theScale;
		
		//	GuiScaleが0より上なら全画面アスペスクトレシオ変換
		if (0 < itsGuiScale) {
			//	位置をスケール
			thePositionVector =Vector3.Scale(itsCurrentSize, itsGuiOffset + Vector2.Scale(thePosition, itsGuiView));
			
			//	回転をスケール
			theRotation = Quaternion.Euler(0.0f, 0.0f, theAngle);
						
			//	拡大を合わせる
			theScale = new Vector3(itsGuiScale, itsGuiScale ,1.0f) * theSize;
		}
		//	Guiスケールが0以下動的可変画面
		else {
			//	位置
			thePositionVector = Vector3.zero;
			//	回転
			theRotation = Quaternion.Euler(0.0f, 0.0f, theAngle);
			//	拡大
			theScale = new Vector3(1.0f * Screen.width / itsStandardSize.x, 1.0f * Screen.height / itsStandardSize.y ,1.0f) * theSize;
		}
		//	。。。それを返す
		return Matrix4x4.TRS(thePositionVector, theRotation, theScale);
	}
}
