using UnityEngine;
using System.Collections.Generic;

public class SceneChangeList : MonoBehaviour {

	public SceneChangeList(){
		
	}
	
	public static List<string> SceneChangeArray = new List<string>();
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
