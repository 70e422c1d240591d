using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 9 レベルアップ、11 ステータスと装備、12 勇者の加入
public class HeroTests
{
	const string List = "Canvas/View/content/LvUpContents/List/";
	const string Join = "Canvas/View/content/JoinContents/List/";

	// 勇者1と5が仲間 (2-4 はまだ)。シーン hero と HeroStatus の中身、そのプレハブ
	static void Save(string exp, int dimension = 0)
	{
		Play.Fresh();
		Play.Sql("update Hero set Lv=1 where id=5");
		PlayerPrefs.SetString("Exp", exp);
		PlayerPrefs.SetInt("Dimengeion", dimension);
		PlayerPrefs.Save();

		GameObject row = Host.Prefab("Prefab/HeroLvUp");
		foreach (string t in new[] { "Text", "id", "LExp", "Exp" }) Host.Make(row, t, typeof(Text));
		Host.Make(row, "Image", typeof(Image), typeof(LvUpCharAnimation));
		Host.Make(row, "Button", typeof(Button), typeof(HeroLevelUpButton));
		Host.Make(row, "Status", typeof(Button), typeof(HeroList));

		GameObject join = Host.Prefab("Prefab/JoinHero");
		foreach (string t in new[] { "StatusPanel/Atk", "StatusPanel/def", "StatusPanel/sch", "guild/guildname", "gold/gold" }) Host.Make(join, t, typeof(Text));
		Host.Make(join, "Image", typeof(Image));
		Host.Make(join, "Button", typeof(Button), typeof(joinnewhero));

		GameObject status = Host.Prefab("Prefab/HeroStatus");
		foreach (string s in new[] { "Weapon", "Shield", "Armor", "Head", "Globe", "Shoes", "Accesory", "Return" }) Host.Make(status, s, typeof(Button), typeof(HeroStatus));
		Host.Make(status, "Name/HeroName", typeof(Text));
		Host.Make(status, "Name/InputField", typeof(InputField)).SetActive(false);
		Host.Make(status, "Name/Change", typeof(Button), typeof(HeroNameChange));
		Host.Make(status, "EquipAll", typeof(Button), typeof(equip_all));

		Scenes.Builders["hero"] = () =>
		{
			Host.Make("Canvas", typeof(Canvas), typeof(HeroListContent), typeof(HeroListViewSelection));
			Host.Make("Score/txtGold", typeof(Text));
			Host.Make("Score/txtExp", typeof(Text));
			Host.Make("tutorial_main", typeof(tutorialButtonShowHide));
			GameObject content = Host.Make("Canvas/View/content", typeof(HeroSelect));
			GameObject mag = Host.Make(content, "LvUpContents/Magni/magnification");
			var group = Host.Make<ToggleGroup>(mag, "Toggle1");
			string[] labels = { "×1", "×10", "×25", "MAX" };
			for (int i = 0; i < 4; i++)
			{
				var toggle = Host.Make<Toggle>(mag, "Toggle" + (i + 1));
				toggle.group = group;
				toggle.isOn = i == 0;
				Host.Make<Text>(toggle.gameObject, "Label").text = labels[i];
			}
			Host.Set(Host.Make<HeroLevelUpScrollController>(content, "LvUpContents/List"), "prefab", row.transform);
			Host.Set(Host.Make<joinhero>(content, "JoinContents/List"), "prefab", join.transform);
		};
		Scenes.Builders["HeroStatus"] = () =>
		{
			Host.Make("Canvas/View/content");
			Host.Make("HeroStatusScene", typeof(HeroStatusScene));
		};
	}

	// メインから一覧へ (メニューのように)
	static void Heroes()
	{
		Play.Start();
		FadeManager.Instance.LoadLevel("hero", 0);
		Go("hero");
	}

	static void Go(string scene)
	{
		Play.Until(() => Play.Scene() == scene);
		Frames.Step(1 / 30f);
	}

	static void Magnify(int toggle) { Play.Get<Toggle>("Canvas/View/content/LvUpContents/Magni/magnification/Toggle" + toggle).isOn = true; }

	static int[] Stats(int id)
	{
		DataRow h = Play.Sql("select * from Hero where id=" + id).Rows[0];
		return new[] { (int)h["Lv"], (int)h["Atk"], (int)h["Def"], (int)h["Sch"] };
	}

