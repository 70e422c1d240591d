/*
 * Handles app exit for the game. On Android the back key in the "main" scene opens a localised
 * yes/no dialog, and choosing yes quits. Both quitting and being paused save General's prefs, set
 * finishSW to 1 and store the current time as the DateTime binary value written as text under
 * finishDate.
 */
using UnityEngine;
using System;

public class destroy : MonoBehaviour {
	bool isDialogOpen = false;
	// Use this for initialization
	void Start () {
		isDialogOpen = false;

	}
	
	// Update is called once per frame
	void Update () {
		// The Escape key code receives the Android back button, so this check runs only on that
		// platform and only in the main scene.
		if (Application.platform == RuntimePlatform.Android){
			if (Input.GetKeyDown(KeyCode.Escape)) { 
				//終了ダイアログ表示
				if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="main"){
					DialogQuit ();
				}
			}
		} 
	}

	// 終了ダイアログ ===============================
	private void DialogQuit() {
		if (Application.systemLanguage == SystemLanguage.Korean) {
			DialogManager.Instance.SetLabel ("예", "아니오", "닫기");		
			DialogManager.Instance.ShowSelectDialog ("게임을 종료 하시겠습니까？\n(홈 버튼을 눌러도 방치 보너스 계산됩니다)", (bool result) => {		
				if (result) {
					Application.Quit();
				}
			});
		} else {
			DialogManager.Instance.SetLabel ("はい", "いいえ", "閉じる");		
			DialogManager.Instance.ShowSelectDialog ("ゲームを終了しますか？\n(ホームボタンを押しても放置ボーナスはカウントされます)", (bool result) => {		
				if (result) {
					Application.Quit();
				}
			});
		}
	}

	/// <summary>
	/// Unlike the pause handler, quitting also stops the background music.
	/// </summary>
	void OnApplicationQuit (){
		General.SavePrefs ();
		SingletonMonoBehaviour<AudioManager>.Instance.StopBGM ();
		PlayerPrefs.SetInt ("finishSW", 1);
		PlayerPrefs.SetString ("finishDate", DateTime.Now.ToBinary ().ToString ());
		PlayerPrefs.Save ();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Only the move into the background saves; resuming passes false and does nothing.
		if(pauseStatus){
			General.SavePrefs();
			PlayerPrefs.SetInt ("finishSW", 1);
			PlayerPrefs.SetString ("finishDate", DateTime.Now.ToBinary ().ToString ());
			PlayerPrefs.Save ();
		}
	}
}
