/*
 * When the fade ends, sends callWhenFinished as a message to eventReceiver; nothing is sent
 * without a receiver or with an empty name.
 */
using UnityEngine;

//終わったらeventReceiverにcallWhenFinishedを送るTweenAlphaSprite
public class TweenAlphaSpriteSP : TweenAlphaSprite
{
	public GameObject eventReceiver;
	public string callWhenFinished;

	protected override void Finished()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished);
		}
	}
}
