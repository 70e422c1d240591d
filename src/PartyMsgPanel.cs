/*
 * Slides its own object in and back out with iTween, driven by flg. Start sets 1, and Update then
 * starts the move to x 0 and clears flg so the move starts once. Callback "1" sets 2, which starts
 * the delayed move to x 340, and callback "2" destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyMsgPanel : MonoBehaviour
{
    
    int flg = 0;

	void Start()
	{
        if (flg == 0)
        {
            flg = 1;
        }
		
	}
    
	void Update()
	{
        if (flg == 1)
        {
			iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.8f, "oncomplete", "CompleteHandler", "oncompleteparams", "1"));
            flg = 0;
        }

        if (flg == 2)
        {
            iTween.MoveTo(gameObject, iTween.Hash("x", 340f, "time", 0.7f, "delay", 1.0f, "oncomplete", "CompleteHandler", "oncompleteparams", "2"));
            flg = 0;
        }
	}

	void CompleteHandler(string message)
	{
        if (message == "1")
        {
            flg = 2;
        } 

        if (message == "2")
        {
            Destroy(this.gameObject);
        }
	}
}
