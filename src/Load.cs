using UnityEngine;

public class Load : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
