/*
 * Sizes the orthographic camera to a 340 by 604 layout and centers a viewport narrowed to that
 * width ratio.
 */
using UnityEngine;

public class camera : MonoBehaviour
{

	private Camera cam;

	private float width = 340;
	private float height = 604;
	private float pixelPerUnit = 100;

	void Start (){

	}
	
	void Update (){

	}

	void Awake ()
	{
		//カメラのコンポーネントを取得
		cam = GetComponent<Camera>();

		//画像の高さに合わせてカメラのサイズを変更
		cam.orthographicSize = height / 2 / pixelPerUnit;

		//画像の幅が画面に収まるように調整
		float aspect = width / Screen.width;
		// At 1080 by 1920, wp is about 0.999 of the screen width.
		float wp = height / (Screen.height * aspect);
		cam.rect = new Rect((1.0f - wp) / 2, 0, wp, 1.0f);
	}
}
