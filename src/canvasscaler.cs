/*
 * Picks the reference resolution once: screens narrower than 0.6, like 1080 by 1920, get 340 by
 * 603.5; others get 340 by 640.
 */
using UnityEngine;
using UnityEngine.UI;

public class canvasscaler : MonoBehaviour
{
	private float curAspect;

	void Start (){
		curAspect=Screen.width*1.0f/Screen.height;
		if (curAspect < 0.6f) {
			GetComponent<CanvasScaler> ().referenceResolution = new Vector2 (340, 603.5f);
		} else {
			GetComponent<CanvasScaler> ().referenceResolution = new Vector2 (340, 640);
		}
	}
	
	void Update (){

	}
}
