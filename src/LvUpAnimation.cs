using UnityEngine;

public class LvUpAnimation : MonoBehaviour
{
	private SpriteAnimation spanim;
	// Use this for initialization
	void Start ()
	{
		spanim = GetComponent<SpriteAnimation> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (spanim.isFinish) {
			OnAnimationFinish ();
		}
	}

	void OnAnimationFinish ()
	{
		Destroy (gameObject);
	}
}
