/*
 * Loads saved prefs only when General.EnemyHP is empty, then master data, status and 63 heroes,
 * then fades to main.
 */
using UnityEngine;

public class Load : MonoBehaviour {

	void Start () {
		//保存した状態は最初の起動で読む (次元を移るときなどは今の状態のまま)
		if (General.EnemyHP.Count == 0) {
			General.LoadPrefs();
		}
		//マスターデータとメインパーティを読んでからメインへ
		General.LoadMaster();
		HeroStatusClass.GetStatus();
		for (int i = 0; i < 63; i++) {
			General.HeroLoad(i);
		}
		FadeManager.Instance.LoadLevel_nonAdd("main", 0.5f);
	}
	
	void Update () {
	
	}
}
