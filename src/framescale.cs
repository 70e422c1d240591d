using UnityEngine;


public class framescale : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		scaleTo ();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	//縮小させる
	void scaleTo()
	{
		iTween.ScaleTo(gameObject, iTween.Hash( 
			"x" , 0.9, 
			"y" , 1.0f,
			"time", 0.8f, 
			"islocal", true,
			"oncomplete", "scaleFrom",
			"oncompletetarget", gameObject
			)
		               );
	}
	
	//拡大させる
	void scaleFrom()
	{
		iTween.ScaleTo(gameObject, iTween.Hash( 
			"x" , 1.0f, 
			"y" , 1.0f,
			"time", 0.8f, 
			"islocal", true,
			"oncomplete", "scaleTo",
			"oncompletetarget", gameObject
		                      ));
	}
}
