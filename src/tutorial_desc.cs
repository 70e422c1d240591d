/*
 * Ends the tutorial: sets tutorial_num to 0, saves it under the key tutorial that LoadPrefs reads,
 * and removes Tutorial_Canvas.
 */
using UnityEngine;

//チュートリアルの説明 (Tutorial_Canvas/Image)
public class tutorial_desc : MonoBehaviour
{
	//パーティにヒーローを入れたらチュートリアル終了
	public void CompleteHandler_finish()
	{
		General.tutorial_num = 0;
		PlayerPrefs.SetInt("tutorial", 0);
		PlayerPrefs.Save();
		Destroy(GameObject.Find("Tutorial_Canvas"));
	}
}
