using UnityEngine;

public class HeroList : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	// 強化
	public void HeroClick () {
		General.SelectedHero = int.Parse (transform.parent.name);
		FadeManager.Instance.LoadLevel ("HeroStatus", 0.1f);
	}
}
