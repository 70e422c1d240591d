/*
 * Animates a hero image picked by its parent's one-based name. Every 0.3 seconds Update shows the
 * next idle frame, or, after LvUp turns nonzero, plays the level-up frames once, then returns to
 * idle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LvUpCharAnimation : MonoBehaviour
{
	int ct;
	float AnimTimer;
	public int LvUp;
	public int _id;
	int sw;
	int[] move = {0,1,2,1};
	int[] win = {3,4,5,5,5,5,5,5};
	
	// Use this for initialization
	void Start ()
	{
		Image image = gameObject.GetComponent<Image> ();
		int id = int.Parse (gameObject.transform.parent.name) - 1;
		if(General.heros[id, 0] == null){
			General.HeroLoad(id);
		}
		image.sprite = General.heros [id, 10];
	}
	
	// Update is called once per frame
	void Update ()
	{
		AnimTimer += Time.deltaTime;

		// Resetting ct here starts the level-up frames at win[0]; sw keeps later frames from
		// restarting it.
		if (LvUp != 0 && sw == 0) {
			sw = 1;
			ct = 0;
		}
		if (AnimTimer >= 0.3f) {
			AnimTimer = 0f;
			if (sw == 0) {
				StartCoroutine ("HeroAnim");
			} else {
				StartCoroutine ("HeroLvUp");
			}
		}

	}

	private IEnumerator HeroAnim ()
	{
		int id = int.Parse (gameObject.transform.parent.name) - 1;
		Image img = gameObject.GetComponent <Image> ();
		img.sprite = General.heros [id, move[ct]];
		ct++;
		if (ct >= move.Length) {
			ct = 0;
		}
		yield return new WaitForSeconds (2);
	}
	
	private IEnumerator HeroLvUp ()
	{
		int id = int.Parse (gameObject.transform.parent.name) - 1;
		Image img = gameObject.GetComponent <Image> ();
		img.sprite = General.heros [id, win[ct]];
		ct++;
		if (ct >= win.Length) {
			// After win[7] the frames end, LvUp is cleared and idle animation resumes from
			// move[0].
			ct = 0;
			LvUp = 0;
			sw = 0;
		}
		yield return new WaitForSeconds (2);
	}
}
