using UnityEngine;
using UnityEngine.UI;

public class LoadingHero : MonoBehaviour {

	public Sprite[] sprites;
	Image img;
	float ct;
	int imgcnt;

	// Use this for initialization
	void Start () {
		img = GetComponent<Image>();
		ct = 0;
		imgcnt = 0;
	}

	// Update is called once per frame
	void Update () {
		
		ct = ct + Time.deltaTime;
		
		if(ct >= 0.2f){
			ct = 0;
			img.sprite = sprites[imgcnt];
			imgcnt += 1;
			if(imgcnt >= sprites.Length){
				imgcnt = 0;
			}
		}
	}
}
