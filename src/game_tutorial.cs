using UnityEngine;

public class game_tutorial : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		gameObject.GetComponent<Canvas> ().worldCamera = cam;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
