using UnityEngine;

public class Load : MonoBehaviour {

	void Start () {
		//保存した状態とマスターデータを読んでからメインへ
		General.LoadPrefs();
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
