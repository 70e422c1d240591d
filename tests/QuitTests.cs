/*
 * Drives Escape and pause through the test helpers and checks what reaches the saved preferences.
 * Back is the shared press-and-release step: one test saves on pause and answers the quit dialog
 * with No and then Yes, and the other holds the key on two screens and checks that each returns
 * only once, to ETC, leaving the history at main and option.
 */
using System;
using UnityEngine;
using Xunit;

// 終了と戻るキー
public class QuitTests
{
	/// <summary>
	/// Holds Escape for hold seconds (one 1/30 frame by default), then releases it and steps one
	/// more frame with the key up.
	/// </summary>
	static void Back(float hold = 1 / 30f)
	{
		Input.SetKey(KeyCode.Escape, true);
		Frames.Run(hold);
		Input.SetKey(KeyCode.Escape, false);
		Frames.Step(1 / 30f);
	}

	// 保存されたもの (ファイルから読み直す)
	static string Saved(string key)
	{
		Application.persistentDataPath = Application.persistentDataPath;
		return PlayerPrefs.GetString(key);
	}

	[Fact]
	public void PauseAndQuitSaveTheProgressAndTheBackKeyAsksToQuit()
	{
		Play.Fresh();
		Play.Start();
		AudioManager.Instance.PlayBGM("bgm_main");
		General.AddMoney(500);
		Frames.Pause(true);
		Assert.Equal("500", Saved("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("finishSW"));
		Assert.True(DateTime.Now - DateTime.FromBinary(long.Parse(Saved("finishDate"))) < TimeSpan.FromMinutes(1));

		Back();
		Assert.StartsWith("ゲームを終了しますか？", Play.Text("DialogManager/SelectDialog/Message"));
		Assert.Equal("はい", Play.Text("DialogManager/SelectDialog/Yes/Text"));
		General.AddMoney(100);
		// いいえ では終わらない、はい で終わって保存する
		Play.Get<UnityEngine.UI.Button>("DialogManager/SelectDialog/No").onClick.Invoke();
		// The 100 added after the dialog opened stays unsaved after No; only Yes below writes 600
		// and stops the music.
		Assert.Equal("500", Saved("Money"));
		Assert.True(GameObject.Find("AudioManager").GetComponent<AudioSource>().isPlaying);
		Back();
		Play.Get<UnityEngine.UI.Button>("DialogManager/SelectDialog/Yes").onClick.Invoke();
		Assert.Equal("600", Saved("Money"));
		Assert.False(GameObject.Find("AudioManager").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TheBackKeyGoesBackFromTheScreens()
	{
		Play.Fresh();
		Play.Start();
		Scenes.Builders["option"] = () => Host.Make("Return", typeof(returnbutton_etc));
		Scenes.Builders["ETC"] = () => Host.Make("Canvas/GameObject/btnAllHeroEquipRelease").transform.parent.gameObject.AddComponent<ETCMenu>();
		Scenes.Builders["HeroStatus"] = () => Host.Make("Canvas/View/content", typeof(HeroStatus));
		// 押し続けても一度だけ
		Play.Open("option");
		Back(0.3f);
		Play.Until(() => Play.Scene() == "ETC");
		Play.Open("HeroStatus");
		Back(0.3f);
		Play.Until(() => Play.Scene() == "ETC");
		Assert.Equal(new[] { "main", "option" }, SceneChangeList.SceneChangeArray);
	}
}
