/*
 * Fades the Image's alpha in a straight line from fromAlpha to toAlpha over duration seconds,
 * starting from Play. When it ends it sets FinishFlg to 1 and calls Finished, which subclasses
 * override.
 */
using UnityEngine;
using UnityEngine.UI;

//Imageのアルファ値をfromAlphaからtoAlphaへdurationかけて変える
public class TweenAlphaSprite : MonoBehaviour
{
	public float fromAlpha = 0f;
	public float toAlpha = 1f;
	public float duration = 1f;
	public int FinishFlg = 0;

	float timer;
	bool play;

	//再生中でなければ最初から (毎フレーム呼ばれても途中からやり直さない)
	public void Play()
	{
		if (play)
		{
			return;
		}
		timer = 0f;
		FinishFlg = 0;
		play = true;
		SetAlpha(fromAlpha);
	}

	void Update()
	{
		if (!play)
		{
			return;
		}
		timer += Time.deltaTime;
		// A duration of 0 ends on the first Update, so the division below is never reached with 0.
		if (timer >= duration)
		{
			play = false;
			SetAlpha(toAlpha);
			FinishFlg = 1;
			Finished();
		}
		else
		{
			// E.g. from 0 to 1 over 1 s, the alpha is 0.25 when timer is 0.25.
			SetAlpha(fromAlpha + (toAlpha - fromAlpha) * timer / duration);
		}
	}

	void SetAlpha(float a)
	{
		Image img = GetComponent<Image>();
		Color c = img.color;
		c.a = a;
		img.color = c;
	}

	protected virtual void Finished()
	{
	}
}
