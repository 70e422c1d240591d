/*
 * Animates one hero image by swapping its sprite every 0.3 seconds, using the hero id read from
 * the "Image/id" text. State 0 loops the walk frames; any other state plays the win frames once
 * and then returns to state 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyHeroAnimation : MonoBehaviour {

    public int state;
    private float timer = 0f;
    private int count;
    /// <summary>
    /// Frame indexes into General.heros for the looping walk cycle.
    /// </summary>
    private int[] move = new int[] { 0, 1, 2, 1 };
    private int[] win = new int[] { 9, 10, 11, 11, 11, 11 };
    private int id;

	// Use this for initialization
	void Start () {
        state = 0;
        count = 0;
        // Loads the hero's sprites up front when an id is set; id 0 means an empty slot.
        id = int.Parse(gameObject.transform.FindChild("Image/id").GetComponent<Text>().text);
        if (id > 0 && General.heros[id - 1 , 0] == null)
        {
            General.HeroLoad(id - 1);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The id is read again every frame, so the slot follows any change to its text; 0 clears
        // the image.
        id = int.Parse(gameObject.transform.FindChild("Image/id").GetComponent<Text>().text);
        if (id != 0)
        {
            timer += Time.deltaTime;
            if (timer >= 0.3f)
            {
                timer = 0f;
                if (state == 0)
                {
                    if (count >= 4)
                    {
                        count = 0;
                    }
                    gameObject.transform.FindChild("Image").GetComponent<Image>().sprite = General.heros[id - 1, move[count]];
                }
                else
                {
                    // count is not reset when state changes, so the win frames start wherever the
                    // walk cycle stopped. After count reaches 5, win[0] is shown once more before
                    // walking resumes.
                    if (count >= 5)
                    {
                        state = 0;
                        count = 0;
                    }
                    gameObject.transform.FindChild("Image").GetComponent<Image>().sprite = General.heros[id - 1, win[count]];
                }
                count++;
            }
        }
        else
        {
            gameObject.transform.FindChild("Image").GetComponent<Image>().sprite = null;
        }
    }
}
