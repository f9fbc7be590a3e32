using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScreenCapture : MonoBehaviour
{
	//=========================================================================
	//	永続的プライベートバッファ宣言セクション
	//=========================================================================
	private static ScreenCapture itsInstance;
	//	処理用変数
	private static int			itsCaptureCount;
	/// <summary>
	/// The path is a file-name prefix; the frame number and ".png" are appended, so shots land in
	/// the Desktop folder as "ScreenShot123.png".
	/// </summary>
	private static string itsCapturePath = string.Empty;

	//=========================================================================
	//	機能分割永続的サブルーチン定義セクション
	//=========================================================================
	//	初期化処理
	public void Awake()
	{
		if (itsCapturePath == string.Empty)
		{
		itsCapturePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "/ScreenShot";
		}
		// The most recently awakened instance is the only one that captures.
		itsInstance = this;
	}
	
	//	毎フレーム後更新処理
	public void LateUpdate()
	{
		// One screenshot is taken per frame until the count runs out.
		if (itsInstance == this && 0 < itsCaptureCount) {
			itsCaptureCount--;
			StartCoroutine(CaptureSequence());
		}
	}
	//	キャプチャーシーケンスサブルーチン
	public IEnumerator CaptureSequence()
	{
        // Waiting for the end of the frame makes the capture include everything rendered that
        // frame.
        yield return new WaitForEndOfFrame();
		Application.CaptureScreenshot(itsCapturePath + Time.frameCount.ToString() + ".png");
	}

	//	キャプチャーの実行
	public static void Capture(int theFrames)
	{
		// Requests merge by keeping the larger count rather than adding them.
		itsCaptureCount = Mathf.Max(theFrames, itsCaptureCount);
	}
}
