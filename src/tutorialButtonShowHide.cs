using UnityEngine;

//チュートリアルボタンの表示状態 (tutorial_main)
public class tutorialButtonShowHide : MonoBehaviour
{
	//ステータス画面を表示中なら1
	public int showStatus = 0;
}
