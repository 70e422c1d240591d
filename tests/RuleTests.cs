/*
 * Checks game rules through database rows and game objects: hero status with equipment, the guild
 * bonus from party makeup, the value types a query returns, the scene history across fades and
 * returns, and a dialog that takes only one answer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// ゲームの決まりごと: 強さと装備、ギルドボーナス、データの型、シーンの履歴、ダイアログ
public class RuleTests
{
	[Fact]
	public void StatusAddsEquipmentAndGuildmatesRaiseTheBonus()
	{
		Play.Fresh();
		// 勇者1 (攻13 防12 探6): 剣4+3 (攻17)、兜1 (防4)、鎧1 (防6)、盾1 (防5)、靴1 (探4)、小手1+2 (探4)
		Play.Sql("insert into item values (1, 7, 4, 1, 3, 0, 0, 1), (2, 1, 1, 1, 0, 0, 0, 1), (3, 2, 1, 1, 0, 0, 0, 1), (4, 3, 1, 1, 0, 0, 0, 1), (5, 4, 1, 1, 0, 0, 0, 1), (6, 5, 1, 1, 2, 0, 0, 1)");
		Play.Sql("update Hero set Weapon=1, Helm=2, Armor=3, Shield=4, Shoes=5, Globe=6 where id=1");
		HeroStatusClass.GetStatus();
		HeroStatusClass.HeroStatus h = HeroStatusClass.Heros[0];
		// Expected totals are attack 33, defense 27 and search 16, each the hero's base plus the
		// equipped items.
		Assert.Equal(new[] { 13 + 20, 12 + 4 + 6 + 5, 6 + 4 + 6 }, new[] { (int)h.Atk, (int)h.Def, (int)h.Sch });
		General.GetStatus(64);
		Assert.Equal(0, (int)General.atk);

		// 同じギルドが2人以上: その人数x10% (勇者1,8,15 はギルド1、2,9 はギルド2)
		Play.Sql("update Party set p1=1, p2=8, p3=15, p4=2, p5=9 where id=1");
		Play.Sql("update Party set p1=1, p2=2, p3=3 where id=2");
		// Party 1 has three heroes of guild 1 and two of guild 2, so 100 + 3x10 + 2x10 = 150;
		// party 2 gives the base 100.
		Assert.Equal(150, General.GuildBonus(1));
		Assert.Equal(100, General.GuildBonus(2));
	}

	[Fact]
	public void QueriesGiveIntDoubleStringAndNullInSelectOrder()
	{
		Play.Fresh();
		DataTable t = Play.Sql("select heroName, Lv, 1.5 as r, null as n from Hero where id=1");
		Assert.Equal(new List<string> { "heroName", "Lv", "r", "n" }, t.Columns);
		Assert.Equal("勇者1", t[0]["heroName"]);
		// Cells come back as boxed objects, so Lv must be an int and r a double for Assert.Equal
		// to match.
		Assert.Equal(1, t[0]["Lv"]);
		Assert.Equal(1.5, t[0]["r"]);
		Assert.Null(t[0]["n"]);
	}

	[Fact]
	public void ScenesAreRecordedAndReturnedToAndTheDialogAnswersOnce()
	{
		Play.Fresh();
		Play.Start();
		foreach (string s in new[] { "ETC", "option", "help" }) Scenes.Builders[s] = () => { };
		FadeManager.Instance.LoadLevel("ETC", 0.2f);
		Frames.Run(0.1f);
		Assert.True(FadeManager.Instance.fadeAlpha > 0);
		Play.Until(() => Play.Scene() == "ETC");
		// The non-adding load leaves the history unchanged, while Open from option below does add
		// option.
		FadeManager.Instance.LoadLevel_nonAdd("option", 0);
		Play.Until(() => Play.Scene() == "option");
		Play.Open("help");
		Assert.Equal(new[] { "main", "option" }, SceneChangeList.SceneChangeArray);
		FadeManager.Instance.ReturnLevel(0);
		Play.Until(() => Play.Scene() == "option");
		Assert.Equal(new[] { "main" }, SceneChangeList.SceneChangeArray);

		var answers = new List<bool>();
		DialogManager.Instance.SetLabel("OK", "NG", "x");
		DialogManager.Instance.ShowSelectDialog("?", a => answers.Add(a));
		Assert.Equal("NG", Play.Text("DialogManager/SelectDialog/No/Text"));
		// Only the first press counts: No records false and the later Yes adds nothing.
		Play.Get<Button>("DialogManager/SelectDialog/No").onClick.Invoke();
		Play.Get<Button>("DialogManager/SelectDialog/Yes").onClick.Invoke();
		Frames.Step(1 / 30f);
		Assert.Equal(new[] { false }, answers);
		Assert.Null(GameObject.Find("DialogManager/SelectDialog"));
	}
}
