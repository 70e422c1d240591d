/*
 * Shows a percent label and slider while the backgroundLoad scene loads additively, then activates
 * it. Awake locks the screen to portrait; Start finds the two UI elements by path and starts the
 * Load coroutine, which needs them set first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Loading : MonoBehaviour {

	private Text t;
	private AsyncOperation m_AsyncOpe;
	private bool m_sceneChanged;
	private float timer;
	private Slider sl;

	//画面の向き設定
	void Awake(){
		Screen.orientation = ScreenOrientation.Portrait;			//縦固定
		Screen.autorotateToPortrait = true;						//縦向きを許可[false = 禁止]
		Screen.autorotateToLandscapeLeft = false;				//左向きを禁止
		Screen.autorotateToLandscapeRight = false;				//右向きを禁止
		Screen.autorotateToPortraitUpsideDown = false;			//逆さ向きを禁止

		switch(Screen.orientation){									//現在の画面を評価
			case ScreenOrientation.LandscapeLeft:					//Landscapeの場合
				Screen.orientation = ScreenOrientation.Portrait;			//縦固定
				break;
			case ScreenOrientation.LandscapeRight:					//Landscapeの場合
				Screen.orientation = ScreenOrientation.Portrait;			//縦固定
				break;
			case ScreenOrientation.Portrait:						//Portraitの場合
				Screen.orientation = ScreenOrientation.Portrait;			//縦固定
				break;
			case ScreenOrientation.PortraitUpsideDown:				//PortraitUpsideDownの場合
				Screen.orientation = ScreenOrientation.Portrait;			//縦固定
				break;
		}
	}

	void Start () {
		t = GameObject.Find ("Canvas/TextTimer").GetComponent<Text>();
		sl = GameObject.Find ("Canvas/Slider").GetComponent<Slider> ();

		StartCoroutine ("Load");
	}

	private IEnumerator Load(){
		m_AsyncOpe = SceneManager.LoadSceneAsync("backgroundLoad",LoadSceneMode.Additive);
		// Holding activation keeps progress from passing 0.9, so the loop below ends at 0.9 rather
		// than 1.
		m_AsyncOpe.allowSceneActivation = false;

		while(m_AsyncOpe.progress < 0.9f){
			//ローディング中の処理
			t.text = (m_AsyncOpe.progress * 100).ToString ("F0") + "%";
			// Progress 0.45, for example, shows as 45 and a percent sign; the slider takes the raw
			// 0 to 0.9 value.
			sl.value = m_AsyncOpe.progress;
			yield return new WaitForEndOfFrame();
		}

		//ローディング完了時の処理
		t.text = "100%";
		sl.value = 1;
		// Shows 100% for one second before the scene is allowed to activate.
		yield return new WaitForSeconds(1);

		m_AsyncOpe.allowSceneActivation = true;
	}
}
