/*
 * Opens and closes one help entry. HelpTest runs on each click: it reads the entry index from the
 * parent's name, plays a sound, sets the parent's LayoutElement height and raises flg. Update then
 * grows or shrinks the sibling Panel's height by a fixed step each frame until it reaches the
 * target height or zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class help : MonoBehaviour {
	float height = 160;
	float timer = 5;
	float now;
	bool sw;
	bool flg;
	RectTransform r;
	int id;
	/// <summary>
	/// Open panel heights, indexed by the number in the parent object's name, so only names 0 to 11
	/// are valid.
	/// </summary>
	float[] helpHeight ={ 350,330,350,300,350,350,300,350,350,300,250,300};
	LayoutElement le;
	// Use this for initialization
	void Start () {
        r = transform.parent.FindChild("Panel").GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		if (flg) {

			if (sw) {
				//上へ
				float step=helpHeight[id]/timer;
				float now = r.sizeDelta.y;

				now+=step;
				r.sizeDelta=new Vector2(300,now);
				if (now >=helpHeight[id]) {
					flg = false;
				}
			} else {
				//下へ
				float step = helpHeight[id] /timer;
				float now = r.sizeDelta.y;
				now-= step;
				r.sizeDelta=new Vector2(300,now);
				// Stops at zero or slightly below, because the last step is not clamped.
				if (now <=0) {
					flg = false;
				}
			}
		}
	
	}

	public void HelpTest() {
		id = int.Parse (transform.parent.name);
		le = transform.parent.GetComponent<LayoutElement> ();
		if (sw == false) {		//Open
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");

			sw = true;
          
			flg = true;
			// The row gets the panel height plus the 50 it keeps while closed.
			le.preferredHeight = helpHeight [id] + 50;
		} 
		else {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("poyo");
			sw = false;
			flg = true;
			le.preferredHeight = 50;
		}


	}
}