	[Fact]
	public void LevelUpSpendsTheGrowingCostRaisesStatsAndSaves()
	{
		Save("1000");
		Heroes();
		Assert.Equal("Level:1 (Max:99)", Play.Text(List + "5/Text"));
		Assert.Equal("Exp:50", Play.Text(List + "5/LExp"));

		// x10: 50+60+72+86+103+123+147+176 = 817、次の 211 は払えない
		Magnify(2);
		Play.Get<HeroLevelUpButton>(List + "5/Button").LvUp();
		int[] hero = Stats(5);
		Assert.Equal(9, hero[0]);
		Assert.Equal(183, (int)General.Exp);
		Assert.Equal("183", PlayerPrefs.GetString("Exp"));
		Assert.Equal("Level:9 (Max:99)", Play.Text(List + "5/Text"));
		Assert.Equal("Exp:211", Play.Text(List + "5/LExp"));
		Assert.Equal(1, Play.Int("select get from achievement where id=37"));
		Assert.Equal(0, Play.Int("select get from achievement where id=38"));

		// 勇者5の強さが一覧 (HeroStatusClass) に入り、勇者2はそのまま
		Assert.True(hero[1] + hero[2] + hero[3] > 25 + 20 + 10);
		var shown = HeroStatusClass.Heros[4];
		Assert.Equal(new[] { hero[1], hero[2], hero[3] }, new[] { (int)shown.Atk, (int)shown.Def, (int)shown.Sch });
		Assert.Equal(new[] { 16, 14, 7 }, new[] { (int)HeroStatusClass.Heros[1].Atk, (int)HeroStatusClass.Heros[1].Def, (int)HeroStatusClass.Heros[1].Sch });
		Frames.Run(1);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void LevelsStopWithoutEnoughExpAndAtTheCapOfTheDimension()
	{
		Save("49", 1);
		Heroes();
		var button = Play.Get<HeroLevelUpButton>(List + "5/Button");
		button.LvUp();
		button.LvUp10();
		Assert.Equal(1, Stats(5)[0]);
		Assert.Equal(49, (int)General.Exp);

		// MAX: 次元1の上限 109 まで。Lv 30 と 99 の実績
		General.Exp = 1000000000000;
		Magnify(4);
		button.LvUp10();
		long cost = 50, spent = 0;
		for (int lv = 1; lv < 109; lv++) { spent += cost; cost = cost * 120 / 100; }
		Assert.Equal(109, Stats(5)[0]);
		Assert.Equal("" + (1000000000000 - spent), "" + General.Exp);
		Assert.Equal("" + General.Exp, PlayerPrefs.GetString("Exp"));
		Assert.Equal("Level:109 (Max:109)", Play.Text(List + "5/Text"));
		Assert.Equal(3, Play.Int("select count(id) from achievement where id in (37, 38, 39) and get=1"));
		button.LvUp10();
		button.LvUp();
		Assert.Equal(109, Stats(5)[0]);
		Assert.Equal("" + (1000000000000 - spent), "" + General.Exp);
	}

	[Fact]
	public void ARecruitPaysItsPriceAndCountsTheHeroes()
	{
		Save("0");
		Play.Sql("update Hero set Lv=1 where id between 6 and 12");
		PlayerPrefs.SetString("Money", "500");
		PlayerPrefs.Save();
		Heroes();
		Assert.Equal("500", Play.Text("Score/txtGold"));
		Assert.Null(GameObject.Find(Join + "5"));
		Assert.Equal(new[] { "200G", "320G", "512G" }, new[] { 2, 3, 4 }.Select(id => Play.Text(Join + id + "/gold/gold")));
		Assert.Equal(new[] { true, true, false }, new[] { 2, 3, 4 }.Select(id => Play.Get<Button>(Join + id + "/Button").interactable));
		Assert.Equal("攻:16", Play.Text(Join + "2/StatusPanel/Atk"));
		Assert.Equal("魔導士の塔", Play.Text(Join + "2/guild/guildname"));

		// 10人目: 実績2
		Play.Get<joinnewhero>(Join + "2/Button").join();
		Play.Until(() => GameObject.Find(Join + "2") == null);
		Assert.Equal(1, Stats(2)[0]);
		Assert.Equal(300, (int)General.Money);
		Assert.Equal("300", PlayerPrefs.GetString("Money"));
		Assert.Equal(new[] { 0, 1 }, new[] { 1, 2 }.Select(id => Play.Int("select get from achievement where id=" + id)));
		Assert.NotNull(GameObject.Find(List + "2"));

		// 512G には足りない (一覧も読み直さない)
		GameObject four = GameObject.Find(Join + "4");
		Play.Get<joinnewhero>(Join + "4/Button").join();
		Frames.Run(0.5f);
		Assert.Equal(0, Stats(4)[0]);
		Assert.Equal(300, (int)General.Money);
		Assert.True(four != null);
	}
}
