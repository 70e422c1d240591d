/*
 * xUnit facts that run the main scene frame by frame and check battle rewards, bosses and rare
 * enemies, special attacks, death and revival, chests and auto-sell, field changes, and the story
 * up to the king. Every fact calls Party before Play.Start, so its save edits are in place when
 * the scene begins. The facts then wait with Play.Until or step with Frames.Step and Frames.Run,
 * and read General, database rows and UI texts found by path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 戦闘、必殺技、全滅と復活、宝箱、フィールド切り替え、物語と次元
public class BattleTests
{
	/// <summary>
	/// Path of field 1's panel; the enemy, its HP bar, the BOSS and counter texts and the reward
	/// popup are all found under it.
	/// </summary>
	const string Field = "BattleCanvas/BattleScroll/content/0";

	// 勇者1 (攻13 防12) がメインパーティで自動前進する。物語のはじまりは読んだあと
	static void Party(int specialLv = 0)
	{
		// Party has to run before Play.Start so that these PlayerPrefs and table edits are in
		// place when the scene starts.
		Play.Fresh();
		PlayerPrefs.SetInt("Event", 1);
		Play.Sql("update Party set p1=1 where id=0");
		Play.Sql("update hero_skill set lv=1 where sid=51");
		Play.Sql("update hero_skill set lv=" + specialLv + " where sid=50");
	}

	static enemy Enemy() { return Play.Get<enemy>(Field + "/Enemy"); }

	[Fact]
	public void HeroesWalkInFightAndAKillPaysGoldAndExp()
	{
		Party();
		Play.Start();
		// Taken right after Play.Start: the hero must begin left of 0 and stand at x 60 or more
		// once BattleFlg is set.
		float x0 = GameObject.Find("BattleCanvas/MoveHero").transform.position.x;
		Play.Until(() => Play.Get<battle>(Field).BattleFlg);
		Assert.True(GameObject.Find("BattleCanvas/MoveHero").transform.position.x >= 60 && x0 < 0);
		// 30 を 13 ずつ: 17、勇者は 2 受けて 10
		Play.Until(() => Enemy().hp == 17 && General.HitPoint == 10);
		Assert.Equal(17f, Play.Get<Slider>(Field + "/hp_bar_e").value);
		Play.Until(() => General.Money > 0);
		// Gold = PAY 10 + 倒した数 1、Exp = 10/10 + 1 + 10/10
		Assert.Equal(11, (int)General.Money);
		Assert.Equal(3, (int)General.Exp);
		Assert.Equal(1, General.EnemyDown[0]);
		Assert.Equal(1, Play.Int("select DOWN from enemyMasterN where id=1"));
		Assert.Equal("+11 Gold\n+3 Exp", Play.Text(Field + "/getText(Clone)"));
		Assert.Equal("11", Play.Text("Score/txtGold"));
		Assert.Equal("3", Play.Text("Score/txtExp"));
		// 次の敵がフェードインする
		Play.Until(() => Enemy().dflg == 3);
		Assert.Equal(30, (int)Enemy().hp);
		Play.Until(() => Enemy().GetComponent<Image>().color.a == 1);
	}

	[Fact]
	public void RewardsGrowForRareEnemiesAndDimensions()
	{
		Party();
		PlayerPrefs.SetInt("Dimengeion", 2);
		PlayerPrefs.Save();
		Play.Start();
		Play.Until(() => Play.Get<battle>(Field).BattleFlg);
		// Set after the battle starts, on the enemy already in the fight, so this first kill pays
		// at the rare rate.
		Enemy().rare = 1;
		Play.Until(() => General.Money > 0);
		// (10 + 1) * 110% = 12、その3倍
		Assert.Equal(36, (int)General.Money);
		// Exp goes the same way: 3 at 110% is 3.3, kept as 3, then tripled to 9.
		Assert.Equal(9, (int)General.Exp);
	}

	[Fact]
	public void BossesEveryTenthFieldAndRareEnemiesBySearch()
	{
		Party();
		Play.Start();
		// Field 11 reads EnemyHP[10], so the per-field arrays are indexed by field minus one.
		General.NowDungeon = 11;
		Enemy().LoadEnemy();
		Assert.Equal(General.EnemyHP[10] * 5, Enemy().hpMax);
		Assert.Equal("BOSS", Play.Text(Field + "/BOSS"));
		// 次に出るボスも5倍 (レアならさらに3倍)
		Enemy().SendMessage("newEnemy");
		Assert.Equal(General.EnemyHP[10] * 5 * (Enemy().rare == 1 ? 3 : 1), Enemy().hpMax);
		General.NowDungeon = 12;
		Enemy().LoadEnemy();
		Assert.Equal(General.EnemyHP[11], Enemy().hpMax);
		Assert.Equal("", Play.Text(Field + "/BOSS"));

		// 探索力が1兆を超えても、レアは千に61 (HP3倍、印が付く)
		General.TotalSch = 10000000000000;
		int plain = 0;
		// Draws new enemies until one is rare, at most 200 times; every plain one must keep the
		// base HP of field 12.
		for (Enemy().SendMessage("newEnemy"); Enemy().rare == 0 && plain < 200; Enemy().SendMessage("newEnemy"))
		{
			Assert.Equal(General.EnemyHP[11], Enemy().hpMax);
			plain++;
		}
		Assert.InRange(plain, 1, 199);
		Assert.Equal(General.EnemyHP[11] * 3, Enemy().hpMax);
		Frames.Step(0.1f);
		Assert.NotNull(GameObject.Find(Field + "/Enemy/rare"));
	}

	[Fact]
	public void SpecialAttackShowsTheCutInAndHitsFiveTimes()
	{
		Party(50);
		Play.Start();
		Play.Until(() => GameObject.Find("BattleCanvas/CutIn") != null);
		Frames.Step(1 / 30f);
		Assert.Equal("衛兵の誇り", Play.Text("BattleCanvas/CutIn/TCanvas/Text"));
		Play.Until(() => General.Money > 0);
		// 13 x 5 で一撃。報酬は3倍、倒した数はこのフィールドに
		Assert.True(Enemy().hp <= 30 - 65);
		// (10 PAY + 1 kill) x 3 = 33 Gold, and 3 x 3 = 9 Exp.
		Assert.Equal(33, (int)General.Money);
		Assert.Equal(9, (int)General.Exp);
		Assert.Equal(1, Play.Int("select DOWN from enemyMasterN where id=1"));
		Play.Until(() => GameObject.Find("BattleCanvas/CutIn") == null);
	}

	[Fact]
	public void SkippedSpecialAttacksPayTwiceAndFourTimesForRares()
	{
		Party(50);
		PlayerPrefs.SetInt("Spattack_Skip", 1);
		PlayerPrefs.Save();
		Play.Start();
		Play.Until(() => General.Money > 0);
		Assert.Null(GameObject.Find("BattleCanvas/CutIn"));
		Assert.Equal(22, (int)General.Money);
		Play.Until(() => Enemy().dflg == 3);
		Enemy().rare = 1;
		Play.Until(() => General.Money > 22);
		// 2匹目: (10 + 2) x 4
		Assert.Equal(22 + 48, (int)General.Money);
	}

	[Fact]
	public void DefeatedHeroesComeBackWithFullHpAfterTheCountdown()
	{
		Party();
		Play.Sql("update enemyMasterN set ATTACK='1000' where id=1");
		Play.Start();
		Play.Until(() => Play.Get<battle>(Field).dead == 1);
		Frames.Step(1 / 30f);
		Assert.Equal("10.0", Play.Text(Field + "/counter"));
		Frames.Run(5);
		Assert.Equal(1, Play.Get<battle>(Field).dead);
		Play.Until(() => Play.Get<battle>(Field).dead == 0, 6);
		Assert.Equal(HeroMoving.Hero_State.MoveToOut, Play.Get<HeroMoving>("BattleCanvas/MoveHero").state);
		// 12 is the full HP: the first fact sees it fall from 12 to 10 after a 2-point hit.
		Assert.Equal(12, (int)General.HitPoint);
		Assert.Null(GameObject.Find(Field + "/counter"));
	}

	[Fact]
	public void TheTweetBonusHalvesTheCountdown()
	{
		Party();
		Play.Sql("update enemyMasterN set ATTACK='1000' where id=1");
		Play.Start();
		// Set after the start and before the death; the countdown must then end within the 5.2
		// given to Play.Until, about half of the 10.0 seen in the previous fact.
		General.TweetDeadCount = 60;
		Play.Until(() => Play.Get<battle>(Field).dead == 1);
		Play.Until(() => Play.Get<battle>(Field).dead == 0, 5.2f);
	}

	[Fact]
	public void AChestDropsAndOpensIntoAFoundItem()
	{
		Party();
		// With RANK -1000 on enemy 1, the first kill is expected to drop a chest that opens into
		// exactly one item row.
		Play.Sql("update enemyMasterN set RANK=-1000 where id=1");
		Play.Start();
		Play.Until(() => GameObject.Find("BattleCanvas/chest(Clone)") != null);
		Play.Until(() => GameObject.Find("Canvas/MsgPanel") != null);
		DataRow item = Play.Sql("select * from item").Rows.Single();
		string table = new[] { "", "helm", "armor", "shield", "shoes", "globe", "accesory", "weapon" }[(int)item["type"]];
		DataRow found = Play.Sql("select * from " + table + " where id=" + item["typeid"]).Rows.Single();
		Assert.Equal(1, (int)found["Get"]);
		Assert.Equal(found["name"] + " Lv1 を 手に入れた！", Play.Text("Canvas/MsgPanel/Text"));
		Play.Until(() => GameObject.Find("BattleCanvas/chest(Clone)") == null);
	}

	// 宝箱を開ける (フィールドのランクと探索力で、出るアイテムのランクが決まる)
	static DataRow Chest()
	{
		// Spawns the chest prefab directly instead of waiting for a drop, runs one frame, and
		// returns the highest-id item row only if the item count grew; null means nothing was
		// kept, which the auto-sell part treats as a sale.
		int before = Play.Int("select count(id) from item");
		Object.Instantiate(Resources.Load("Prefab/chest"));
		Frames.Step(1 / 30f);
		return Play.Sql("select * from item order by id desc").Rows.Count > before ? Play.Sql("select * from item order by id desc").Rows[0] : null;
	}

	static int Rank(DataRow item)
	{
		string table = new[] { "", "helm", "armor", "shield", "shoes", "globe", "accesory", "weapon" }[(int)item["type"]];
		return Play.Int("select rank from " + table + " where id=" + item["typeid"]);
	}

	[Fact]
	public void ChestRanksFollowTheFieldAndAutoSellSellsLowRanks()
	{
		Party();
		Play.Start();
		// With search power at 0, the rank of field 1's enemies decides chest ranks: 5 must give
		// ranks 0 to 3, and 45 ranks 4 to 10 with some at 6 or more.
		General.TotalSch = 0;
		General.EnemyRank[0] = 5;
		var low = Enumerable.Range(0, 30).Select(i => Chest()).Where(i => (int)i["type"] != 6).ToList();
		Assert.All(low, i => Assert.InRange(Rank(i), 0, 3));
		General.EnemyRank[0] = 45;
		var high = Enumerable.Range(0, 30).Select(i => Chest()).Where(i => (int)i["type"] != 6).ToList();
		Assert.All(high, i => Assert.InRange(Rank(i), 4, 10));
		Assert.Contains(high, i => Rank(i) >= 6);

		// 自動売却: ランク11未満は売って (ランク+1)x50+100 Gold、装飾品は売らない
		General.AutoSellFlg = 1;
		General.AutoSellRank = 11;
		for (int n = 0; n < 10; n++)
		{
			var money = General.Money;
			DataRow item = Chest();
			if (item == null) Assert.InRange((int)(General.Money - money), 4 * 50 + 100 + 1, 11 * 50 + 100);
			else Assert.Equal(6, (int)item["type"]);
		}
		Assert.True(General.Money > 0);
	}

	[Fact]
	public void FieldButtonsChangeTheFieldAndShowTheLockOfClosedOnes()
	{
		Party();
		Play.Start();
		var change = Play.Get<dungeonChange>("BattleCanvas/BattleScroll");
		// DOWN moves to the next field number; field 2 is still closed, so its lock shows the name
		// and a price of 107 Gold while the hero waits.
		change.DungeonDOWN();
		Assert.Equal(2, General.NowDungeon);
		Assert.Equal("Field 2", Play.Text(Field + "/Text"));
		Assert.Equal("Field 2", Play.Text("BattleCanvas/BattleScroll/Lock/TextFloor"));
		Assert.Equal("107 Gold", Play.Text("BattleCanvas/BattleScroll/Lock/TextGold"));
		Assert.Equal(32, (int)Enemy().hpMax);
		Assert.Equal(HeroMoving.Hero_State.Wait, Play.Get<HeroMoving>("BattleCanvas/MoveHero").state);
		change.DungeonUP();
		Frames.Step(1 / 30f);
		Assert.Equal(1, General.NowDungeon);
		Assert.Null(GameObject.Find("BattleCanvas/BattleScroll/Lock"));
		Assert.Equal(HeroMoving.Hero_State.MoveFromout, Play.Get<HeroMoving>("BattleCanvas/MoveHero").state);

		// 10先へ: 閉じた最初のフィールドで止まる。スライダーは選んだフィールドへ
		change.DungeonDOWN10();
		Assert.Equal(2, General.NowDungeon);
		change.DungeonUP10();
		Assert.Equal(1, General.NowDungeon);
		Play.Get<Slider>("Canvas/Slider_dungeon").value = 30;
		change.Slider_Change();
		Assert.Equal(30, General.NowDungeon);
		Assert.Equal("Field 30", Play.Text(Field + "/Text"));
	}

	[Fact]
	public void AutoAdvancePaysForTheNextFieldOrStays()
	{
		Party();
		PlayerPrefs.SetString("Money", "150");
		PlayerPrefs.Save();
		Play.Start();
		Play.Get<Toggle>("BattleCanvas/BattleScroll/Toggle").isOn = true;
		Play.Until(() => General.NowDungeon == 2);
		// 150 + 11 for the kill on field 1 - 107 for opening field 2 = 54.
		Assert.Equal(150 + 11 - 107, (int)General.Money);
		Assert.Equal(1, General.EnemyOpen[1]);
		Assert.Equal(1, Play.Int("select OPEN from enemyMasterN where id=2"));
		Play.Until(() => Enemy().dflg == 3);
		Assert.Equal(32, (int)Enemy().hp);
		Assert.Equal("Field 2", Play.Text(Field + "/Text"));

		// 次 (114 Gold) は払えないので、とどまる
		Play.Until(() => General.EnemyDown[1] == 1);
		Play.Until(() => Enemy().dflg == 3);
		Assert.Equal(2, General.NowDungeon);
		Assert.Equal(0, General.EnemyOpen[2]);
	}

	static void Tap(float x, float y)
	{
		// The position is set before the press; the button is held for one frame and released for
		// the next.
		Input.mousePosition = new Vector3(x, y);
		Input.SetMouseButton(true);
		Frames.Step(1 / 30f);
		Input.SetMouseButton(false);
		Frames.Step(1 / 30f);
	}

	// メッセージ窓をタップして end まで読む
	static int Read()
	{
		// Taps until _EventScene changes or the Event object under content is gone, capped at 20
		// taps; the count returned is compared with each passage's expected number of taps.
		int taps = 0, scene = General._EventScene;
		Play.Until(() => GameObject.Find("Canvas/MsgWindow") != null);
		Frames.Step(1 / 30f);
		while (General._EventScene == scene && GameObject.Find("BattleCanvas/BattleScroll/content/Event") != null && taps < 20) { Tap(0, 0); taps++; }
		return taps;
	}

	[Fact]
	public void TheLastFieldStartsTheStoryAndTheKingRaisesTheDimension()
	{
		Party();
		// Enemies from 560 on get 10 HP and attack 1 so the last fields are won quickly without
		// deaths.
		Play.Sql("update enemyMasterN set HP='10', ATTACK='1' where id>=560");
		Play.Sql("update enemyMasterN set OPEN=1 where id=560");
		PlayerPrefs.SetInt("Event", 0);
		PlayerPrefs.SetInt("NowDungeon", 560);
		PlayerPrefs.SetString("Money", "9999999999999999999999");
		PlayerPrefs.Save();
		Play.Start();

		// 新しいセーブ: 物語のはじまりを一度だけ読み、メインを読み直す
		Play.Until(() => GameObject.Find("Canvas/MsgWindow") != null);
		Frames.Step(1 / 30f);
		Assert.Equal("勇者よ、よくぞ来た！", Play.Text("Canvas/MsgWindow/Text"));
		Assert.Equal(1, PlayerPrefs.GetInt("Event"));
		// Kept so the wait below can tell when the main scene has been rebuilt with a new battle
		// component after the opening.
		battle first = Play.Get<battle>(Field);
		Assert.Equal(7, Read());
		Play.Until(() => GameObject.Find(Field) != null && Play.Get<battle>(Field) != first);
		Frames.Step(1 / 30f);
		Assert.Null(GameObject.Find("Canvas/MsgWindow"));
		Assert.Equal(1, General._EventScene);

		Play.Get<Toggle>("BattleCanvas/BattleScroll/Toggle").isOn = true;
		Play.Until(() => General.NowDungeon == 561);
		Play.Until(() => GameObject.Find("Canvas/MsgWindow") != null);
		Frames.Step(1 / 30f);
		Assert.Equal(2, General._EventScene);
		Assert.StartsWith("なーにー？", Play.Text("Canvas/MsgWindow/Text"));
		Assert.False(Play.Get<Canvas>("MenuIcons").enabled);
		Assert.Equal(7, Read());

		// 勝つと続き、そして王様
		Play.Until(() => General._EventScene == 3);
		Assert.Equal(7, Read());
		Assert.Equal(4, General._EventScene);
		Assert.Equal("king", Play.Get<Image>("BattleCanvas/BattleScroll/content/Event/Enemy").sprite.name);
		Assert.Equal(9, Read());
		// The king raises the dimension to 1 and saves it, and then the game goes through Loading
		// back to main.
		Assert.Equal(1, General.Dimengeion);
		Assert.Equal(1, PlayerPrefs.GetInt("Dimengeion"));
		Play.Until(() => Play.Scene() == "Loading");
		Play.Until(() => Play.Scene() == "main");
		Assert.Equal(1, General.Dimengeion);
		Frames.Step(1 / 30f);
		Assert.Equal("Field FINAL 次元.1", Play.Text(Field + "/Text"));
	}
}
