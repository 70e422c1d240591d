/*
 * Handles the buttons on a dimension-change panel. OK raises and saves General.Dimengeion, then
 * loads the Loading scene. Cancel removes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class dimengeonDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Dimengeon_OK()
	{
		//2重チェック避け
		Button btn=this.gameObject.GetComponent<Button>();
		// The button is disabled at once, so a second press during the scene fade cannot raise the
		// dimension twice.
		btn.interactable=false;
		PlayerPrefs.SetInt("dimengeonMove",1);
		General.Dimengeion++;
		Debug.Log ("dimengeon->" + General.Dimengeion);
		PlayerPrefs.SetInt ("Dimengeion", General.Dimengeion);
		PlayerPrefs.Save (); 
		FadeManager.Instance.LoadLevel("Loading", 0.1f);
	}

	public void cancel(){
		// The panel is this button's parent, so destroying it also removes the button.
		GameObject panel=this.gameObject.transform.parent.gameObject;
		Destroy(panel);
	}
}
