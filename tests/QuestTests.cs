/*
 * Tests the quest list, departure through the party and confirm screens, and the result screen
 * after success and after failure. Save seeds a fresh world where heroes 1 and 8, who share a
 * guild, form party 1, optionally with one quest already under way. Scenes starts the game and
 * registers the scene builders and the prefabs they spawn. Stored return times are kept to the
 * minute, so times are checked against DateTime.Now within a window, and outcomes that depend on
 * random draws are checked as ranges or over repeated draws.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// クエスト一覧、クエスト出発、クエスト結果
public class QuestTests
{
	/// <summary>
	/// Rows are named by quest number, 1 to 15.
	/// </summary>
	const string List = "Canvas/Scroll/content/";

	/// <summary>
	/// Now plus minutes in "yyyy/MM/dd HH:mm", the format of the Return column.
	/// </summary>
	static string At(double minutes) { return DateTime.Now.AddMinutes(minutes).ToString("yyyy/MM/dd HH:mm"); }

	// 勇者1と8 (同じギルド) がパーティ1に。quest の番号のクエストに、戻る時刻 back で出発済み
	static void Save(int quest = 0, double back = 0)
	{
		Play.Fresh();
		PlayerPrefs.SetInt("tutorial_party", 1);
		PlayerPrefs.Save();
		Play.Sql("update Hero set Lv=1 where id=8");
		Play.Sql("update Party set p1=1, p2=8 where id=1");
		// A negative back puts the return time in the past, so Save(3, -1) leaves quest 3
		// finished.
		if (quest > 0) Play.Sql("update Quest set Go=1, GoParty=1, Return='" + At(back) + "' where id=" + quest);
	}

	// クエスト一覧、パーティ、確認、結果の各シーンとそのプレハブ
	static void Scenes()
	{
		Play.Start();
		GameObject item = Host.Prefab("Prefab/QuestItem", typeof(QuestMenu));
		foreach (string t in new[] { "QuestNum", "QuestTitle", "QuestTime", "RetuenDate", "QuestRANK", "QuestAction" }) Host.Make(item, t, typeof(Text));
		Host.Make(item, "HeroArray");
		Host.Prefab("Prefab/QuestMoveHero", typeof(Image), typeof(QuestCharAmination));
		Host.Prefab("Prefab/AnimHero", typeof(Image), typeof(SpriteAnimation));
		GameObject got = Host.Prefab("Prefab/QuestGetItem", typeof(QuestGetItem));
		foreach (string t in new[] { "ItemName", "ItemNum", "id", "rank" }) Host.Set(got.GetComponent<QuestGetItem>(), t, Host.Make<Text>(got, t));
		Host.Set(got.GetComponent<QuestGetItem>(), "uiIcon", Host.Make<Image>(got, "icon"));
		GameObject letter = Host.Prefab("Prefab/CompText", typeof(Text));

		// The method named Scenes hides the Scenes class inside this class, so the class has to be
		// reached through global::.
		global::Scenes.Builders["quest"] = () =>
		{
			Host.Make("QuestMenuBase", typeof(QuestMenuBase));
			Host.Make("Canvas/Text", typeof(Text));
			Host.Set(Host.Make<QuestScrollController>(null, "Canvas/Scroll/content"), "prefab", item.transform);
		};
		global::Scenes.Builders["party"] = () =>
		{
			Host.Make("PartyListCreate", typeof(PartyListCreate));
			GameObject content = Host.Make("PartyCanvas/Scroll/content", typeof(PartyListContent));
			for (int p = 0; p < 5; p++)
			{
				GameObject frame = Host.Make(content, "" + p, typeof(PartyFrameContent));
				Host.Make(frame, "PartyName", typeof(Text));
				Host.Make(frame, "MSG", typeof(Text));
				Host.Make(frame, "BG/Frame", typeof(Image));
				for (int i = 1; i <= 5; i++) Host.Make(Host.Make(frame, "Heros/" + i + "/Image", typeof(Image)), "id", typeof(Text));
				Host.Make(frame, "QuestGoButton/Text", typeof(Text));
				Host.Make(frame, "QuestGoButton", typeof(Button), typeof(PartyQuestGoButton));
			}
			foreach (string t in new[] { "PanelCanvas/tutorial", "PanelCanvas/tutorial/arrow" }) Host.Make(t, typeof(Image));
			Host.Make("PanelCanvas/tutorial/Text", typeof(Text));
		};
		global::Scenes.Builders["QuestConfirm"] = () =>
		{
			GameObject canvas = Host.Make("Canvas", typeof(QuestConfirm));
			foreach (string t in new[] { "QuestName/Text", "Atk", "Def", "Sch", "returnSec", "Time", "QuestAds" }) Host.Make(canvas, t, typeof(Text));
			Host.Make(canvas, "PartyFrame/Heros");
			foreach (string b in new[] { "btnConfirm", "btnConfirmAds" }) Host.Make(Host.Make(canvas, b, typeof(Button), typeof(ConfirmButton)), "Text", typeof(Text));
			Host.Make("AdfurikunMovieRewardUtility", typeof(AdfurikunMovieRewardUtility));
		};
		global::Scenes.Builders["QuestComplite"] = () =>
		{
			foreach (string t in new[] { "Canvas/Image/Gold", "Canvas/Image/Exp", "Canvas/Image/item" }) Host.Make(t, typeof(Text));
			foreach (string t in new[] { "Canvas/QuestMes", "Canvas/failure", "Canvas/Heros" }) Host.Make(t);
			// The result list clones the QuestGetItem prefab through field p, and QuestComplete
			// spawns one CompText per letter of its message.
			Host.Make<QuestGetItemContoller>(null, "Canvas/Panel/Panel/Scroll Content").p = (RectTransform)got.transform;
			Host.Make<QuestComplete>(null, "QuestComplete").compText = (RectTransform)letter.transform;
			Host.Make("Canvas/btnReturn", typeof(Button), typeof(QuestCompleteReturnButton));
		};
	}

	/// <summary>
	/// Calls the row's QuestMenu1 and waits for the scene it should lead to.
	/// </summary>
	static void Choose(int quest, string scene)
	{
		Play.Get<QuestMenu>(List + quest).QuestMenu1();
		Play.Arrive(scene);
	}

	// 15件: 空いているものは所要時間、出発中は帰還時刻と勇者、戻る時刻を過ぎたものは完了
	[Fact]
	public void TheListShowsTheQuestsAndAFreeOneOpensThePartyScreen()
	{
		// Quest 2 is under way for party 1 with an hour to go. Quest 5 is run by party 2 (hero 3)
		// and came due a minute ago.
		Save(2, 60);
		Play.Sql("update Party set p1=3 where id=2");
		Play.Sql("update Quest set Go=1, GoParty=2, Return='" + At(-1) + "' where id=5");
		Scenes();
		Play.Open("quest");
		Assert.Equal(15, GameObject.Find("Canvas/Scroll/content").transform.childCount);
		string[] first = { "Quest:1", "薬草あつめ", "所要時間:00:03:00", "QUEST RANK ☆0", "" };
		string[] last = { "Quest:15", "世界の果て", "所要時間:24:00:00", "QUEST RANK ☆14", "" };
		string[] running = { "Quest:2", "スライム退治", "帰還時刻:" + Play.Sql("select Return from Quest where id=2").Rows[0]["Return"], "QUEST RANK ☆1", "クエスト実行中" };
		string[] parts = { "QuestNum", "QuestTitle", "QuestTime", "QuestRANK", "QuestAction" };
		Assert.Equal(first, parts.Select(t => Play.Text(List + "1/" + t)));
		Assert.Equal(last, parts.Select(t => Play.Text(List + "15/" + t)));
		Assert.Equal(running, parts.Select(t => Play.Text(List + "2/" + t)));
		Assert.Equal("クエスト完了！", Play.Text(List + "5/QuestAction"));
		// The text in Canvas/Text must be within a minute of now.
		Returns(Play.Text("Canvas/Text"), 0);
		// 出発した勇者 (名前はID - 1) が歩く
		Frames.Run(0.7f);
		Assert.Equal(new[] { "1_1", "8_1" }, GameObject.Find(List + "2/HeroArray").transform.Cast<Transform>().Select(h => h.GetComponent<Image>().sprite.name));
		Assert.Equal("3_1", Play.Get<Image>(List + "5/HeroArray/2").sprite.name);

		// 実行中のものは開かない。空いているものはパーティ画面へ (出発ボタン付き)
		Play.Get<QuestMenu>(List + "2").QuestMenu1();
		Frames.Run(0.5f);
		Assert.Equal("quest", Play.Scene());
		Assert.False(General.QuestToParty);
		// A free quest opens the party screen with QuestMenuBase.Quest set to it and a departure
		// button on the frames.
		Choose(1, "party");
		Assert.Equal(1, QuestMenuBase.Quest);
		Assert.Equal("クエスト\n出発", Play.Text("PartyCanvas/Scroll/content/3/QuestGoButton/Text"));
	}

	/// <summary>
	/// Names of the SpriteAnimation clips for one hero on the confirm screen; null clips are shown
	/// as "-".
	/// </summary>
	static string Clips(string hero) { return string.Join(",", Play.Get<SpriteAnimation>("Canvas/PartyFrame/Heros/" + hero).clips.Select(c => c == null ? "-" : c.name)); }

	/// <summary>
	/// Reads only the last 16 characters, the length of "yyyy/MM/dd HH:mm", so a label in front of
	/// the time is ignored.
	/// </summary>
	static DateTime Date(string text) { return DateTime.ParseExact(text.Substring(text.Length - 16), "yyyy/MM/dd HH:mm", null); }

	// 戻る時刻は (今 + 秒) を分で切ったもの
	static void Returns(string text, int seconds)
	{
		// Cutting to the minute drops up to 59 s, so the window is seconds - 61 to seconds + 1;
		// 918 allows 857 to 919.
		Assert.InRange((Date(text) - DateTime.Now).TotalSeconds, seconds - 61, seconds + 1);
	}

	// パーティ1 (ギルド 120%) が探索力で 10% 短く出発する。出発中・空のパーティは出せない
	[Fact]
	public void DepartureSavesTheReturnTimeShortenedBySearchAndSchedulesANotification()
	{
		Save(5, 60);
		Play.Sql("update Party set p1=3 where id=2");
		Play.Sql("update Quest set GoParty=2 where id=5");
		// Hero 8's search of 100000 makes party 1's search large enough for the 10% cut.
		Play.Sql("update Hero set Sch=100000 where id=8");
		AndroidJavaObject.calls.Clear();
		Scenes();
		Play.Open("quest");
		Choose(4, "party");
		const string Frame = "PartyCanvas/Scroll/content/";
		// Frame 0 has no departure button. Of frames 1 to 4 only party 1 can depart: party 2 is
		// away and 3 and 4 are empty.
		Assert.Null(GameObject.Find(Frame + "0/QuestGoButton"));
		Assert.Equal(new[] { true, false, false, false }, new[] { 1, 2, 3, 4 }.Select(p => Play.Get<Button>(Frame + p + "/QuestGoButton").interactable));
		Assert.Equal("クエスト出発中", Play.Text(Frame + "2/MSG"));
		Play.Get<PartyQuestGoButton>(Frame + "1/QuestGoButton").GoQuest();
		Play.Until(() => Play.Scene() == "QuestConfirm");
		// 戻るキーでパーティ画面へ
		Input.SetKey(KeyCode.Escape, true);
		Frames.Step(1 / 30f);
		Input.SetKey(KeyCode.Escape, false);
		Play.Until(() => Play.Scene() == "party");
		Play.Open("quest");
		Choose(4, "party");
		Play.Get<PartyQuestGoButton>(Frame + "1/QuestGoButton").GoQuest();
		Play.Until(() => Play.Scene() == "QuestConfirm");

		// 戻るとパーティ画面 (出発ボタンはそのまま)、もう一度出発へ
		Play.Get<ConfirmButton>("Canvas/btnConfirm").Return();
		Play.Until(() => Play.Scene() == "party");
		Frames.Step(1 / 30f);
		Play.Get<PartyQuestGoButton>(Frame + "1/QuestGoButton").GoQuest();
		Play.Until(() => Play.Scene() == "QuestConfirm");
		Frames.Step(1 / 30f);
		Assert.Equal("Quest4\n 【洞窟の探検】", Play.Text("Canvas/QuestName/Text"));
		// (13 + 34) x 120%、(12 + 26) x 120%、(6 + 100000) x 120%
		Assert.Equal(new[] { "攻撃力：56", "防御力：45", "探索力：120007" }, new[] { "Atk", "Def", "Sch" }.Select(t => Play.Text("Canvas/" + t)));
		// 17分 x 0.9、広告なら さらに x 0.7 (通知はミリ秒で)
		Assert.Equal("918", Play.Text("Canvas/returnSec"));
		Returns(Play.Text("Canvas/Time"), 918);
		Returns(Play.Text("Canvas/QuestAds"), 642);
		Assert.Equal(new[] { "1_0", "1_1", "1_2", "1_1" }, Clips("1").Split(','));

		Play.Get<ConfirmButton>("Canvas/btnConfirm").Confirm();
		DataRow quest = Play.Sql("select * from Quest where id=4").Rows[0];
		// The stored Return equals the Time label from character 10 onwards.
		Assert.Equal(new object[] { 1, 1, Play.Text("Canvas/Time").Substring(10) }, new[] { quest["Go"], quest["GoParty"], quest["Return"] });
		string call = AndroidJavaObject.calls.Single();
		// The notification is recorded as a single call with a delay of 918000 ms; its third
		// argument must lie between 918000 and 918499.
		Assert.StartsWith("com.raltedex_ind.localnotifyplugin.localNotification.sendNotification(勇者たちがクエストから帰還しました, 918000, ", call);
		Assert.InRange(int.Parse(call.Split(", ")[2].TrimEnd(')')), 918000, 918000 + 499);
		// After Confirm both heroes play clips 9, 10 and 11, then the list scene follows.
		Assert.Equal("1_9,1_10,1_11,1_11,1_11", Clips("1"));
		Assert.Equal("8_9,8_10,8_11,8_11,8_11", Clips("8"));
		// 勝利のポーズのあと、一覧へ
		Play.Until(() => Play.Scene() == "quest");
		Frames.Step(1 / 30f);
		Assert.Equal("クエスト実行中", Play.Text(List + "4/QuestAction"));
	}

	// 広告を見ると 30% 短く出発する。Confirm は読んでいない勇者の絵を読む (添字は ID - 1)
	[Fact]
	public void AWatchedAdCutsTheTimeAndTheHeroesLeaveWithTheirOwnSprites()
	{
		Save();
		AndroidJavaObject.calls.Clear();
		Scenes();
		// Sets the chosen quest and page directly, so the confirm screen opens without going
		// through the list or the party screen.
		QuestMenuBase.Quest = 1;
		Party.PageCnt = 1;
		Play.Open("QuestConfirm");
		// Quest 1 takes 3 minutes, 180 s.
		Assert.Equal("180", Play.Text("Canvas/returnSec"));
		// With the loaded hero sprites cleared, the confirm screen must load hero 1's and hero 8's
		// sprites itself for the animations below.
		Array.Clear(General.heros);
		Play.Get<ConfirmButton>("Canvas/btnConfirmAds").ShowAdColony();
		Assert.Empty(Play.Errors);
		// With the ad, 180 x 0.7 is shown as 125.
		Assert.Equal("125", Play.Text("Canvas/returnSec"));
		Returns(Play.Sql("select Return from Quest where id=1").Rows[0]["Return"] + "", 125);
		Assert.Contains("帰還しました, 125000, ", AndroidJavaObject.calls.Single());
		Assert.Equal("1_9,1_10,1_11,1_11,1_11", Clips("1"));
		Assert.Equal("8_9,8_10,8_11,8_11,8_11", Clips("8"));
	}

	/// <summary>
	/// Item type number to table name; type 0 is unused.
	/// </summary>
	static readonly string[] Tables = { "", "helm", "armor", "shield", "shoes", "globe", "accesory", "weapon" };

	// クエスト3 (☆2、84%) を探索力で必ず成功。Gold と Exp は (基本 + 勇者1と8の攻・防) x 80～119%
	[Fact]
	public void AFinishedQuestPaysFromItsHeroesTotalsAndListsTheItemsFound()
	{
		Save(3, -1);
		// Hero 8's huge stats make success certain and make his values dominate the rewards.
		Play.Sql("update Hero set Atk=100000, Def=50000, Sch=1000000 where id=8");
		Scenes();
		Play.Open("quest");
		var money = General.Money;
		var exp = General.Exp;
		Choose(3, "QuestComplite");
		// Finishing a quest clears its Go, GoParty and Return.
		Assert.Equal(new object[] { 0, 0, "" }, Play.Sql("select Go, GoParty, Return from Quest where id=3").Rows[0].Values);
		Assert.Null(GameObject.Find("Canvas/failure"));
		// Gold is (base 800 + attack 100000 + 13) x 80% to 119%, and Exp uses defence 50000 + 12
		// the same way.
		Assert.InRange((int)(General.Money - money), (800 + 100013) * 80 / 100, (800 + 100013) * 119 / 100);
		Assert.InRange((int)(General.Exp - exp), (800 + 50012) * 80 / 100, (800 + 50012) * 119 / 100);
		Assert.Equal(General.StringFormat(General.Money - money) + " Gold", Play.Text("Canvas/Image/Gold"));
		Assert.Equal(General.StringFormat(General.Exp - exp) + " Exp", Play.Text("Canvas/Image/Exp"));
		Assert.Equal("1_9,1_10,1_11,1_11,1_11", string.Join(",", Play.Get<SpriteAnimation>("Canvas/Heros/1").clips.Select(c => c.name)));
		Assert.NotNull(GameObject.Find("Canvas/Heros/8"));

		// 1～3個、見つかったものとして item に入り、並ぶ
		var items = Play.Sql("select * from item order by id").Rows;
		Assert.InRange(items.Count, 1, 3);
		Assert.Equal(items.Count + "個のアイテム　を獲得！", Play.Text("Canvas/Image/item"));
		Frames.Run(1);
		for (int i = 0; i < items.Count; i++)
		{
			// Each found item is looked up in its type's table: the row text, rank and icon must
			// match, and the table's Get must be 1.
			string table = Tables[(int)items[i]["type"]];
			DataRow found = Play.Sql("select * from " + table + " where id=" + items[i]["typeid"]).Rows[0];
			string row = "Canvas/Panel/Panel/Scroll Content/" + i + "/";
			Assert.EndsWith("】" + found["name"] + "Lv:1", Play.Text(row + "ItemName"));
			Assert.Equal("★" + found["rank"], Play.Text(row + "rank"));
			Assert.Equal(((string)found["src"]).Replace(".png", ""), Play.Get<Image>(row + "icon").sprite.name);
			Assert.Equal(1, (int)found["Get"]);
		}
		// The success message is built from one Text child per letter.
		Assert.Equal("Quest Success!", string.Concat(GameObject.Find("Canvas/QuestMes").transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text)));

		Play.Get<QuestCompleteReturnButton>("Canvas/btnReturn").ReturnQuest();
		Play.Until(() => Play.Scene() == "quest");
		Frames.Step(1 / 30f);
		// Quest 3 is free again and shows its duration.
		Assert.Equal("所要時間:00:10:00", Play.Text(List + "3/QuestTime"));
	}

	// 失敗は 1/3 で、アイテムなし。アイテムのランクはクエストで決まり、自動売却はランクで売る
	[Fact]
	public void AFailedQuestPaysAThirdAndDropRanksFollowTheQuest()
	{
		Save(15, -1);
		Scenes();
		Play.Open("quest");
		var money = General.Money;
		// Reseeding with 3 gives a failed quest in this test.
		UnityEngine.Random.InitState(3);
		Choose(15, "QuestComplite");
		Assert.Null(GameObject.Find("Canvas/QuestMes"));
		// A failure pays a third of (base 106700 + 47) x 80% to 119%, gives no items, and plays
		// only clip 12.
		Assert.InRange((int)(General.Money - money), (106700 + 47) * 80 / 100 / 3, (106700 + 47) * 119 / 100 / 3);
		Assert.Equal("アイテムを獲得できませんでした･･･", Play.Text("Canvas/Image/item"));
		Assert.Equal(0, Play.Int("select count(id) from item"));
		Assert.Equal("1_12", Play.Get<SpriteAnimation>("Canvas/Heros/1").clips.Single().name);

		var list = Play.Get<QuestGetItemContoller>("Canvas/Panel/Panel/Scroll Content");
		General.TotalSch = 0;
		foreach (int quest in new[] { 5, 15 })
		{
			QuestMenuBase.Quest = quest;
			// Forty draws per quest with accessories (type 6) left out: quest 5 gives ranks 0 to 4
			// and quest 15 ranks 4 to 10.
			var ranks = Enumerable.Range(0, 40).Select(n => { list.LoadItemList(2); return QuestGetItemContoller.itemTypeNum[0] == 6 ? -1 : QuestGetItemContoller.itemRank[0]; }).Where(r => r >= 0).ToList();
			if (quest == 5) Assert.All(ranks, r => Assert.InRange(r, 0, 4));
			else Assert.All(ranks, r => Assert.InRange(r, 4, 10));
		}

		// 自動売却: ランク (11 - 1) 以下は 250 + 50 x ランク で売る (装飾品は売らない)
		General.AutoSellFlg = 1;
		General.AutoSellRank = 11;
		int count = Play.Int("select count(id) from item");
		for (int n = 0; n < 10; n++)
		{
			money = General.Money;
			list.LoadItemList(2);
			bool accessory = QuestGetItemContoller.itemTypeNum[0] == 6;
			Assert.Equal(accessory ? 0 : 250 + 50 * QuestGetItemContoller.itemRank[0], (int)(General.Money - money));
			Assert.Equal(!accessory, QuestGetItemContoller.itemName[0].EndsWith("(売却)"));
			if (accessory) count++;
			Assert.Equal(count, Play.Int("select count(id) from item"));
		}

		// 武器が一つもなければ、ほかの種類を引き直す
		Play.Sql("delete from weapon");
		for (int n = 0; n < 20; n++)
		{
			list.LoadItemList(2);
			Assert.NotEqual(7, QuestGetItemContoller.itemTypeNum.Single());
		}
		Frames.Step(1 / 30f);
		Assert.Empty(Play.Errors);
	}
}
