using UnityEngine;

public class game_tutorial : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		Canvas canvas = gameObject.GetComponent<Canvas> ();
		canvas.worldCamera = cam;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
