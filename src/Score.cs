/*
 * Shows the current gold and experience once at start. Each frame it counts General.TweetDeadCount
 * down by elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
	private float timer;
	private float count = 0.5f;
	
	void Start () {
		gameObject.transform.FindChild ("txtGold").GetComponent<Text> ().text = General.StringFormat (General.Money);
		gameObject.transform.FindChild ("txtExp").GetComponent<Text> ().text = General.StringFormat (General.Exp);
	}
	
	void Update () {
		if (General.TweetDeadCount > 0) {
			General.TweetDeadCount -= Time.deltaTime;
			// Clamps at zero so that a large frame time never leaves the counter negative.
			if (General.TweetDeadCount <= 0) {
				General.TweetDeadCount = 0;
			}
		}
	}
	
}
