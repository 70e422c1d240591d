using System;
using UnityEngine;

public class RareKira : MonoBehaviour
{
	SpriteAnimation spa;

	bool sw;

	// Use this for initialization
	void Start ()
	{
		spa = GetComponent<SpriteAnimation>();
		sw = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (spa.AnimTimer == 0f && !sw) {
			sw = true;
			float x = UnityEngine.Random.Range(-16,29);
			float y = UnityEngine.Random.Range(-1,40);
			transform.localPosition = new Vector3(x,y);
		}
		else
		{
			sw = false;
		}
	}
}
