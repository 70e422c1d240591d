/*
 * Tests party forming on two screens: tapping heroes (PartyHero, PartyHeroOut, Party) and dragging
 * heroes onto frames (PartyHeroDrugDrop, RemoveParty, PartyListCreate), plus the tutorial on the
 * first visit. Each screen builder creates the object paths the scripts look up. Input is given
 * either by calling pointer handlers directly or by setting Input's mouse position and button and
 * stepping frames. Results are read from the Party table's p1..p5 through PartyRow, from labels
 * and "effect_up" marks, and from PartyListCreate.PartyInHeros.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// ドラッグでパーティ編成、タップでパーティ編成、チュートリアル
public class PartyTests
{
	// タップの画面: パーティ Canvas/ScrollView/content/<番号>、ヒーロー一覧 Canvas 1/ScrollView/Content/<ID>
	static void TapScreen()
	{
		Host.Make("Main Camera", typeof(Camera)).tag = "MainCamera";
		for (int p = 0; p < 5; p++)
		{
			// Page p is a child named p under the Party content, placed 340 apart on x; the helper
			// Scroll assumes this spacing.
			GameObject frame = Host.Make(Host.Make("Canvas/ScrollView/content", typeof(Party)), "" + p);
			frame.transform.localPosition = new Vector3(340 * p, 0);
			Host.Make(frame, "MSG", typeof(Text));
			Host.Make(frame, "Heros");
		}
		Host.Make("Canvas 1/HeroDesc/Text", typeof(Text));
		Host.Make("Canvas 1/HeroDesc", typeof(Image));
		Host.Make("PanelCanvas");
		// The same effect_up prefab is given to both the row and its HeroImg, and the guild marks
		// appear as effect_up children under a party page.
		RectTransform effect = Resources.Load<RectTransform>("Prefab/effect_up");
		GameObject item = Host.Prefab("Prefab/PartyListHero", typeof(PartyHeroOut));
		Host.Set(item.GetComponent<PartyHeroOut>(), "Pup", effect);
		foreach (string t in new[] { "StatusPanel/Atk", "StatusPanel/def", "StatusPanel/sch", "GuildNamePanel/GuildName", "Lv", "Pt" }) Host.Make(item, t, typeof(Text));
		Host.Make(item, "HeroImg", typeof(Image), typeof(PartyHero)).GetComponent<PartyHero>().Pup = effect;
		// The scroll controller clones the PartyListHero prefab once per hero and names each clone
		// by hero id, which is the id Hero(id) uses.
		Host.Set(Host.Make<PartyScrollController>(null, "Canvas 1/ScrollView/Content"), "prefab", item.GetComponent<RectTransform>());
		Host.Prefab("Prefab/pAnimHero", typeof(Image), typeof(SpriteAnimation), typeof(BoxCollider2D));
	}

	static PartyHero Hero(int id) { return Play.Get<PartyHero>("Canvas 1/ScrollView/Content/" + id + "/HeroImg"); }

	/// <summary>
	/// Presses, holds for hold seconds, releases, then runs one more frame so the scripts' changes
	/// can be seen. The default hold is a single frame.
	/// </summary>
	static void Tap(int id, float hold = 1 / 30f)
	{
		Hero(id).OnPointerDown(new PointerEventData());
		Frames.Run(hold);
		Hero(id).OnPointerUp(new PointerEventData());
		Frames.Step(1 / 30f);
	}

	/// <summary>
	/// Page n is the Party row with id n. Empty slots read 0, e.g. "1,8,0,0,0".
	/// </summary>
	static string PartyRow(int id)
	{
		DataRow r = Play.Sql("select * from Party where id=" + id).Rows[0];
		return string.Join(",", Enumerable.Range(1, 5).Select(i => r["p" + i]));
	}

	[Fact]
	public void TappingAHeroAddsItToThePartyPageAndTappingAgainTakesItOut()
	{
		Play.Fresh();
		Play.Sql("update Hero set Lv=1 where id in (2, 8, 9)");
		Play.Start();
		Play.Open("party", TapScreen);
		Assert.Equal("王国騎士団", Play.Text("Canvas 1/ScrollView/Content/8/GuildNamePanel/GuildName"));
		// (起動から5秒より後でも) 1秒押してもタップのうち。押せない間は何もしない
		Frames.Run(5);
		Tap(1, 1);
		// While onCondition is 1, tapping hero 8 changes nothing, so only hero 1 is in the row.
		Party.onCondition = 1;
		Tap(8);
		Assert.Equal("1,0,0,0,0", PartyRow(0));
		Party.onCondition = 0;
		Tap(8);
		Assert.Equal("1,8,0,0,0", PartyRow(0));
		Assert.Equal("使用中", Play.Text("Canvas 1/ScrollView/Content/8/Pt"));
		Assert.NotNull(GameObject.Find("Canvas/ScrollView/content/0/Heros/8"));
		// 同じギルドの2人: ギルド名が出て、2人に印
		Assert.Equal("王国騎士団", Play.Text("PanelCanvas/MsgPanel/Text"));
		Assert.NotNull(GameObject.Find("Canvas/ScrollView/content/0/Heros/1/effect_up"));
		Assert.NotNull(GameObject.Find("Canvas/ScrollView/content/0/Heros/8/effect_up"));

		// 抜けると、同じギルドが1人になった勇者の印が消える (ほかのギルドの2人はそのまま)
		Tap(2);
		Tap(9);
		Tap(1);
		Assert.Equal("8,2,9,0,0", PartyRow(0));
		Assert.Equal("", Play.Text("Canvas 1/ScrollView/Content/1/Pt"));
		Assert.Null(GameObject.Find("Canvas/ScrollView/content/0/Heros/1"));
		Assert.Null(GameObject.Find("Canvas/ScrollView/content/0/Heros/8/effect_up"));
		Assert.NotNull(GameObject.Find("Canvas/ScrollView/content/0/Heros/9/effect_up"));

		// パーティの勇者をタップしても抜ける
		TapInParty(0, 2);
		Assert.Equal("8,9,0,0,0", PartyRow(0));
	}

	// パーティのページ page の勇者 id をタップする (PartyHeroOut)
	static void TapInParty(int page, int id)
	{
		// The icon is moved to (500, 500) and the mouse is put there, then pressed for one frame
		// and released for one frame, so the tap goes through Input rather than pointer events.
		GameObject.Find("Canvas/ScrollView/content/" + page + "/Heros/" + id).transform.position = new Vector3(500, 500);
		Input.mousePosition = new Vector3(500, 500);
		Input.SetMouseButton(true);
		Frames.Step(1 / 30f);
		Input.SetMouseButton(false);
		Frames.Step(1 / 30f);
	}

	// ページ p が見えるところへ content を動かす (長押しと同じ x)
	static void Scroll(int p) { GameObject.Find("Canvas/ScrollView/content").transform.position = new Vector3(-340 * (p + 0.5f), 0); Frames.Step(1 / 30f); }

	[Fact]
	public void AFullPartyTakesNoMoreAndALongPressMovesToTheHerosParty()
	{
		Play.Fresh();
		Play.Sql("update Hero set Lv=1 where id<=10");
		// Party 2 already holds hero 3. Party 3 holds hero 10 and, through quest 1 with a far
		// return time, is out on a quest.
		Play.Sql("update Party set p1=3 where id=2");
		Play.Sql("update Party set p1=10 where id=3");
		Play.Sql("update Quest set Go=1, GoParty=3, Return='2999/01/01 00:00' where id=1");
		Play.Start();
		Play.Open("party", TapScreen);
		// 保存したメンバーと、クエストに出ているパーティ
		Assert.NotNull(GameObject.Find("Canvas/ScrollView/content/2/Heros/3"));
		Assert.Equal("クエスト出発中", Play.Text("Canvas/ScrollView/content/3/MSG"));
		// Only five fit: 1, 2, 4, 5 and 6 fill page 0, so hero 7 is refused and its Pt label stays
		// empty.
		foreach (int id in new[] { 1, 2, 4, 5, 6, 7 }) Tap(id);
		Assert.Equal("1,2,4,5,6", PartyRow(0));
		Assert.Equal("", Play.Text("Canvas 1/ScrollView/Content/7/Pt"));

		// 長押し: ギルド名を出し、その勇者のパーティへ
		Hero(3).OnPointerDown(new PointerEventData());
		Play.Until(() => Party.PageCnt == 2);
		Assert.Equal("所属ギルド [盗賊ギルド]", Play.Text("Canvas 1/HeroDesc/Text"));
		Hero(3).OnPointerUp(new PointerEventData());
		// After release and a second, the page and party 2 are unchanged, so the long press did
		// not also count as a tap.
		Frames.Run(1);
		Assert.Equal(2, Party.PageCnt);
		Assert.Equal("3,0,0,0,0", PartyRow(2));
		// 保存したメンバーの後ろに入る
		Tap(7);
		Assert.Equal("3,7,0,0,0", PartyRow(2));

		// スクロールしたページに入る。クエストに出ているパーティには入らない
		Scroll(1);
		Tap(8);
		Assert.Equal("8,0,0,0,0", PartyRow(1));
		Scroll(3);
		// Page 3 is on a quest, so hero 9 is refused and party 3 keeps only hero 10.
		Tap(9);
		Assert.Equal("10,0,0,0,0", PartyRow(3));
		Assert.Equal("", Play.Text("Canvas 1/ScrollView/Content/9/Pt"));

		// 韓国語でも、クエストに出ているパーティからは抜けない
		Application.systemLanguage = SystemLanguage.Korean;
		Play.Open("party", TapScreen);
		Scroll(3);
		Tap(10);
		TapInParty(3, 10);
		Assert.Equal("10,0,0,0,0", PartyRow(3));
	}

	// ドラッグの画面: パーティ枠 PartyCanvas/Scroll/content/<番号>、ヒーロー一覧 HeroCanvas/Scroll/content/<ID>
	static void DragScreen()
	{
		Host.Make("Main Camera", typeof(Camera)).tag = "MainCamera";
		Host.Make("Canvas");
		Host.Make("PanelCanvas/tutorial/Text", typeof(Text));
		Host.Make("PanelCanvas/tutorial/arrow", typeof(Image));
		Host.Make("PanelCanvas/tutorial", typeof(Image));
		Host.Make("tutorial_main");
		Host.Make(Host.Prefab("Prefab/tutorial/tutorial_party"), "Text", typeof(Text));
		GameObject tutorial = Host.Prefab("Prefab/Tutorial_Canvas", typeof(Canvas), typeof(game_tutorial));
		Host.Make(tutorial, "Image", typeof(Image), typeof(tutorial_desc));
		Host.Make<Game_Tutorial_Start>(null, "Tutorial").tutorialCanvas = tutorial;
		Host.Make("PartyCanvas", typeof(PartyListCreate));
		GameObject content = Host.Make("PartyCanvas/Scroll/content", typeof(PartyListContent));
		for (int p = 0; p < 5; p++)
		{
			GameObject f = Host.Make(content, "" + p, typeof(PartyFrameContent));
			// Frames sit at y = 300, 150, 0, -150 and -300 and are 140 high, so there is a 10-unit
			// gap between neighbours.
			f.transform.localPosition = new Vector3(0, 300 - 150 * p);
			((RectTransform)f.transform).sizeDelta = new Vector2(300, 140);
			foreach (string t in new[] { "PartyName", "MSG", "QuestGoButton/Text", "StatusInfo/Atk", "StatusInfo/def", "StatusInfo/sch" }) Host.Make(f, t, typeof(Text));
			Host.Make(f, "QuestGoButton", typeof(Button));
			Host.Make(f, "BG/Frame", typeof(Image));
			Host.Make(f, "InputField", typeof(InputField)).SetActive(false);
			Host.Make(f, "PartyNameChangeButton", typeof(Button), typeof(PartyNameChange));
			for (int j = 1; j <= 5; j++)
			{
				Host.Make(f, "Heros/" + j + "/Image/id", typeof(Text));
				Host.Make(f, "Heros/" + j + "/Image/effects");
				Host.Make(f, "Heros/" + j + "/Image", typeof(Image), typeof(RemoveParty));
				Host.Make(f, "Heros/" + j, typeof(PartyHeroAnimation));
			}
		}
		GameObject item = Host.Prefab("Prefab/PartyHeroItem");
		// The 60 x 60 collider lets a mouse placed at the sprite's position hit it.
		Host.Make(item, "PartyDragSprite", typeof(Image), typeof(BoxCollider2D), typeof(PartyHeroDrugDrop)).GetComponent<BoxCollider2D>().size = new Vector2(60, 60);
		foreach (string t in new[] { "Lv", "GuildID", "StatusPanel/Atk", "StatusPanel/def", "StatusPanel/sch", "GuildNamePanel/GuildName" }) Host.Make(item, t, typeof(Text));
		Host.Prefab("Prefab/DragHero", typeof(Image));
		Host.Make("HeroCanvas/Scroll", typeof(ScrollRect));
		Host.Make<PartyHeroContent>(null, "HeroCanvas/Scroll/content").Hero = item.GetComponent<RectTransform>();
	}

	// 一覧の勇者を並べ (レイアウト)、勇者をパーティ枠へドラッグする
	static void Drag(int hero, int frame, int via = -1)
	{
		int i = 0;
		// Rows are laid out by hand along y = -400, 70 apart from x = -300, so the 60-wide
		// colliders do not overlap and all stay clear of the frames.
		foreach (Transform t in GameObject.Find("HeroCanvas/Scroll/content").transform) t.localPosition = new Vector3(-300 + 70 * i++, -400);
		// The pointer starts on the row's Hero<id> child. It is pressed for one frame, moved over
		// via for 0.1 s if via is given, moved to the target frame for 0.1 s, then released.
		Input.mousePosition = GameObject.Find("HeroCanvas/Scroll/content/" + hero + "/Hero" + hero).transform.position;
		Input.SetMouseButton(true);
		Frames.Step(1 / 30f);
		if (via >= 0)
		{
			Input.mousePosition = GameObject.Find("PartyCanvas/Scroll/content/" + via).transform.position;
			Frames.Run(0.1f);
		}
		Input.mousePosition = GameObject.Find("PartyCanvas/Scroll/content/" + frame).transform.position;
		Frames.Run(0.1f);
		Input.SetMouseButton(false);
		Frames.Run(0.1f);
	}

	const string Frame0 = "PartyCanvas/Scroll/content/0/";

	[Fact]
	public void DraggedHeroesJoinTheFrameWithTheGuildBonusAndRemovingClosesTheGap()
	{
		Play.Fresh();
		Play.Sql("update Hero set Lv=1 where id in (2, 8)");
		Play.Start();
		Play.Open("party", DragScreen);
		Assert.Equal("メインパーティ", Play.Text(Frame0 + "MSG"));
		Drag(1, 0);
		Assert.Equal("1,0,0,0,0", PartyRow(0));
		Assert.Equal("1", Play.Text(Frame0 + "Heros/1/Image/id"));
		// Hero 1 alone: 攻:13.
		Assert.Equal("攻:13", Play.Text(Frame0 + "StatusInfo/Atk"));
		Assert.Equal("使用中", Play.Text("HeroCanvas/Scroll/content/1/GuildID"));

		// 同じギルドの2人目: +20%、ギルド名と印
		Drag(8, 0);
		Assert.Equal("1,8,0,0,0", PartyRow(0));
		// Heroes 1 and 8 share a guild, so the totals get +20%: (13 + 34) x 1.2 = 56.4, shown as
		// 56; defence (12 + 26) x 1.2 = 45.6, shown as 45.
		Assert.Equal("攻:56", Play.Text(Frame0 + "StatusInfo/Atk"));
		Assert.Equal("防:45", Play.Text(Frame0 + "StatusInfo/def"));
		Assert.Equal("王国騎士団", Play.Text("PanelCanvas/MsgPanel/Text"));
		Assert.NotNull(GameObject.Find(Frame0 + "Heros/2/Image/effects/effect_up"));

		// 1人目を外すと詰まる
		Play.Get<RemoveParty>(Frame0 + "Heros/1/Image").Remove_Hero();
		Frames.Step(1 / 30f);
		Assert.Equal("8,0,0,0,0", PartyRow(0));
		Assert.Equal("8", Play.Text(Frame0 + "Heros/1/Image/id"));
		Assert.Equal("攻:34", Play.Text(Frame0 + "StatusInfo/Atk"));
		Assert.Null(GameObject.Find(Frame0 + "Heros/2/Image/effects/effect_up"));
		Assert.DoesNotContain(1, PartyListCreate.PartyInHeros);
		// 外した後の合計もギルドボーナス込み: 8,1,2 から 2 を外すと (34+13)x120%
		Drag(1, 0);
		Drag(2, 0);
		// With 8,1,2 on frame 0, removing slot 3 leaves 8 and 1, which again gives (34 + 13) x 1.2
		// = 56.
		Play.Get<RemoveParty>(Frame0 + "Heros/3/Image").Remove_Hero();
		Assert.Equal("攻:56", Play.Text(Frame0 + "StatusInfo/Atk"));

		// 名前を変える
		var rename = Play.Get<PartyNameChange>("PartyCanvas/Scroll/content/1/PartyNameChangeButton");
		rename.BeginPartyNameChange();
		Play.Get<InputField>("PartyCanvas/Scroll/content/1/InputField").text = "精鋭隊";
		rename.EndPartyNameChange();
		Assert.Equal("精鋭隊", Play.Text("PartyCanvas/Scroll/content/1/PartyName"));
		Assert.Equal("精鋭隊", (string)Play.Sql("select name from Party where id=1").Rows[0]["name"]);
	}

	[Fact]
	public void AFullPartyOrOneOnAQuestTakesNoDrop()
	{
		Play.Fresh();
		Play.Sql("update Hero set Lv=1 where id<=6");
		// Party 2 is full with heroes 1 to 5, and party 1 is out on quest 1.
		Play.Sql("update Party set p1=1, p2=2, p3=3, p4=4, p5=5 where id=2");
		Play.Sql("update Quest set Go=1, GoParty=1, Return='2999/01/01 00:00' where id=1");
		Play.Start();
		Play.Open("party", DragScreen);
		Assert.Equal("クエスト出発中", Play.Text("PartyCanvas/Scroll/content/1/MSG"));
		// 枠2を通って枠1へ: 通った枠は黄色から戻る
		Drag(6, 1, 2);
		Assert.NotEqual(0, Play.Get<Image>("PartyCanvas/Scroll/content/2/BG/Frame").color.b);
		// Both drops are refused: frame 1 is on a quest and frame 2 is full.
		Drag(6, 2);
		Assert.Equal("0,0,0,0,0", PartyRow(1));
		Assert.Equal("1,2,3,4,5", PartyRow(2));
		// 断られた勇者 (攻28) は合計に入らない: 13+16+19+22+25
		Assert.Equal("攻:95", Play.Text("PartyCanvas/Scroll/content/2/StatusInfo/Atk"));
		Assert.DoesNotContain(6, PartyListCreate.PartyInHeros);
	}

	[Fact]
	public void TheTutorialShowsOnceAndThePartyTutorialUntilTheMainPartyHasAHero()
	{
		Play.Fresh();
		Play.Start();
		Play.Open("party", DragScreen);
		// On the first visit the tutorial canvas and the tutorial panel are shown.
		Assert.NotNull(GameObject.Find("Tutorial_Canvas"));
		Assert.Equal("※この画面は3秒後に消えます", Play.Text("tutorial_main/tutorial/Text"));
		Assert.True(Play.Get<Image>("PanelCanvas/tutorial").enabled);
		// The first hero put into the main party closes both tutorials and sets the "tutorial"
		// pref to 0.
		Drag(1, 0);
		Assert.Null(GameObject.Find("Tutorial_Canvas"));
		Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
		Assert.False(Play.Get<Image>("PanelCanvas/tutorial").enabled);

		// After going back to main and reopening the screen, neither tutorial appears.
		FadeManager.Instance.ReturnLevel(0);
		Play.Until(() => Play.Scene() == "main");
		Play.Open("party", DragScreen);
		Assert.Null(GameObject.Find("Tutorial_Canvas"));
		Assert.Null(GameObject.Find("tutorial_main/tutorial"));
		Assert.False(Play.Get<Image>("PanelCanvas/tutorial").enabled);
	}
}
