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
		FadeManager.Instance.LoadLevel ("HeroStatus", 0.1f);
	}
}
