/*
 * Plays music and sound effects from Resources/Sound on one object that survives scene loads. The
 * AudioSource already on the object plays BGM in a loop, and a second one added in Awake plays
 * effects. Each is silent unless General.BGM or General.SE is 1.
 */
using UnityEngine;

//BGMと効果音。シーンをまたいで残る。最初のAudioSourceがBGM用
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	AudioSource bgm;
	AudioSource se;

	new void Awake()
	{
		if (CheckInstance())
		{
			DontDestroyOnLoad(gameObject);
			bgm = GetComponent<AudioSource>();
			se = gameObject.AddComponent<AudioSource>();
		}
	}

	public void PlayBGM(string name)
	{
		if (General.BGM != 1)
		{
			return;
		}
		// Asking again for the track that is already playing does nothing, so a screen can call
		// this on every load without restarting the music.
		if (bgm.isPlaying && bgm.clip.name == name)
		{
			return;
		}
		bgm.clip = Resources.Load<AudioClip>("Sound/" + name);
		bgm.loop = true;
		bgm.Play();
	}

	public void PlaySE(string name)
	{
		if (General.SE != 1)
		{
			return;
		}
		se.clip = Resources.Load<AudioClip>("Sound/" + name);
		se.Play();
	}

	public void StopBGM()
	{
		bgm.Stop();
	}

	public void StopSE()
	{
		se.Stop();
	}
}
