/*
 * xUnit facts for the hero list: levelling up, the status panel with renaming and equipment, and
 * recruiting. Every fact calls Save first, which resets the save and registers the row and panel
 * prefabs and the builders of the hero and HeroStatus scenes; Items adds item rows and an ItemList
 * builder where needed. Heroes then starts main and opens hero, after which the facts call button
 * handlers directly and check the Hero, item and achievement tables, General and the shown texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// レベルアップ、ステータスと装備、勇者の加入
public class HeroTests
{
	/// <summary>
	/// Rows are named by hero id under these two lists, so List + "5/Button" is hero 5's level-up
	/// button.
	/// </summary>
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
		// The child names made here are the paths the facts use inside each row.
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
		// The name field starts inactive; the rename fact expects to find it only between
		// btnHeroNameChange_Click and btnHeroNameChange_Finish.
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
				// Only ×1 starts on; Magnify later turns another one on, and the group turns the
				// rest off.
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
		Play.Open("hero");
	}

	/// <summary>
	/// Toggles 1 to 4 are ×1, ×10, ×25 and MAX.
	/// </summary>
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
		// Level 1 costs 50 Exp, and each level costs 120% of the last, rounded down.
		Assert.Equal("Level:1 (Max:99)", Play.Text(List + "5/Text"));
		Assert.Equal("Exp:50", Play.Text(List + "5/LExp"));

		// x10: 50+60+72+86+103+123+147+176 = 817、次の 211 は払えない
		Magnify(2);
		// x10 pays level by level and stops at the first cost the Exp cannot cover.
		Play.Get<HeroLevelUpButton>(List + "5/Button").LvUp();
		int[] hero = Stats(5);
		Assert.Equal(9, hero[0]);
		// 1000 - 817 = 183, also saved to the Exp pref as text.
		Assert.Equal(183, (int)General.Exp);
		Assert.Equal("183", PlayerPrefs.GetString("Exp"));
		Assert.Equal("Level:9 (Max:99)", Play.Text(List + "5/Text"));
		Assert.Equal("Exp:211", Play.Text(List + "5/LExp"));
		Assert.Equal(1, Play.Int("select get from achievement where id=37"));
		Assert.Equal(0, Play.Int("select get from achievement where id=38"));

		// 勇者5の強さが一覧 (HeroStatusClass) に入り、勇者2はそのまま
		Assert.True(hero[1] + hero[2] + hero[3] > 25 + 20 + 10);
		// Heros is indexed by id minus one: [4] is hero 5 and [1] is hero 2.
		var shown = HeroStatusClass.Heros[4];
		Assert.Equal(new[] { hero[1], hero[2], hero[3] }, new[] { (int)shown.Atk, (int)shown.Def, (int)shown.Sch });
		Assert.Equal(new[] { 16, 14, 7 }, new[] { (int)HeroStatusClass.Heros[1].Atk, (int)HeroStatusClass.Heros[1].Def, (int)HeroStatusClass.Heros[1].Sch });
		Frames.Run(1);
		Assert.Empty(Play.Errors);
	}

	[Fact]
	public void LevelsStopWithoutEnoughExpAndAtTheCapOfTheDimension()
	{
		// 49 Exp is one short of the 50 that level 1 costs.
		Save("49", 1);
		Heroes();
		var button = Play.Get<HeroLevelUpButton>(List + "5/Button");
		button.LvUp();
		button.LvUp10();
		Assert.Equal(1, Stats(5)[0]);
		Assert.Equal(49, (int)General.Exp);

		// MAX: 次元1の上限 109 まで。Lv 30 と 99 の実績、Lv99 の10人目 (ほかに9人)
		General.Exp = 1000000000000;
		// Heroes 10 to 18 make nine others at Lv99 for the achievement checks.
		Play.Sql("update Hero set Lv=99 where id between 10 and 18");
		Magnify(4);
		// With MAX chosen, LvUp10 levels up to the cap in one press.
		button.LvUp10();
		long cost = 50, spent = 0;
		// Recomputes the spend from Lv1 to 109 with integer steps: 50, 60, 72, 86 (86.4 cut), the
		// same sequence as the first fact's 817.
		for (int lv = 1; lv < 109; lv++) { spent += cost; cost = cost * 120 / 100; }
		Assert.Equal(109, Stats(5)[0]);
		// Compared as strings so the check does not depend on the numeric type of General.Exp.
		Assert.Equal("" + (1000000000000 - spent), "" + General.Exp);
		Assert.Equal("" + General.Exp, PlayerPrefs.GetString("Exp"));
		Assert.Equal("Level:109 (Max:109)", Play.Text(List + "5/Text"));
		Assert.Equal(3, Play.Int("select count(id) from achievement where id in (37, 38, 39) and get=1"));
		Assert.Equal(1, Play.Int("select get from achievement where id=40"));
		// At the cap neither button spends anything.
		button.LvUp10();
		button.LvUp();
		Assert.Equal(109, Stats(5)[0]);
		Assert.Equal("" + (1000000000000 - spent), "" + General.Exp);

		// LvUp でも: 勇者1が Lv99 の30人目 (勇者5は 109)
		Play.Sql("update Hero set Lv=99 where id between 19 and 38");
		Play.Get<HeroLevelUpButton>(List + "1/Button").LvUp();
		Assert.Equal(1, Play.Int("select get from achievement where id=41"));
	}

	const string Status = "Canvas/View/content/StatusContents/";

	// 剣 (攻撃+plus): 1 は勇者5の 17、2 は 9+10、3 は 15、4 は勇者1の 95。兜 5、指輪 6 (スキルLv3) と 7 (Lv5)
	static void Items()
	{
		// The last value of each row is the wearer, matching the Weapon updates below: item 1 on
		// hero 5, item 4 on hero 1.
		Play.Sql("insert into item values (1,7,4,1,0,0,0,5), (2,7,2,1,10,0,0,0), (3,7,6,1,0,0,0,0), (4,7,30,1,0,0,0,1),"
			+ " (5,1,1,1,0,0,0,0), (6,6,1,1,0,1,3,0), (7,6,2,1,0,2,5,0)");
		Play.Sql("update Hero set Weapon=1 where id=5");
		Play.Sql("update Hero set Weapon=4 where id=1");
		Scenes.Builders["ItemList"] = () =>
		{
			// The ItemList scene holds one row, item 3, with equipid 0, so Equip puts item 3 on
			// the selected hero.
			Host.Make<Text>(null, "Canvas/List/3/id").text = "3";
			Host.Make<Text>(null, "Canvas/List/3/equipid").text = "0";
			Host.Make("Canvas/List/3/Equip", typeof(Button), typeof(ItemEquip));
		};
	}

	static int Equipped(string slot, int hero) { return Play.Int("select " + slot + " from Hero where id=" + hero); }
	static int Wearer(int item) { return Play.Int("select equip from item where id=" + item); }

	static void OpenStatus(int hero)
	{
		Play.Get<HeroList>(List + hero + "/Status").HeroClick();
		Play.Arrive("HeroStatus");
	}

	[Fact]
	public void TheStatusPanelOpensRenamesReplacesAndReleasesASlot()
	{
		Save("0");
		Items();
		Heroes();
		OpenStatus(5);
		Assert.Equal(5, General.SelectedHero);
		Assert.NotNull(GameObject.Find(Status + "Weapon"));

		var change = Play.Get<HeroNameChange>(Status + "Name/Change");
		change.btnHeroNameChange_Click();
		Assert.NotNull(GameObject.Find(Status + "Name/InputField"));
		// The apostrophe must come through the rename into the Hero table unchanged.
		Play.Get<InputField>(Status + "Name/InputField").text = "アル'ス";
		change.btnHeroNameChange_Finish();
		Assert.Null(GameObject.Find(Status + "Name/InputField"));
		Assert.Equal("アル'ス", Play.Text(Status + "Name/HeroName"));
		Assert.Equal("アル'ス", (string)Play.Sql("select heroName from Hero where id=5").Rows[0]["heroName"]);

		// 武器の枠から一覧へ、剣3を選ぶと入れ替わって戻る
		Play.Get<HeroStatus>(Status + "Weapon").ChangeWeapon();
		Play.Arrive("ItemList");
		// 7 is the weapon type, the same number the item rows above use for swords.
		Assert.Equal(7, General.SelectedItemType);
		Play.Get<ItemEquip>("Canvas/List/3/Equip").Equip();
		Play.Arrive("HeroStatus");
		Assert.Equal(3, Equipped("Weapon", 5));
		// The swap frees item 1 (wearer 0) and puts item 3 on hero 5.
		Assert.Equal(new[] { 0, 5 }, new[] { Wearer(1), Wearer(3) });

		Play.Get<HeroStatus>(Status + "Weapon").ReleaseWeapon(0);
		Play.Arrive("hero");
		Assert.Equal(0, Equipped("Weapon", 5));
		Assert.Equal(0, Wearer(3));
		Assert.Equal(1, General.ItemListViewType);
		Assert.Equal(0, General.ReturnView);

		OpenStatus(5);
		Play.Get<HeroStatus>(Status + "Return").Return();
		Play.Arrive("hero");
		GameObject content = GameObject.Find("Canvas/View/content");
		// Content pushed to -800 must slide back to 0 within half a second of HeroReturn.
		content.transform.position = new Vector3(-800, 0);
		Play.Get<HeroSelect>("Canvas/View/content").HeroReturn();
		Frames.Run(0.5f);
		Assert.Equal(0, content.transform.position.x);

		// パーティ画面から開いたときは、パーティ画面へだけ戻る
		OpenStatus(5);
		// With PartyToHeroStatus set, Return leads to the party scene and stays there.
		General.PartyToHeroStatus = 1;
		Play.Get<HeroStatus>(Status + "Return").Return();
		Play.Arrive("party");
		Frames.Run(0.5f);
		Assert.Equal("party", Play.Scene());
	}

	[Fact]
	public void TheStrongestFreeItemsAreEquippedAndAllCanBeReleased()
	{
		Save("0");
		Items();
		Heroes();
		OpenStatus(5);
		Play.Get<equip_all>(Status + "EquipAll").Equip_Strongest();
		Play.Arrive("hero");
		// 剣は 9+10 (勇者1の 95 は取らない)、兜 5、指輪はスキルLvの高い 7
		Assert.Equal(new[] { 2, 5, 7, 0, 0 }, new[] { "Weapon", "Helm", "Accesory", "Armor", "Shoes" }.Select(s => Equipped(s, 5)));
		// Item 1 goes back to wearer 0 when item 2 takes its slot, and item 4 stays with hero 1.
		Assert.Equal(new[] { 0, 5, 0, 1, 5, 0, 5 }, Enumerable.Range(1, 7).Select(Wearer));

		OpenStatus(5);
		Play.Get<equip_all>(Status + "EquipAll").PressEquipReleaseButton();
		Play.Arrive("hero");
		Assert.Equal(new[] { 0, 0, 0 }, new[] { "Weapon", "Helm", "Accesory" }.Select(s => Equipped(s, 5)));
		// Release clears only hero 5's slots; item 4 stays on hero 1.
		Assert.Equal(new[] { 0, 0, 0, 1, 0, 0, 0 }, Enumerable.Range(1, 7).Select(Wearer));
	}

	[Fact]
	public void ARecruitPaysItsPriceAndCountsTheHeroes()
	{
		Save("0");
		// Heroes 1, 5 and 6 to 12 make nine, so hiring hero 2 is the tenth.
		Play.Sql("update Hero set Lv=1 where id between 6 and 12");
		PlayerPrefs.SetString("Money", "500");
		PlayerPrefs.Save();
		Heroes();
		Assert.Equal("500", Play.Text("Score/txtGold"));
		Assert.Null(GameObject.Find(Join + "5"));
		// Prices grow by 1.6 down the list: 200, 320, 512; 500 Gold covers the first two.
		Assert.Equal(new[] { "200G", "320G", "512G" }, new[] { 2, 3, 4 }.Select(id => Play.Text(Join + id + "/gold/gold")));
		Assert.Equal(new[] { true, true, false }, new[] { 2, 3, 4 }.Select(id => Play.Get<Button>(Join + id + "/Button").interactable));
		Assert.Equal("攻:16", Play.Text(Join + "2/StatusPanel/Atk"));
		Assert.Equal("魔導士の塔", Play.Text(Join + "2/guild/guildname"));

		// 10人目: 実績2
		Play.Get<joinnewhero>(Join + "2/Button").join();
		Play.Until(() => GameObject.Find(Join + "2") == null);
		Assert.Equal(1, Stats(2)[0]);
		// 500 - 200 = 300.
		Assert.Equal(300, (int)General.Money);
		Assert.Equal("300", PlayerPrefs.GetString("Money"));
		Assert.Equal(new[] { 0, 1 }, new[] { 1, 2 }.Select(id => Play.Int("select get from achievement where id=" + id)));
		Assert.NotNull(GameObject.Find(List + "2"));

		// 512G には足りない (一覧も読み直さない)
		GameObject four = GameObject.Find(Join + "4");
		// 512 is over the 300 left, so nothing changes and row 4 stays.
		Play.Get<joinnewhero>(Join + "4/Button").join();
		Frames.Run(0.5f);
		Assert.Equal(0, Stats(4)[0]);
		Assert.Equal(300, (int)General.Money);
		Assert.True(four != null);
	}
}
