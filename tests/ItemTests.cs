/*
 * Tests the item list in its equip and sell modes, selling items by rank and type from the
 * sell-all dialog, and item upgrading. Each test resets the world with Play.Fresh, seeds the item
 * and Hero tables with SQL, starts the game, and opens scenes whose object trees are built by
 * entries in Scenes.Builders. The tests call the scripts' UI handlers directly and step frames
 * between calls. They then check both the labels the scripts write and the rows left in the
 * database.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// アイテム一覧 (装備、売却、まとめ売り)、アイテム強化
public class ItemTests
{
	/// <summary>
	/// Rows are created under this scroll content and named 0, 1, 2 in display order, so List + 1 +
	/// "/equip" addresses the second row's label.
	/// </summary>
	const string List = "Canvas/Panel/Panel/Scroll Content/";

	/// <summary>
	/// Builds the ItemList scene: a sell-all button, a return button, the row prefab with its
	/// private fields wired by Host.Set, the controller that clones it, and the Dialog prefab used
	/// for selling.
	/// </summary>
	static void ListScene()
	{
		Host.Make("Main Camera", typeof(Camera)).tag = "MainCamera";
		Host.Make("Canvas/Panel/btnSell_All/Text", typeof(Text));
		Host.Make("Canvas/Panel/btnSell_All", typeof(Button), typeof(ItemEquip));
		Host.Make("Canvas/Return", typeof(Button), typeof(itemListReturnButton));
		GameObject item = Host.Prefab("Prefab/ItemListNode", typeof(itemliste_item));
		var node = item.GetComponent<itemliste_item>();
		string[] texts = { "ItemName:Text", "ItemNum:ItemNum", "id:id", "equip:equip", "rank:rank", "sellMoney:sellMoney", "tcount:tcount", "equipheroid:equipid" };
		foreach (string t in texts) Host.Set(node, t.Split(':')[0], Host.Make<Text>(item, t.Split(':')[1]));
		// The prefab's equipid text starts as "0", so clones start with it unless a row writes a
		// hero id, as row 1 does with "2".
		item.transform.Find("equipid").GetComponent<Text>().text = "0";
		Host.Set(node, "btn", Host.Make(item, "btnEquip", typeof(Button), typeof(ItemEquip)).GetComponent<Button>());
		Host.Set(node, "btnSell", Host.Make(item, "btnSell", typeof(Button), typeof(ItemEquip)).GetComponent<Button>());
		Host.Set(node, "uiBackground", Host.Make<Image>(item, "bg"));
		Host.Set(node, "uiIcon", Host.Make<Image>(item, "icon"));
		Host.Set(node, "EquipHero", Host.Make<Image>(item, "EquipHero"));
		Toggle sell = Host.Make<Toggle>(item, "ToggleSell");
		sell.gameObject.tag = "ItemListSellToggle";
		Host.Set(node, "tglSell", sell);
		// The controller sits at the List path without its trailing slash and gets the row prefab
		// in its field "prefab".
		Host.Set(Host.Make<itemlistcontroller>(null, List.TrimEnd('/')), "prefab", item);

		// The sell tests read these children under Canvas/sellDialog after ItemSell or sell_All,
		// so the names here must match those paths.
		GameObject dialog = Host.Prefab("Prefab/Dialog", typeof(RectTransform));
		foreach (string t in new[] { "sellName", "Text", "itemID", "sellMoney" }) Host.Make(dialog, t, typeof(Text));
		Host.Make(dialog, "Image", typeof(Image));
		Host.Make(dialog, "OK", typeof(Button), typeof(itemSellDialog));
	}

	/// <summary>
	/// Builds the additive sell_all_dialog scene: RankBox and TypeBox are the two ComboBoxes that
	/// sellOK_All reads, and OK carries itemSellDialog.
	/// </summary>
	static void SellAllDialog()
	{
		Host.Make("DialogCanvas", typeof(Canvas), typeof(sell_all_dialog));
		Host.Make("DialogCanvas/Panel/RankBox", typeof(ComboBox));
		Host.Make("DialogCanvas/Panel/TypeBox", typeof(ComboBox));
		Host.Make("DialogCanvas/Panel/OK", typeof(Button), typeof(itemSellDialog));
	}

	static void Open(string scene)
	{
		Scenes.Builders["ETC"] = () => Host.Make("Canvas/GameObject/btnAllHeroEquipRelease").transform.parent.gameObject.AddComponent<ETCMenu>();
		Scenes.Builders["HeroStatus"] = () => { };
		Scenes.Builders["ItemList"] = ListScene;
		Scenes.Builders["sell_all_dialog"] = SellAllDialog;
		Play.Open(scene);
	}

	// 持ち物: 武器 剣4 (ランク1 攻17)、剣1 (ランク0 攻7)、剣31 (ランク10 攻105、勇者2が装備)、兜5 (ランク1)
	static void Items()
	{
		Play.Fresh();
		// Hero 2's Weapon=3 points at item id 3, and that row's last column is 2, so the item and
		// the hero both record that item 3 is worn by hero 2.
		Play.Sql("update Hero set Lv=1, Weapon=3 where id=2");
		Play.Sql("insert into item values (1, 7, 4, 1, 0, 0, 0, 0), (2, 7, 1, 1, 0, 0, 0, 0), (3, 7, 31, 1, 0, 0, 0, 2), (4, 1, 5, 2, 0, 0, 0, 0)");
		Play.Start();
		// Type 7 is the weapon type (the helm is type 1), so only the three swords are listed.
		General.SelectedItemType = 7;
	}

	/// <summary>
	/// Lists the ids of the items still owned, in id order; after item 1 is sold this gives
	/// "2,3,4".
	/// </summary>
	static string Owned() { return string.Join(",", Play.Sql("select id from item order by id").Rows.Select(r => r["id"])); }

	[Fact]
	public void TheListEquipsTheSelectedHeroAndAsksWhenAnotherWearsIt()
	{
		Items();
		// Hero 1 is the hero that Equip acts on.
		General.SelectedHero = 1;
		// 装備の画面では まとめ売りボタンがなく、各行の Update がそれを探して毎回投げる
		Play.Ignored.Add("itemliste_item.Update");
		Open("HeroStatus");
		Open("ItemList");
		Assert.Equal(new[] { "剣4 Lv1", "剣31 Lv1", "剣1 Lv1" }, Enumerable.Range(0, 3).Select(i => Play.Text(List + i + "/Text")));
		Assert.Equal("攻撃力:17", Play.Text(List + "0/ItemNum"));
		Assert.Equal("装備中", Play.Text(List + "1/equip"));
		Assert.Equal("2", Play.Text(List + "1/equipid"));
		Assert.False(GameObject.Find("Canvas/Panel/btnSell_All") != null);

		// Row 0 is item 1 (剣4). Equipping it sets hero 1's Weapon to 1 and item 1's equip column
		// to hero id 1.
		Play.Get<ItemEquip>(List + "0/btnEquip").Equip();
		Play.Until(() => Play.Scene() == "HeroStatus");
		Assert.Equal(1, Play.Int("select Weapon from Hero where id=1"));
		Assert.Equal(1, Play.Int("select equip from item where id=1"));

		// 勇者2の剣31: 聞いてから付け替える
		Open("ItemList");
		// Row 1 is item 3, which hero 2 wears, so Equip shows a confirmation instead of equipping
		// at once; one frame lets the dialog appear.
		Play.Get<ItemEquip>(List + "1/btnEquip").Equip();
		Frames.Step(1 / 30f);
		Assert.StartsWith("他の勇者が装備しているアイテムです", Play.Text("DialogManager/SelectDialog/Message"));
		Play.Get<Button>("DialogManager/SelectDialog/Yes").onClick.Invoke();
		Play.Until(() => Play.Scene() == "HeroStatus");
		Assert.Equal(0, Play.Int("select Weapon from Hero where id=2"));
		Assert.Equal(3, Play.Int("select Weapon from Hero where id=1"));
		// After the swap, item 1 is free again (hero 1 let it go) and item 3 belongs to hero 1,
		// which gives the column order 0,0,1,0.
		Assert.Equal("0,0,1,0", string.Join(",", Play.Sql("select equip from item order by id").Rows.Select(r => r["equip"])));
	}

	[Fact]
	public void FromTheEtcMenuItemsAreSoldOneByOneCheckedOrAllByRank()
	{
		Items();
		Open("ETC");
		// Opening the list from the ETC menu gives the sell mode, with sell buttons, toggles and
		// the sell-all button.
		Play.Get<ETCMenu>("Canvas/GameObject").ETC_ItemList();
		Play.Arrive("ItemList");
		// 1本売る: (ランク+1)x50 + Lvx100
		Assert.Equal("200", Play.Text(List + "0/sellMoney"));
		Play.Get<ItemEquip>(List + "0/btnSell").ItemSell();
		Frames.Step(1 / 30f);
		Assert.Equal("200G\nで売却します。よろしいですか？", Play.Text("Canvas/sellDialog/Text"));
		Play.Get<itemSellDialog>("Canvas/sellDialog/OK").sellOK();
		Play.Arrive("ItemList");
		Assert.Equal("2,3,4", Owned());
		// Money starts at 0 after Fresh, so the 200 from the sale is the whole balance.
		Assert.Equal(200, (int)General.Money);

		// 印を付けたものをまとめて (装備中の剣31 には印がない): 剣1
		Assert.False(GameObject.Find(List + "0/ToggleSell") != null);
		// After the sale, row 0 is worn item 3 (no toggle) and row 1 is 剣1. Checking it changes
		// the sell-all label after one frame.
		Play.Get<Toggle>(List + "1/ToggleSell").isOn = true;
		Frames.Step(1 / 30f);
		Assert.Equal("選択したアイテムを売る", Play.Text("Canvas/Panel/btnSell_All/Text"));
		Play.Get<ItemEquip>("Canvas/Panel/btnSell_All").sell_All();
		Frames.Step(1 / 30f);
		Assert.Equal("1 個のアイテムを選択", Play.Text("Canvas/sellDialog/sellName"));
		Play.Get<itemSellDialog>("Canvas/sellDialog/OK").sellOK();
		Play.Arrive("ItemList");
		Assert.Equal("3,4", Owned());
		// 剣1 is rank 0 and Lv 1, so it sells for 50 + 100 = 150, giving 200 + 150 = 350.
		Assert.Equal(350, (int)General.Money);

		// 印がなければ まとめ売りの画面: ランク2未満の全種類 (装備中は残る)
		Play.Get<ItemEquip>("Canvas/Panel/btnSell_All").sell_All();
		Play.Until(() => GameObject.Find("DialogCanvas") != null);
		// Index 1 means below rank 2, in the same way that index 3 means below rank 4 in the next
		// test. The type box keeps its default.
		Play.Get<ComboBox>("DialogCanvas/Panel/RankBox").SelectedIndex = 1;
		Play.Get<itemSellDialog>("DialogCanvas/Panel/OK").sellOK_All();
		// The rows are deleted at once, but the money only arrives later, hence the 0.6 s run
		// before the balance is checked.
		Assert.Equal("3", Owned());
		Frames.Run(0.6f);
		// 兜5: ランク1x50 + 250 (Lv2 は 250x1.2)
		Assert.Equal(350 + 50 + 300, (int)General.Money);
		Assert.Equal("350G 手に入れた！", Play.Text("DialogCanvas/MsgPanel/Text"));
		// Cancelling closes the dialog scene, and the wait confirms that DialogCanvas is gone.
		Play.Get<itemSellDialog>("DialogCanvas/Panel/OK").sellCancel_All();
		Play.Until(() => GameObject.Find("DialogCanvas") == null);
	}

	[Fact]
	public void SellAllTakesTheChosenTypeBelowTheChosenRankButNotWornItemsOrAccessories()
	{
		Play.Fresh();
		// Hero 1 wears item 4, whose last column is 1, so item 4 must survive both sales.
		Play.Sql("update Hero set Weapon=4 where id=1");
		// 剣1 (ランク0)、剣10 (ランク3)、剣13 (ランク4)、剣2 (装備中)、兜1 (ランク0)、指輪1
		Play.Sql("insert into item values (1, 7, 1, 1, 0, 0, 0, 0), (2, 7, 10, 1, 0, 0, 0, 0), (3, 7, 13, 1, 0, 0, 0, 0), (4, 7, 2, 1, 0, 0, 0, 1), (5, 1, 1, 1, 0, 0, 0, 0), (6, 6, 1, 1, 0, 1, 1, 0)");
		Play.Start();
		Scenes.Builders["sell_all_dialog"] = SellAllDialog;
		// Loads the dialog scene additively on top of main, without passing through the list.
		FadeManager.Instance.LoadAddLevel("sell_all_dialog", 0);
		Play.Until(() => GameObject.Find("DialogCanvas") != null);
		var ok = Play.Get<itemSellDialog>("DialogCanvas/Panel/OK");
		// 種類6 は武器、ランク3 は「4未満」
		Play.Get<ComboBox>("DialogCanvas/Panel/TypeBox").SelectedIndex = 6;
		Play.Get<ComboBox>("DialogCanvas/Panel/RankBox").SelectedIndex = 3;
		// Index 3 sells weapons below rank 4: item 1 (rank 0) and item 2 (rank 3). Item 3 (rank
		// 4), worn item 4, the helm and the ring remain.
		ok.sellOK_All();
		Assert.Equal("3,4,5,6", Owned());
		Frames.Run(0.6f);
		// The prices are 250 + 50 x rank: 250 for rank 0 plus 250 + 150 for rank 3, 650 in all.
		Assert.Equal(250 + 3 * 50 + 250, (int)General.Money);
		// 種類0 は装飾品のほかすべて、ランク10 はすべて
		Play.Get<ComboBox>("DialogCanvas/Panel/TypeBox").SelectedIndex = 0;
		Play.Get<ComboBox>("DialogCanvas/Panel/RankBox").SelectedIndex = 10;
		// All types and all ranks sell item 3 and the helm, but worn item 4 and ring 6 stay.
		ok.sellOK_All();
		Assert.Equal("4,6", Owned());
	}

	/// <summary>
	/// Builds the upgrade screen: four magnification toggles in one ToggleGroup so that only one is
	/// on, the page and type selectors, the weapon and helm tabs, and the ItemLevelUpNode prefab
	/// that gets one instance per item.
	/// </summary>
	static void UpgradeScene()
	{
		string lv = "Canvas/View/content/LvUpContents/";
		ToggleGroup group = Host.Make<ToggleGroup>(null, lv + "Magni/magnification/Toggle1");
		foreach (string m in new[] { "×1", "×10", "×25", "MAX" })
		{
			Toggle t = Host.Make<Toggle>(group.gameObject, m);
			t.group = group;
			Host.Make<Text>(t.gameObject, "Label").text = m;
		}
		// Creating the Content path also creates ItemUpGrade, which is taken as the root for the
		// selectors and tabs.
		GameObject up = Host.Make(lv + "ItemUpGrade/Content").transform.parent.gameObject;
		Host.Make(up, "PageBox/Text", typeof(Text));
		Host.Make(up, "PageBox", typeof(ComboBox_Upgrade), typeof(ItemUpGradePageSelect));
		Host.Make(up, "ComboBox/Text", typeof(Text));
		Host.Make(up, "ComboBox", typeof(ItemUpGradeTypeSelect));
		Host.Make(up, "Tabs/btnWeapon", typeof(Button), typeof(itemPageSelectButton));
		Host.Make(up, "Tabs/btnHelm", typeof(Button), typeof(itemPageSelectButton));
		GameObject node = Host.Prefab("Prefab/ItemLevelUpNode");
		foreach (string t in new[] { "Text", "TextDesc", "LvlGold", "TextGold" }) Host.Make(node, t, typeof(Text));
		Host.Make(node, "Image", typeof(Image));
		Host.Make(node, "EquipHero", typeof(Image));
		Host.Make(node, "btnLvUp", typeof(Button), typeof(itemLevelUp));
	}

	const string Nodes = "Canvas/View/content/LvUpContents/ItemUpGrade/";

	/// <summary>
	/// Picks the multiplier by toggle name: "×1", "×10", "×25" or "MAX".
	/// </summary>
	static void Magnification(string m)
	{
		Play.Get<Toggle>("Canvas/View/content/LvUpContents/Magni/magnification/Toggle1/" + m).isOn = true;
	}

	[Fact]
	public void UpgradingRaisesLevelAndPlusForGoldUpToTheCap()
	{
		Play.Fresh();
		// Money is kept in PlayerPrefs as a string and is set before Start so the game loads it.
		// 10^15 is enough that cost never stops an upgrade.
		PlayerPrefs.SetString("Money", "1000000000000000");
		PlayerPrefs.Save();
		// 剣4 (ランク1、攻17) Lv1、剣1 (ランク0、攻7) Lv97 plus 5、兜1
		Play.Sql("insert into item values (1, 7, 4, 1, 0, 0, 0, 0), (2, 7, 1, 97, 5, 0, 0, 0), (3, 1, 1, 1, 0, 0, 0, 0)");
		Play.Start();
		Play.Open("upgrade", UpgradeScene);
		Play.Get<itemPageSelectButton>(Nodes + "Tabs/btnWeapon").ListChangeWeapon();
		Frames.Step(1 / 30f);
		Assert.Equal("武器", Play.Text(Nodes + "ComboBox/Text"));
		Assert.Equal("1/1", Play.Text(Nodes + "PageBox/Text"));
		Assert.Equal("剣1 Lv97 (Max:99)", Play.Text(Nodes + "Content/0/Text"));
		Assert.Equal("剣4 Lv1 (Max:99)", Play.Text(Nodes + "Content/1/Text"));
		Assert.Equal("500", Play.Text(Nodes + "Content/1/TextGold"));
		// TextDesc shows base attack plus the item's plus: 剣1 has 7 + 5 = 12.
		Assert.Equal("攻撃力:12", Play.Text(Nodes + "Content/0/TextDesc"));

		// x10: 1回ごとに 500, 600, 720, ... (General.roop)、plus はランク+1 ずつ
		Magnification("×10");
		// Ten upgrades at rank 1 each add rank+1 = 2, so plus goes from 0 to 20 and Lv from 1 to
		// 11; attack becomes 17 + 20 = 37.
		Play.Get<itemLevelUp>(Nodes + "Content/1/btnLvUp").itemUp10();
		DataRow item = Play.Sql("select * from item where id=1").Rows[0];
		Assert.Equal(11, (int)item["lv"]);
		Assert.Equal(20, (int)item["plus"]);
		// The ten costs follow General.roop, starting 500, 600, 720, and add up to 12964.
		Assert.Equal(1000000000000000 - 12964, General.Money);
		Assert.Equal("攻撃力:37", Play.Text(Nodes + "Content/1/TextDesc"));

		// Lv99 で止まる
		Play.Get<itemLevelUp>(Nodes + "Content/0/btnLvUp").itemUp();
		Assert.Equal(99, Play.Int("select lv from item where id=2"));
		Assert.Equal("攻撃力:14", Play.Text(Nodes + "Content/0/TextDesc"));

		// 種類を変えると一覧が変わる
		Play.Get<itemPageSelectButton>(Nodes + "Tabs/btnHelm").ListChangeHelm();
		Frames.Step(1 / 30f);
		Assert.Equal("頭", Play.Text(Nodes + "ComboBox/Text"));
		Assert.Equal("兜1 Lv1 (Max:99)", Play.Text(Nodes + "Content/0/Text"));
		Assert.Null(GameObject.Find(Nodes + "Content/1"));
	}
}
