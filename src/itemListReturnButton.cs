using UnityEngine;

public class itemListReturnButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Return(){



        General.ReturnView = 1;
        General.StatusReturn = 1;

        FadeManager.Instance.ReturnLevel(0.2f);







    }
}
