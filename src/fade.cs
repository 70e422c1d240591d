/*
 * Fades a UI Text through a timed cycle: fade in, full show, wait, fade out, hidden. Each Update
 * adds frame time to currentTime and sets the alpha for the current state. When a phase's time
 * passes, it moves to the next state and subtracts only that phase's length, so the extra time
 * carries into the next phase. After the hidden phase lasts outTime, finish becomes true for other
 * code to read.
 */
using UnityEngine;
using UnityEngine.UI;


public class fade : MonoBehaviour
{
	public FADE_STATE fadeState;				// フェードの状態（6種類）
	public float currentTime;					// 現在の時間
	Color textColor;							// 自身の色

	public bool finish;							// 終わったか

	public enum FADE_STATE
	{					// フェードの状態
		FADE_IN,		// フェードイン
		IN,				// 表示
		FADE_OUT,		// フェードアウト
		/// <summary>
		/// Update has no case for WAIT, so the text keeps its last alpha and time stops advancing
		/// in this state.
		/// </summary>
		WAIT,
		FADE_WAIT,		// 処理待ち
		OUT,			// 非表示
	}
	public	float fadeInTime = 0.5f;					// フエードイン終了時間
	public	float inTime = 0.5f;						// 表示の時間
	public	float fadeOutTime = 0.5f;					// フェードアウトの時間
	public	float outTime = 0.5f;						// 非表示の時間
	public	float waittime = 0.5f;						// 処理待ちの時間

	void Start ()
	{
		// Caches the color at Start so Update changes only alpha; the cached color is written back
		// each frame.
		textColor = GetComponent<Text>().color;
		finish = false;
	}

	void Update ()
	{
		switch (fadeState) 
		{
		// フェードイン
		case FADE_STATE.FADE_IN:
			currentTime += Time.deltaTime;
			if ( currentTime > fadeInTime ) 
			{
				currentTime -= fadeInTime;	
				fadeState = FADE_STATE.IN;
				textColor.a = 1f;
			}
			else
			{
				// Alpha rises in a straight line, e.g. fadeInTime 0.5 and currentTime 0.25 give
				// 0.5.
				textColor.a = currentTime/fadeInTime;
			}
			break;
		case FADE_STATE.FADE_WAIT:
			currentTime += Time.deltaTime;
			if ( currentTime > waittime ) 
			{
				currentTime -= waittime;
				fadeState = FADE_STATE.FADE_OUT;
			}
			break;
		case FADE_STATE.IN:
			currentTime += Time.deltaTime;
			if ( currentTime > inTime ) 
			{
				currentTime -= inTime;	
				fadeState = FADE_STATE.FADE_WAIT;
				textColor.a = 1 - (currentTime / fadeOutTime);
			}
			else 
			{
				textColor.a = 1;
			}
			break;
		// フェードアウト
		case FADE_STATE.FADE_OUT:
			currentTime += Time.deltaTime;
			if ( currentTime > fadeOutTime ) 
			{
				currentTime -= fadeOutTime;	
				fadeState = FADE_STATE.OUT;
				textColor.a = 0;
			}
			else
			{
				textColor.a = 1 - (currentTime / fadeOutTime);
			}
			break;
		case FADE_STATE.OUT:
			currentTime += Time.deltaTime;
			if ( currentTime > outTime ) 
			{
				currentTime -= outTime;	
				textColor.a = currentTime/fadeInTime;
				finish = true;
			}
			else
			{
				textColor.a = 0;
			}
			break;
		}
		GetComponent<Text>().color = textColor;
	}
}
