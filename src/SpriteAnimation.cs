/*
 * Steps the Image's sprite through clips, one every interval seconds. A looping animation wraps
 * back to the first clip, while a non-looping one stays on the last clip and sets isFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//Imageのスプライトをclipsの順に切り替えるアニメーション
public class SpriteAnimation : MonoBehaviour
{
	public List<Sprite> clips = new List<Sprite>();
	public int currentClip = 0;
	public float interval = 0.2f;
	public float AnimTimer = 0f;
	public bool isLoop = true;
	public bool isFinish = false;

	Image img;

	void Start()
	{
		img = GetComponent<Image>();
	}

	void Update()
	{
		if (clips.Count == 0)
		{
			//表示するものがなければ終わり
			isFinish = !isLoop;
			return;
		}
		AnimTimer += Time.deltaTime;
		if (AnimTimer >= interval)
		{
			// The timer goes back to 0 rather than dropping by interval, so a long frame never
			// skips a clip; with interval 0.2 and 1/30 s frames, each clip shows for about six
			// frames.
			AnimTimer = 0f;
			if (currentClip < clips.Count - 1)
			{
				currentClip++;
			}
			else if (isLoop)
			{
				currentClip = 0;
			}
			else
			{
				//最後のコマで止まる
				isFinish = true;
			}
		}
		// img is null until Start has run, and currentClip can lie past the end if clips shrank,
		// so both are checked.
		if (img != null && currentClip < clips.Count)
		{
			img.sprite = clips[currentClip];
		}
	}
}
