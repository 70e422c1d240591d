using UnityEngine;

public class HeroListViewSelection : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(General.ReturnView == 1){
			int a = General.SelectedHero;
			General.ItemListViewType = 1;//画面をlistviewにする
			General.SelectedHero = a;
			General.ReturnView = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
