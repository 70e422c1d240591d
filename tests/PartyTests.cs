using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// 13 ドラッグでパーティ編成、14 タップでパーティ編成、24 チュートリアル
public class PartyTests
{
	// タップの画面: パーティ Canvas/ScrollView/content/<番号>、ヒーロー一覧 Canvas 1/ScrollView/Content/<ID>
	static void TapScreen()
	{
		Host.Make("Main Camera", typeof(Camera)).tag = "MainCamera";
		for (int p = 0; p < 5; p++)
		{
			GameObject frame = Host.Make("Canvas/ScrollView/content/" + p);
			frame.transform.localPosition = new Vector3(340 * p, 0);
			Host.Make(frame, "MSG", typeof(Text));
			Host.Make(frame, "Heros");
		}
		Host.Make("Canvas 1/HeroDesc/Text", typeof(Text));
		Host.Make("Canvas 1/HeroDesc", typeof(Image));
		Host.Make("PanelCanvas");
		RectTransform effect = Resources.Load<RectTransform>("Prefab/effect_up");
		GameObject item = Host.Prefab("Prefab/PartyListHero", typeof(PartyHeroOut));
		Host.Set(item.GetComponent<PartyHeroOut>(), "Pup", effect);
		foreach (string t in new[] { "StatusPanel/Atk", "StatusPanel/def", "StatusPanel/sch", "GuildNamePanel/GuildName", "Lv", "Pt" }) Host.Make(item, t, typeof(Text));
		Host.Make(item, "HeroImg", typeof(Image), typeof(PartyHero)).GetComponent<PartyHero>().Pup = effect;
		Host.Set(Host.Make<PartyScrollController>(null, "Canvas 1/ScrollView/Content"), "prefab", item.GetComponent<RectTransform>());
		Host.Prefab("Prefab/pAnimHero", typeof(Image), typeof(SpriteAnimation), typeof(BoxCollider2D));
	}

	static PartyHero Hero(int id) { return Play.Get<PartyHero>("Canvas 1/ScrollView/Content/" + id + "/HeroImg"); }

	static void Tap(int id)
	{
		Hero(id).OnPointerDown(new PointerEventData());
		Frames.Step(1 / 30f);
		Hero(id).OnPointerUp(new PointerEventData());
		Frames.Step(1 / 30f);
	}

	static string PartyRow(int id)
	{
		DataRow r = Play.Sql("select * from Party where id=" + id).Rows[0];
		return string.Join(",", Enumerable.Range(1, 5).Select(i => r["p" + i]));
	}

	static void Open(string scene, System.Action builder)
	{
		Scenes.Builders[scene] = builder;
		FadeManager.Instance.LoadLevel(scene, 0);
		Play.Until(() => Play.Scene() == scene);
		Frames.Step(1 / 30f);
	}

	[Fact]
	public void TappingAHeroAddsItToThePartyPageAndTappingAgainTakesItOut()
	{
		Play.Fresh();
		Play.Sql("update Hero set Lv=1 where id in (2, 8, 9)");
		Play.Start();
		Open("party", TapScreen);
		Assert.Equal("王国騎士団", Play.Text("Canvas 1/ScrollView/Content/8/GuildNamePanel/GuildName"));
		Tap(1);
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
		GameObject.Find("Canvas/ScrollView/content/0/Heros/2").transform.position = new Vector3(500, 500);
		Input.mousePosition = new Vector3(500, 500);
		Input.SetMouseButton(true);
		Frames.Step(1 / 30f);
		Input.SetMouseButton(false);
		Frames.Step(1 / 30f);
		Assert.Equal("8,9,0,0,0", PartyRow(0));
	}

	[Fact]
	public void AFullPartyTakesNoMoreAndALongPressMovesToTheHerosParty()
	{
		Play.Fresh();
		Play.Sql("update Hero set Lv=1 where id<=7");
		Play.Sql("update Party set p1=3 where id=2");
		Play.Start();
		Open("party", TapScreen);
		foreach (int id in new[] { 1, 2, 4, 5, 6, 7 }) Tap(id);
		Assert.Equal("1,2,4,5,6", PartyRow(0));
		Assert.Equal("", Play.Text("Canvas 1/ScrollView/Content/7/Pt"));

		// 長押し: ギルド名を出し、その勇者のパーティへ
		Hero(3).OnPointerDown(new PointerEventData());
		Play.Until(() => Party.PageCnt == 2);
		Assert.Equal("所属ギルド [盗賊ギルド]", Play.Text("Canvas 1/HeroDesc/Text"));
		Hero(3).OnPointerUp(new PointerEventData());
		Assert.Equal("3,0,0,0,0", PartyRow(2));
	}
}
