/*
 * Seeds saved money and dimension values, loads the Loading scene and records each distinct timer
 * text until the main scene is reached, then checks the progress labels, the loaded data and the
 * first battle entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 起動
public class StartTests
{
	[Fact]
	public void StartShowsProgressLoadsTheSaveAndRunsTheBattle()
	{
		Play.Fresh();
		// These values are saved before the scene loads, and the later checks expect 1234 and 2
		// back.
		PlayerPrefs.SetString("Money", "1234");
		PlayerPrefs.SetInt("Dimengeion", 2);
		PlayerPrefs.Save();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
		var seen = new List<string>();
		float slider = 0;
		Play.Until(() =>
		{
			GameObject t = GameObject.Find("Canvas/TextTimer");
			// Only unseen texts are added, so seen holds each progress label once, in first-shown
			// order.
			if (t != null && !seen.Contains(t.GetComponent<Text>().text)) seen.Add(t.GetComponent<Text>().text);
			if (t != null) slider = Play.Get<Slider>("Canvas/Slider").value;
			return Play.Scene() == "main";
		});
		Assert.Equal(new[] { "0%", "10%", "20%", "30%", "40%", "50%", "60%", "70%", "80%", "100%" }, seen);
		Assert.Equal(1f, slider);

		Assert.Equal(1234, (int)General.Money);
		Assert.Equal(2, General.Dimengeion);
		Assert.Equal(561, General.EnemyHP.Count);
		Assert.Equal(63, HeroStatusClass.Heros.Count);
		Assert.True(AudioManager.Instance.gameObject.activeInHierarchy);
		Assert.True(FadeManager.Instance.gameObject.activeInHierarchy);

		// One frame passes before the first battle entry is read.
		Frames.Run(1);
		Assert.Equal("Field 1 次元.2", Play.Text("BattleCanvas/BattleScroll/content/0/Text"));
		Assert.Equal(30, (int)Play.Get<enemy>("BattleCanvas/BattleScroll/content/0/Enemy").hpMax);
		Assert.Equal("1,234", Play.Text("Score/txtGold"));
	}
}
