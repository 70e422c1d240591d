/*
 * Changes scenes behind a fade. TransScene raises fadeAlpha from 0 to 1 over interval seconds,
 * loads the scene, then lowers fadeAlpha back to 0 over the same time. SceneChangeArray keeps the
 * names of scenes left through LoadLevel, and ReturnLevel goes back to the most recent one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

//シーン切り替えのフェード。シーンをまたいで残る
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	//暗さ (0:透明 1:真っ暗)
	public float fadeAlpha = 0;

	new void Awake()
	{
		if (CheckInstance())
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	//今のシーンを履歴に残して移動
	public void LoadLevel(string scene, float interval)
	{
		SceneChangeList.SceneChangeArray.Add(SceneManager.GetActiveScene().name);
		StartCoroutine(TransScene(scene, interval));
	}

	//履歴に残さずに移動
	public void LoadLevel_nonAdd(string scene, float interval)
	{
		StartCoroutine(TransScene(scene, interval));
	}

	//今のシーンの上に重ねて読み込む
	public void LoadAddLevel(string scene, float interval)
	{
		SceneManager.LoadScene(scene, LoadSceneMode.Additive);
	}

	//履歴の最後のシーンへ戻る
	public void ReturnLevel(float interval)
	{
		// With an empty history, last is -1 and the index throws, so ReturnLevel needs an earlier
		// LoadLevel.
		int last = SceneChangeList.SceneChangeArray.Count - 1;
		string scene = SceneChangeList.SceneChangeArray[last];
		SceneChangeList.SceneChangeArray.RemoveAt(last);
		StartCoroutine(TransScene(scene, interval));
	}

	IEnumerator TransScene(string scene, float interval)
	{
		float time = 0;
		while (time < interval)
		{
			// With interval 0.5 and 1/30 s frames, the alpha climbs 0, 0.067, 0.133 and so on, and
			// the load comes about 15 frames in; an interval of 0 skips both loops and loads at
			// once.
			fadeAlpha = time / interval;
			time += Time.deltaTime;
			yield return null;
		}
		fadeAlpha = 1;
		SceneManager.LoadScene(scene);
		time = 0;
		while (time < interval)
		{
			fadeAlpha = 1 - time / interval;
			time += Time.deltaTime;
			yield return null;
		}
		fadeAlpha = 0;
	}
}
