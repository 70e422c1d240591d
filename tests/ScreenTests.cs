/*
 * Builds each screen's scene objects through Scenes.Builders or Play.Open callbacks, then drives
 * that screen's components and checks texts, sprites, colors, database rows and preferences. Etc
 * opens the ETC menu only when another scene is current, Answer checks the dialog labels, presses
 * one button and expects the dialog gone, and ItemLibraryScene lays out the item library. The
 * tests cover the enemy library, skill list, item library, ETC navigation, reset and equipment
 * release, options, help panels and small animated behaviours, the last stepping 150 frames of
 * 1/30 second and recording each change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// モンスター図鑑、スキル一覧、アイテム図鑑、その他メニュー、オプション、ヘルプ、小さな動き
public class ScreenTests
{
	[Fact]
	public void EnemyLibraryShowsOpenedFieldsAndHidesLockedOnes()
	{
		Play.Fresh();
		Play.Sql("update enemyMasterN set DOWN=4 where id=1");
		Play.Sql("update enemyMasterN set OPEN=1, DOWN=3 where id=12");
		Play.Start();
		// The library scene gets only a slider ranging 1 to 561, an image, six texts and the
		// enemyLibrary component.
		Play.Open("library", () =>
		{
			GameObject g = Host.Make("Canvas/GameObject");
			Slider s = Host.Make<Slider>(g, "Slider");
			s.minValue = 1;
			s.maxValue = 561;
			Host.Make(g, "Image", typeof(Image));
			foreach (string t in new[] { "monID", "monHP", "monDOWN", "monGold", "monExp", "monRank" }) Host.Make(g, t, typeof(Text));
			Host.Make("Library", typeof(enemyLibrary));
		});
		Frames.Step(1 / 30f);
		var lib = Play.Get<enemyLibrary>("Library");
		Func<string[]> texts = () => new[] { "monID", "monHP", "monDOWN", "monGold", "monExp", "monRank" }.Select(t => Play.Text("Canvas/GameObject/" + t)).ToArray();
		Image img = Play.Get<Image>("Canvas/GameObject/Image");
		// Exp = PAY/10 x (倒した数 x ランク) + PAY/10
		Assert.Equal(new[] { "Floor:1", "基本HP:30", "倒した数:4", "基本Gold:10", "基本Exp:5", "ランク:1" }, texts());
		Assert.Equal("mon_1", img.sprite.name);
		Assert.Equal(Color.white, img.color);
		// Moving left from floor 1 stays on floor 1; moving right reaches floor 2, which is not
		// opened, so every value shows ??? and the image turns black.
		lib.monChangeL();
		Assert.Equal("Floor:1", texts()[0]);
		lib.monChangeR();
		Assert.Equal(new[] { "Floor:2", "基本HP:???", "倒した数:???", "基本Gold:???", "基本Exp:???", "ランク:???" }, texts());
		Assert.Equal(Color.black, img.color);
		Play.Get<Slider>("Canvas/GameObject/Slider").value = 12;
		lib.SliderValueChange();
		// Floor 12 has 3 kills at rank 2: PAY/10 x (3x2 + 1) = 14, so PAY/10 is 2.
		Assert.Equal(new[] { "Floor:12", "基本HP:63", "倒した数:3", "基本Gold:21", "基本Exp:14", "ランク:2" }, texts());
		Play.Get<Slider>("Canvas/GameObject/Slider").value = 561;
		// At the slider maximum of 561, moving right stays put; floor 561 shows sprite mon_272, so
		// floor and sprite numbers differ.
		lib.monChangeR();
		Assert.Equal("Floor:561", texts()[0]);
		Assert.Equal("mon_272", img.sprite.name);
		// まだ読んでいない敵は、その敵の行だけを読む
		Play.Sql("update enemyMasterN set OPEN=1 where id=5");
		// With the cached sprite name for index 4 cleared and row 5 opened only in the database,
		// the shown HP must match that row while the attack list keeps all 561 entries.
		General.EnemySpriteSrc[4] = "";
		Play.Get<Slider>("Canvas/GameObject/Slider").value = 5;
		lib.SliderValueChange();
		Assert.Equal(new[] { "Floor:5", "基本HP:" + Play.Sql("select HP from enemyMasterN where id=5").Rows[0]["HP"] }, texts().Take(2));
		Assert.Equal(561, General.EnemyAttack.Count);
	}

	[Fact]
	public void SkillListShowsGlobalAndHeroSkillsWithLevelMaxAndCost()
	{
		Play.Fresh();
		Play.Sql("update Hero set Lv=1 where id=3");
		Play.Sql("update hero_skill set lv=2 where hid=0 and sid=49");
		Play.Sql("update hero_skill set lv=1 where hid=0 and sid=51");
		// Dimension 1 feeds the cost and maximum rules checked below.
		PlayerPrefs.SetInt("Dimengeion", 1);
		PlayerPrefs.Save();
		Play.Start();
		// スキル画面はメニューが "upgrade" と呼ぶシーン
		Play.Open("upgrade", () =>
		{
			GameObject node = Host.Prefab("Prefab/SkillNode");
			foreach (string t in new[] { "TextName", "TextDesc", "LvlGold" }) Host.Make(node, t, typeof(Text));
			Host.Make(node, "btnLvUP", typeof(Button));
			Host.Make(node, "btnLvUP10", typeof(Button));
			Host.Set(Host.Make<ScrollController>(null, "Canvas/Scroll/content"), "prefab", node.transform);
		});
		Func<int, string, GameObject> part = (i, name) => GameObject.Find("Canvas/Scroll/content/" + i + "/" + name);
		Func<int, string> row = i => string.Join(" | ", new[] { "TextName", "TextDesc", "LvlGold" }.Select(t => part(i, t).GetComponent<Text>().text))
			+ (part(i, "btnLvUP") != null ? " +1" : "") + (part(i, "btnLvUP10") != null ? " +10" : "");
		// Five rows are built from the node prefab.
		Assert.Equal(5, GameObject.Find("Canvas/Scroll/content").transform.childCount);
		// 費用は prise x 1.2^(Lv-1)、次元の扉は prise x (次元+1) x 8、最大は +10 x 次元 (最大1のものは 1 のまま)
		Assert.Equal("攻撃力アップ Lv:2 | 攻撃のダメージ+1%(最大:109) | Gold:120 +1 +10", row(0));
		// At its maximum of 1 the row shows no level-up buttons.
		Assert.Equal("自動前進 Lv:1 | 勇者が自動で前進する(最大:1) | Gold:5,000", row(1));
		// The dimension door costs prise x (1+1) x 8 = 1,600,000; below its maximum of 1 only the
		// +1 button appears.
		Assert.Equal("次元の扉 Lv:0 | 次の次元へ進める(最大:1) | Gold:1,600,000 +1", row(2));
		// At Lv 1 the cost is prise x 1.2^0, so 200 unscaled.
		Assert.Equal("必殺技 Lv:1 | 必殺技の確率+2%(最大:60) | Gold:200 +1 +10", row(3));
		// HeroIds gives each row's owner: three rows for 0, then hero 1 and hero 3.
		Assert.Equal(new[] { 0, 0, 0, 1, 3 }, ScrollController.HeroIds);
	}

	/// <summary>
	/// Lays out the item library scene: a list-entry prefab whose text and image fields are
	/// assigned by name, a sell-all button, the list controller under Canvas/Scroll/content holding
	/// that prefab, and a shield page button.
	/// </summary>
	static void ItemLibraryScene()
	{
		GameObject node = Host.Prefab("Prefab/LibraryItem", typeof(itemLibrary_item));
		var item = node.GetComponent<itemLibrary_item>();
		foreach (string t in new[] { "ItemName", "ItemNum", "rank" }) Host.Set(item, t, Host.Make<Text>(node, t));
		Host.Set(item, "uiBackground", Host.Make<Image>(node, "Background"));
		Host.Set(item, "uiIcon", Host.Make<Image>(node, "Icon"));
		Host.Make("Canvas/Panel/btnSell_All", typeof(Button));
		Host.Set(Host.Make<itemLibraryController>(null, "Canvas/Scroll/content"), "prefab", node);
		Host.Make("Canvas/Panel/btnShield", typeof(itemPageSelectButton));
	}

	[Fact]
	public void ItemLibraryListsEveryItemOfATypeAndBlacksOutUnfoundOnes()
	{
		Play.Fresh();
		// Type 0 is the weapon page, whose rows are checked first.
		General.SelectedItemType = 0;
		Play.Sql("update weapon set Get=1 where id in (1, 2)");
		Play.Sql("update shield set Get=1 where id=4");
		Play.Start();
		Etc().itemLibrary();
		Scenes.Builders["itemLibrary"] = ItemLibraryScene;
		Play.Until(() => Play.Scene() == "itemLibrary");
		Frames.Step(1 / 30f);
		const string list = "Canvas/Scroll/content/";
		// Each row joins name, stat and rank texts with the icon's sprite name and color.
		Func<int, string> row = i => string.Join(" ", new[] { "ItemName", "ItemNum", "rank" }.Select(t => Play.Text(list + i + "/" + t)))
			+ " " + Play.Get<Image>(list + i + "/Icon").sprite.name + " " + Play.Get<Image>(list + i + "/Icon").color;
		// 武器 33 本、ランク順。見つけていないものは ??? で黒く
		Assert.Equal(33, GameObject.Find("Canvas/Scroll/content").transform.childCount);
		Assert.Equal("剣1 基本攻撃力:7 ★0 weapon_1 RGBA(1, 1, 1, 1)", row(0));
		Assert.Equal("剣2 基本攻撃力:9 ★0 weapon_2 RGBA(1, 1, 1, 1)", row(1));
		// Weapon 3 has not been found, so its name and stat show ??? and its icon keeps its sprite
		// but turns black, while its rank stays visible.
		Assert.Equal("??? 基本攻撃力:？？？ ★0 weapon_3 RGBA(0, 0, 0, 1)", row(2));
		Assert.Equal("??? 基本攻撃力:？？？ ★10 weapon_33 RGBA(0, 0, 0, 1)", row(32));
		Assert.NotNull(GameObject.Find("Canvas/Panel/btnSell_All"));

		// 盾に切り替え (同じシーンを読み直す)
		Play.Get<itemPageSelectButton>("Canvas/Panel/btnShield").selectShield();
		Play.Until(() => GameObject.Find(list + "3/ItemName") != null && Play.Text(list + "3/ItemName") == "盾4");
		Assert.Equal("盾4 基本防御力:11 ★1 shield_4 RGBA(1, 1, 1, 1)", row(3));
		Assert.Equal("??? 基本防御力:？？？ ★1 shield_5 RGBA(0, 0, 0, 1)", row(4));
	}

	/// <summary>
	/// Returns the ETC menu, first opening the ETC scene with only the equipment-release button and
	/// the menu component when another scene is current.
	/// </summary>
	static ETCMenu Etc()
	{
		if (Play.Scene() != "ETC") Play.Open("ETC", () => Host.Make("Canvas/GameObject/btnAllHeroEquipRelease", typeof(Button)).transform.parent.gameObject.AddComponent<ETCMenu>());
		return Play.Get<ETCMenu>("Canvas/GameObject");
	}

	// ダイアログのボタンを押す
	static void Answer(string button)
	{
		// Before pressing, the three buttons must carry the default labels for Yes, No and Close;
		// after one frame the dialog must be gone.
		Assert.Equal(new[] { "はい", "いいえ", "閉じる" }, new[] { "Yes", "No", "Close" }.Select(b => Play.Text("DialogManager/SelectDialog/" + b + "/Text")));
		Play.Get<Button>("DialogManager/SelectDialog/" + button).onClick.Invoke();
		Frames.Step(1 / 30f);
		Assert.Null(GameObject.Find("DialogManager/SelectDialog"));
	}

	[Fact]
	public void EtcMenuOpensEachScreenAndRemembersWhereItCameFrom()
	{
		Play.Fresh();
		Play.Start();
		// Each entry pairs an ETC menu call with the scene it must open.
		var screens = new (Action<ETCMenu> press, string scene)[]
		{
			(m => m.ETC_ItemList(), "ItemList"), (m => m.Achievement(), "achievement"), (m => m.Help(), "help"), (m => m.Library(), "library"),
			(m => m.OPTION(), "option"), (m => m.serial(), "serial"), (m => m.itemLibrary(), "itemLibrary"),
		};
		foreach (var (press, scene) in screens)
		{
			// Each target scene loads with no builder registered.
			Scenes.Builders.Remove(scene);
			press(Etc());
			Play.Until(() => Play.Scene() == scene);
			// While on the screen, ETC is the last history entry; ReturnLevel removes it and goes
			// back to ETC.
			Assert.Equal("ETC", SceneChangeList.SceneChangeArray.Last());
			FadeManager.Instance.ReturnLevel(0);
			Play.Until(() => Play.Scene() == "ETC");
		}
		// After the loop ItemListViewType is 3 and the history is back to main alone.
		Assert.Equal(3, General.ItemListViewType);
		Assert.Equal(new[] { "main" }, SceneChangeList.SceneChangeArray);
	}

	[Fact]
	public void ResetAndEquipReleaseAskFirstThenClearTheSave()
	{
		Play.Fresh();
		// Sets up progress in the tables and preferences that the reset is checked against below.
		Play.Sql("update enemyMasterN set OPEN=1, DOWN=7 where id<=3");
		Play.Sql("update weapon set Get=1");
		Play.Sql("update Hero set Lv=5, Weapon=1, Helm=2 where id=2");
		Play.Sql("update hero_skill set lv=1 where sid=51");
		Play.Sql("insert into item values (1, 7, 1, 1, 0, 0, 0, 2), (2, 1, 1, 1, 0, 0, 0, 2)");
		Play.Sql("update Party set name='A', p1=2 where id=1");
		Play.Sql("update Quest set Go=1, GoParty=1, Return='x' where id=1");
		PlayerPrefs.SetString("Money", "500");
		PlayerPrefs.SetInt("NowDungeon", 3);
		PlayerPrefs.SetInt("Dimengeion", 1);
		PlayerPrefs.SetInt("Event", 4);
		PlayerPrefs.Save();
		Play.Start();
		ETCMenu etc = Etc();
		// hero2 reads hero 2's level, weapon and helm as text, such as 5,1,2.
		Func<string> hero2 = () => string.Join(",", Play.Sql("select Lv, Weapon, Helm from Hero where id=2").Rows[0].Values);

		// 装備の一括解除: いいえ なら何もしない、はい で全員外す
		etc.AllHeroEquipRelease();
		Assert.StartsWith("すべての勇者の装備を外します。", Play.Text("DialogManager/SelectDialog/Message"));
		Answer("No");
		Assert.Equal("5,1,2", hero2());
		etc.AllHeroEquipRelease();
		Answer("Yes");
		Assert.Equal("5,0,0", hero2());
		// Releasing also clears the equip value of every item row.
		Assert.Equal(0, Play.Int("select count(*) from item where equip<>0"));

		// リセット: 閉じる なら何もしない、はい ですべての進行を消す
		etc.btnReset();
		Assert.StartsWith("ゲームの進行状況をすべてリセットします。", Play.Text("DialogManager/SelectDialog/Message"));
		// Close cancels the reset just as No cancels the release.
		Answer("Close");
		Assert.Equal(500, (int)General.Money);
		etc.btnReset();
		Answer("Yes");
		Assert.Equal(0, (int)General.Money);
		// After reset the dungeon is 1, not 0.
		Assert.Equal(1, General.NowDungeon);
		// 動いているゲームも消したセーブを読み直す (次元、物語、閉じたフィールド)
		Assert.Equal("0,0,0", string.Join(",", General.Dimengeion, General._EventScene, General.EnemyOpen[1]));
		Assert.Equal("0", PlayerPrefs.GetString("Money"));
		// 終了時の保存 (General.SavePrefs) が次元と物語を書き戻さない
		General.SavePrefs();
		// The preferences read 0, 0 and 1 for dimension, event and dungeon, the same as the values
		// after reset.
		Assert.Equal("0,0,1", string.Join(",", PlayerPrefs.GetInt("Dimengeion"), PlayerPrefs.GetInt("Event"), PlayerPrefs.GetInt("NowDungeon")));
		Assert.Equal("0,0,0", hero2());
		// The enemy table keeps a combined OPEN and DOWN total of 1 after reset, not 0.
		Assert.Equal(1, Play.Int("select sum(OPEN) + sum(DOWN) from enemyMasterN"));
		Assert.Equal(0, Play.Int("select sum(Get) from weapon"));
		Assert.Equal(0, Play.Int("select sum(lv) from hero_skill"));
		Assert.Equal(0, Play.Int("select count(*) from item"));
		Assert.Equal(0, Play.Int("select p1 from Party where id=1"));
		Assert.Equal(0, Play.Int("select Go from Quest where id=1"));
	}

	[Fact]
	public void OptionsShowAndSaveTheSettingsStopTheSoundAndCountPlayTime()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("SE", 1);
		PlayerPrefs.SetInt("Spattack_Skip", 1);
		PlayerPrefs.SetInt("AutoSellFlg", 1);
		// GameStart holds a DateTime binary 1 day, 2 hours, 3 minutes and 4 seconds ago; the check
		// below allows 4 to 9 seconds for time spent in the test.
		PlayerPrefs.SetString("GameStart", (DateTime.Now - new TimeSpan(1, 2, 3, 4)).ToBinary().ToString());
		PlayerPrefs.Save();
		Play.Start();
		AudioManager.Instance.PlayBGM("bgm_quest");
		string[] toggles = { "BGM", "SE", "PUSH", "SPATTTACK", "AutoSell", "AutoTrain" };
		Etc().OPTION();
		Scenes.Builders["option"] = () =>
		{
			foreach (string t in toggles) Host.Make("Canvas/" + t, typeof(Toggle), typeof(options));
			Host.Make("startdate", typeof(Text));
			Host.Make("btnSerial", typeof(Button));
			Host.Make("Option", typeof(option));
		};
		Play.Until(() => Play.Scene() == "option");
		Frames.Step(1 / 30f);
		Func<string> shown = () => string.Concat(toggles.Select(t => Play.Get<Toggle>("Canvas/" + t).isOn ? 1 : 0));
		// PUSH は option が表示しない
		Assert.Equal("110110", shown());
		Assert.Matches("^1日 2時間 3分 [4-9]秒$", Play.Text("startdate"));
		AudioSource[] sound = Play.Get<AudioManager>("AudioManager").GetComponentsInChildren<AudioSource>();
		// The first AudioSource holds the BGM and the second the last sound effect, both still
		// playing.
		Assert.Equal(new[] { "bgm_quest", "se_yes" }, sound.Select(s => s.clip.name));
		Assert.True(sound[0].isPlaying && sound[1].isPlaying);

		// 押すと General と PlayerPrefs に残り、切れば音は止まる
		foreach (string t in toggles)
		{
			// Only AutoTrain is switched on; each toggle's handler is found by the same index and
			// called through SendMessage.
			Play.Get<Toggle>("Canvas/" + t).isOn = t == "AutoTrain";
			Play.Get<options>("Canvas/" + t).SendMessage(new[] { "BGMon", "SEon", "PushOn", "spOn", "AutoSell", "AutoTrain" }[Array.IndexOf(toggles, t)]);
		}
		Assert.Equal("0,0,0,0,0,1", string.Join(",", General.BGM, General.SE, General.Push, General.Spattack_Skip, General.AutoSellFlg, General.AutoTrainVisible));
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 1 }, new[] { "BGM", "SE", "Push", "Spattack_Skip", "AutoSellFlg", "AutoTrainVisible" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		// The key appears in PlayerPrefs.json under persistentDataPath, so the save reached the
		// file.
		Assert.Contains("\"AutoTrainVisible\":1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
		Assert.False(sound[0].isPlaying || sound[1].isPlaying);
		// 切ったあとは鳴らない
		AudioManager.Instance.PlaySE("se_yes");
		AudioManager.Instance.PlayBGM("bgm_quest");
		// With BGM and SE off, new play calls start nothing.
		Assert.False(sound[0].isPlaying || sound[1].isPlaying);
		Play.Get<Toggle>("Canvas/BGM").isOn = true;
		Play.Get<options>("Canvas/BGM").BGMon();
		Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
	}

	[Fact]
	public void HelpEntryOpensToItsHeightAndClosesAgain()
	{
		Play.Fresh();
		Play.Start();
		Etc().Help();
		Scenes.Builders["help"] = () =>
		{
			foreach (string id in new[] { "0", "3" })
			{
				// Two entries, 0 and 3, each with a layout element, a button and a panel 300 wide
				// and 0 high.
				GameObject entry = Host.Make("Canvas/Scroll/content/" + id, typeof(LayoutElement));
				Host.Make(entry, "Button", typeof(Button), typeof(help));
				Host.Make<Image>(entry, "Panel").GetComponent<RectTransform>().sizeDelta = new Vector2(300, 0);
			}
		};
		Play.Until(() => Play.Scene() == "help");
		Frames.Step(1 / 30f);
		const string entry = "Canvas/Scroll/content/3";
		Func<float> height = () => Play.Get<RectTransform>(entry + "/Panel").sizeDelta.y;
		Play.Get<help>(entry + "/Button").HelpTest();
		// The opened preferred height of 350 is 300 above the closed height of 50 checked below.
		Assert.Equal(350, Play.Get<LayoutElement>(entry).preferredHeight);
		var seen = Enumerable.Range(0, 6).Select(i => { Frames.Step(1 / 30f); return height(); }).ToArray();
		// 1フレームに 300/5 ずつ開いて止まる
		Assert.Equal(new float[] { 60, 120, 180, 240, 300, 300 }, seen);
		// Entry 0 is not changed by entry 3's button.
		Assert.Equal(0, Play.Get<RectTransform>("Canvas/Scroll/content/0/Panel").sizeDelta.y);
		Play.Get<help>(entry + "/Button").HelpTest();
		// A second press closes the entry: preferred height 50, the poyo clip on the effect
		// source, and within a second the panel back to 0.
		Assert.Equal(50, Play.Get<LayoutElement>(entry).preferredHeight);
		Assert.Equal("poyo", Play.Get<AudioManager>("AudioManager").GetComponentsInChildren<AudioSource>()[1].clip.name);
		Frames.Run(1);
		Assert.Equal(0, height());
	}

	[Fact]
	public void SmallBehavioursDoWhatTheirCodeSays()
	{
		Play.Fresh();
		Play.Start();
		// 340x604 の絵が 1080x1920 の画面に収まる
		Camera cam = Play.Get<Camera>("Main Camera");
		// 3.02 is 604 / 200.
		Assert.Equal(3.02f, cam.orthographicSize, 4);
		// The viewport width is (604/1920) / (340/1080), about 0.99926, and x centres it: (1 -
		// 0.99926) / 2 is about 0.000368.
		Assert.Equal(0.000368f, cam.rect.x, 5);
		Assert.Equal(604f / 1920 / (340f / 1080), cam.rect.width, 5);
		// Score: ツイートの時間は 0 で止まる
		General.TweetDeadCount = 0.5f;
		Frames.Run(0.6f);
		// TweetDeadCount counts down with frame time and stops at 0 instead of reaching -0.1.
		Assert.Equal(0, General.TweetDeadCount);

		// メニューは今のシーンの印を大きく
		Play.Open("upgrade", () => Host.Make<menu>(null, "Menu").icon = Enumerable.Range(0, 6).Select(i => (RectTransform)Host.Make("Menu/" + i).transform).ToArray());
		// Only the fifth icon, the one for the upgrade scene, grows to 56.6; the others stay 30.
		Assert.Equal("30,30,30,30,56.6,30", string.Join(",", Play.Get<menu>("Menu").icon.Select(r => r.sizeDelta.y)));
		// 縦長なら 603.5、そうでなければ 640
		CanvasScaler tall = Host.Make("Tall", typeof(CanvasScaler), typeof(canvasscaler)).GetComponent<CanvasScaler>();
		Frames.Step(1 / 30f);
		Screen.width = 1200;
		CanvasScaler wide = Host.Make("Wide", typeof(CanvasScaler), typeof(canvasscaler)).GetComponent<CanvasScaler>();
		Frames.Step(1 / 30f);
		Screen.width = 1080;
		Assert.Equal(603.5f, tall.referenceResolution.y);
		Assert.Equal(640f, wide.referenceResolution.y);
		// IgnoreTouch rejects the raycast at the origin.
		Assert.False(Host.Make<IgnoreTouch>(null, "Ignore").IsRaycastLocationValid(new Vector2(), cam));

		// 動くもの: 枠の伸び縮み、文字のフェード、絵の切り替え、レベルアップの演出、レアの光
		Transform frame = Host.Make("Frame", typeof(framescale)).transform;
		Text text = Host.Make<Text>(null, "Text");
		fade fade = text.gameObject.AddComponent<fade>();
		LoadingHero loading = Host.Make("Loading", typeof(Image), typeof(LoadingHero)).GetComponent<LoadingHero>();
		loading.sprites = new[] { new Sprite("a"), new Sprite("b"), new Sprite("c") };
		LvUpCharAnimation hero = Host.Make("Heroes/5/Image", typeof(Image), typeof(LvUpCharAnimation)).GetComponent<LvUpCharAnimation>();
		hero.LvUp = 1;
		GameObject effect = Host.Make("effect", typeof(Image), typeof(SpriteAnimation), typeof(LvUpAnimation));
		Host.Clips(effect, 3, false);
		GameObject rare = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/Rare"));
		rare.transform.localPosition = new Vector3(100, 100);
		var seen = new Dictionary<string, string>();
		// see appends a value only when it differs from the last one recorded, so each entry of
		// seen lists the successive distinct values.
		Action<string, object> see = (k, v) => { string s = seen.GetValueOrDefault(k); if (s == null || !s.EndsWith(" " + v)) seen[k] = s + " " + v; };
		float effectGone = 0;
		// 150 frames of 1/30 second cover five seconds.
		for (int f = 1; f <= 150; f++)
		{
			Frames.Step(1 / 30f);
			see("scale", Math.Round(frame.localScale.x, 2));
			see("alpha", Math.Round(text.color.a, 1) + (fade.finish ? "!" : ""));
			see("loading", loading.GetComponent<Image>().sprite?.name);
			see("hero", hero.GetComponent<Image>().sprite.name);
			// effectGone keeps the time of the first frame at which the destroyed effect compares
			// equal to null.
			if (effectGone == 0 && effect == null) effectGone = f / 30f;
			// Rare is checked against a box with x in [-16, 29) and y in [-1, 40); it starts at
			// (100, 100), outside it.
			see("rare", rare.transform.localPosition.x >= -16 && rare.transform.localPosition.x < 29 && rare.transform.localPosition.y >= -1 && rare.transform.localPosition.y < 40);
		}
		// The frame scale drops about 0.01 per frame to 0.9, rises back to 1 and starts again.
		Assert.StartsWith(" 0.97 0.96 0.94 0.93 0.92 0.91 0.9 0.93 0.94 0.96 0.97 0.98 0.99 1 0.97", seen["scale"]);
		// 0.5秒で現れ、0.5秒表示、0.5秒待って0.5秒で消え、0.5秒で終わる
		Assert.StartsWith(" 0.1 0.2 0.3 0.4 0.5 0.6 0.7 0.8 0.9 1 0.9 0.8 0.7 0.6 0.5 0.4 0.3 0.2 0.1 0 0.1!", seen["alpha"]);
		Assert.StartsWith("  a b c a b c", seen["loading"]);
		// The level-up hero shows 5_10, then steps through 5_3 to 5_5 and 5_0 to 5_2, and LvUp is
		// cleared to 0.
		Assert.StartsWith(" 5_10 5_3 5_4 5_5 5_0 5_1 5_2", seen["hero"]);
		Assert.Equal(0, hero.LvUp);
		// The three-clip effect is destroyed between 0.6 and 0.7 seconds.
		Assert.InRange(effectGone, 0.6f, 0.7f);
		// Exactly False then True means rare entered the box and never left it during the run.
		Assert.Equal(" False True", seen["rare"]);

		// 一つずつ作り、その間は隠す
		Host.Make("Async", typeof(InstantateAsyncManager));
		GameObject box = Host.Make("Box");
		var made = new List<string>();
		// Three getText prefabs are made one per frame under Box, which stays inactive until all
		// three exist: counts 1, 2 and 3 hidden, then 3 shown.
		InstantateAsyncManager.InstanceAsync(Enumerable.Repeat(Resources.Load<GameObject>("Prefab/getText"), 3).ToList(), box.transform);
		for (int f = 0; f < 4; f++, Frames.Step(1 / 30f)) made.Add(box.transform.childCount + (box.activeSelf ? "+" : "-"));
		Assert.Equal(new[] { "1-", "2-", "3-", "3+" }, made);
		// No errors were logged during the whole test.
		Assert.Empty(Play.Errors);
	}
}
