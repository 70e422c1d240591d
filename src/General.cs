/*
 * Holds the state the whole game shares in static fields, along with the rules that derive it.
 * Saved values go to PlayerPrefs through SavePrefs and come back through LoadPrefs; Money and Exp
 * are BigInteger and are stored as text. LoadMaster reads the field table and the main party from
 * GameMaster.db. It sums each hero's equipped stats through GetStatus and Equip, then scales them
 * by GuildBonus. AddMoney and AddExp update the Score texts at once when those texts exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;

//ゲーム全体で共有する状態と決まりごと
public static class General
{
	//保存するもの (SavePrefs / LoadPrefs。物語と次元は変わったところで保存される)
	public static BigInteger Money = 0;
	public static BigInteger Exp = 0;
	public static int NowDungeon = 1;
	public static int Dimengeion = 0;
	/// <summary>
	/// LoadPrefs reads this from the key Event, and tutorial_num from the key tutorial; the other
	/// values use keys that match their names.
	/// </summary>
	public static int _EventScene = 0;
	/// <summary>
	/// 1 means on; AudioManager plays nothing for any other value, and SE works the same way.
	/// </summary>
	public static int BGM = 1;
	public static int SE = 1;
	public static int Push = 1;
	public static int Spattack_Skip = 0;
	public static int AutoSellFlg = 0;
	public static int AutoSellRank = 0;
	public static int AutoTrainVisible = 0;
	public static int tutorial_num = 1;
	public static DateTime GameStart = DateTime.Now;

	//画面の間で渡すもの
	public static int SelectedHero = 1;
	//1.頭(helm) 2.鎧(armor) 3.盾(shield) 4.足(shoes) 5.手(globe) 6.装飾(accesory) 7.武器(weapon)
	public static int SelectedItemType = 0;
	public static int ItemListViewType = 0;
	public static int ReturnView = 0;
	public static int StatusReturn = 0;
	public static int PartyToHeroStatus = 0;
	public static int PageIndex = 1;
	public static int SortIndex = 0;
	public static string tutorial_style = string.Empty;
	public static bool QuestToParty = false;
	public static bool Event_Run = false;
	public static bool AutoMove = false;
	public static float TweetDeadCount = 0;
	public static int SPAchar = 0;
	public static List<string> partyName = new List<string>();
	//ヒーローごと (添字 = ヒーローID - 1)
	public static List<string> guildName = new List<string>();
	public static int[] partyID = new int[63];

	//フィールド (enemyMasterN、添字 = フィールド - 1)
	public static List<BigInteger> EnemyHP = new List<BigInteger>();
	public static List<BigInteger> EnemyPrise = new List<BigInteger>();
	public static List<BigInteger> EnemyPay = new List<BigInteger>();
	public static List<BigInteger> EnemyAttack = new List<BigInteger>();
	public static List<int> EnemyDown = new List<int>();
	public static List<int> EnemyOpen = new List<int>();
	public static List<int> EnemyRank = new List<int>();
	public static List<string> EnemySpriteSrc = new List<string>();
	/// <summary>
	/// LoadMaster replaces this with the number of enemyMasterN rows; 561 holds only until then.
	/// </summary>
	public static int DungeonMax = 561;

	//戦闘 (メインパーティ = パーティ0)
	public static BigInteger TotalAtk = 0;
	public static BigInteger TotalDef = 0;
	public static BigInteger TotalSch = 0;
	public static BigInteger HitPoint = 0;
	//攻撃に足す%
	public static int TapPower = 0;
	//必殺技の確率 (50分の) とそのヒーローID
	public static List<int> SPARate = new List<int>();
	public static List<int> SPAid = new List<int>();

	//ヒーローの絵 [ヒーローID - 1, コマ] 歩き0-2 攻撃6-8 勝利9-11 倒れ12 ダメージ13-15
	public static Sprite[,] heros = new Sprite[63, 16];
	//GetStatus の結果
	public static BigInteger atk = 0;
	public static BigInteger def = 0;
	public static BigInteger sch = 0;

	/// <summary>
	/// Each read of this property makes a new SqliteDatabase on GameMaster.db, so a method that
	/// runs several queries makes one for each query.
	/// </summary>
	public static SqliteDatabase sqlDB
	{
		get { return new SqliteDatabase("GameMaster.db"); }
	}

	public static void AddMoney(BigInteger value)
	{
		Money += value;
		ShowScore("Score/txtGold", Money);
	}

	public static void AddExp(BigInteger value)
	{
		Exp += value;
		ShowScore("Score/txtExp", Exp);
	}

	//画面に Score があれば今の額を出す (Score.Start と同じ形)
	static void ShowScore(string path, BigInteger value)
	{
		// Find returns null in scenes without Score, and then only the field changes.
		GameObject score = GameObject.Find(path);
		if (score != null)
		{
			score.GetComponent<Text>().text = StringFormat(value);
		}
	}

	public static void SavePrefs()
	{
		// BigInteger values go in as text, since PlayerPrefs keeps only int, float and string;
		// LoadPrefs parses them back.
		PlayerPrefs.SetString("Money", "" + Money);
		PlayerPrefs.SetString("Exp", "" + Exp);
		PlayerPrefs.SetInt("NowDungeon", NowDungeon);
		PlayerPrefs.SetInt("TrainHero", TrainChange.TrainHero);
		PlayerPrefs.SetInt("BGM", BGM);
		PlayerPrefs.SetInt("SE", SE);
		PlayerPrefs.SetInt("Push", Push);
		PlayerPrefs.SetInt("Spattack_Skip", Spattack_Skip);
		PlayerPrefs.SetInt("AutoSellFlg", AutoSellFlg);
		PlayerPrefs.SetInt("AutoSellRank", AutoSellRank);
		PlayerPrefs.SetInt("AutoTrainVisible", AutoTrainVisible);
		PlayerPrefs.Save();
	}

	public static void LoadPrefs()
	{
		// A missing key gives "0", so a first run starts with no money or exp.
		Money = new BigInteger(PlayerPrefs.GetString("Money", "0"));
		Exp = new BigInteger(PlayerPrefs.GetString("Exp", "0"));
		NowDungeon = PlayerPrefs.GetInt("NowDungeon", 1);
		TrainChange.TrainHero = PlayerPrefs.GetInt("TrainHero", 1);
		_EventScene = PlayerPrefs.GetInt("Event", 0);
		Dimengeion = PlayerPrefs.GetInt("Dimengeion", 0);
		BGM = PlayerPrefs.GetInt("BGM", 1);
		SE = PlayerPrefs.GetInt("SE", 1);
		Push = PlayerPrefs.GetInt("Push", 1);
		Spattack_Skip = PlayerPrefs.GetInt("Spattack_Skip", 0);
		AutoSellFlg = PlayerPrefs.GetInt("AutoSellFlg", 0);
		AutoSellRank = PlayerPrefs.GetInt("AutoSellRank", 0);
		AutoTrainVisible = PlayerPrefs.GetInt("AutoTrainVisible", 0);
		tutorial_num = PlayerPrefs.GetInt("tutorial", 1);
		//初めての起動日時 (プレイ時間用)
		string start = PlayerPrefs.GetString("GameStart", string.Empty);
		// On the first start, the time is written and saved at once, as ToBinary's long in text,
		// so later runs read the same moment back.
		if (start == string.Empty)
		{
			GameStart = DateTime.Now;
			PlayerPrefs.SetString("GameStart", GameStart.ToBinary().ToString());
			PlayerPrefs.Save();
		}
		else
		{
			GameStart = DateTime.FromBinary(long.Parse(start));
		}
	}

	//フィールドとメインパーティの戦闘力を読む
	public static void LoadMaster()
	{
		// The lists are cleared first so that calling LoadMaster again does not append a second
		// copy.
		EnemyHP.Clear();
		EnemyPrise.Clear();
		EnemyPay.Clear();
		EnemyAttack.Clear();
		EnemyDown.Clear();
		EnemyOpen.Clear();
		EnemyRank.Clear();
		EnemySpriteSrc.Clear();
		// Rows come in id order and add one entry per list, so field n sits at index n - 1 only
		// while the ids run 1, 2, 3 without gaps.
		foreach (DataRow dr in sqlDB.ExecuteQuery("select * from enemyMasterN order by id").Rows)
		{
			EnemyHP.Add(new BigInteger((string)dr["HP"]));
			EnemyPrise.Add(new BigInteger((string)dr["PRISE"]));
			EnemyPay.Add(new BigInteger((string)dr["PAY"]));
			EnemyAttack.Add(new BigInteger((string)dr["ATTACK"]));
			EnemyDown.Add((int)dr["DOWN"]);
			EnemyOpen.Add((int)dr["OPEN"]);
			EnemyRank.Add((int)dr["RANK"]);
			// The file name in SRC becomes a Resources path, e.g. slime.png becomes
			// sprite/enemy/slime.
			EnemySpriteSrc.Add("sprite/enemy/" + ((string)dr["SRC"]).Replace(".png", string.Empty));
		}
		DungeonMax = EnemyHP.Count;

		TotalAtk = 0;
		TotalDef = 0;
		TotalSch = 0;
		SPARate.Clear();
		SPAid.Clear();
		// Only party 0 counts. Each slot p1 to pPartyNumMax that holds a hero ID above 0 adds that
		// hero's stats, and the hero's ID and skill-50 level go to SPAid and SPARate at the same
		// index.
		foreach (DataRow dr in sqlDB.ExecuteQuery("select * from Party where id=0").Rows)
		{
			for (int i = 1; i <= Party.PartyNumMax; i++)
			{
				int hid = (int)dr["p" + i];
				if (hid > 0)
				{
					// GetStatus hands back its result through the shared atk, def and sch, so
					// these are read right after the call.
					GetStatus(hid);
					TotalAtk += atk;
					TotalDef += def;
					TotalSch += sch;
					SPAid.Add(hid);
					SPARate.Add(SkillLv(hid, 50));
				}
			}
		}
		int bonus = GuildBonus(0);
		// The stats are summed first and scaled after: with bonus 120 and a summed Atk of 250,
		// TotalAtk = 250 * 120 / 100 = 300, and integer division drops any fraction.
		TotalAtk = TotalAtk * bonus / 100;
		TotalDef = TotalDef * bonus / 100;
		TotalSch = TotalSch * bonus / 100;
		// The heroes' HP is refilled to the full TotalDef on every LoadMaster.
		HitPoint = TotalDef;
		TapPower = SkillLv(0, 49);
	}

	//スキルのレベル (hid 0 は全体スキル)
	static int SkillLv(int hid, int sid)
	{
		// With no row the level is 0; with several rows, the last one wins.
		int lv = 0;
		foreach (DataRow dr in sqlDB.ExecuteQuery("select lv from hero_skill where hid=" + hid + " and sid=" + sid).Rows)
		{
			lv = (int)dr["lv"];
		}
		return lv;
	}

	//ヒーローの攻撃・防御・探索 (装備込み) を atk, def, sch に
	public static void GetStatus(int heroId)
	{
		// These are reset first, so a hero ID with no row leaves all three at 0.
		atk = 0;
		def = 0;
		sch = 0;
		foreach (DataRow dr in sqlDB.ExecuteQuery("select * from Hero where id=" + heroId).Rows)
		{
			// Weapon counts toward attack; Helm, Armor and Shield count toward defence; Shoes and
			// Globe count toward search.
			atk = (int)dr["Atk"] + Equip("weapon", "attack", (int)dr["Weapon"]);
			def = (int)dr["Def"] + Equip("helm", "defence", (int)dr["Helm"]) + Equip("armor", "defence", (int)dr["Armor"]) + Equip("shield", "defence", (int)dr["Shield"]);
			sch = (int)dr["Sch"] + Equip("shoes", "defence", (int)dr["Shoes"]) + Equip("globe", "defence", (int)dr["Globe"]);
		}
	}

	//装備しているアイテムの強さ (基本値 + plus)
	static int Equip(string table, string column, int itemId)
	{
		int v = 0;
		// Joins the item to its type table on typeid and adds its plus, e.g. a helm with defence
		// 12 and plus 3 gives 15; an item ID with no matching row gives 0.
		string sql = "select " + column + "+plus as v from item inner join " + table + " on item.typeid=" + table + ".id where item.id=" + itemId;
		foreach (DataRow dr in sqlDB.ExecuteQuery(sql).Rows)
		{
			v = (int)dr["v"];
		}
		return v;
	}

	//ギルドボーナス(%)。同じギルドのヒーローが2人以上いれば、その人数×10%を足す
	public static int GuildBonus(int partyId)
	{
		// Builds one select per slot column, joined by union all, to use as the list of hero IDs;
		// for party 0 it reads p1 to p5 of the row with id 0.
		string party = "select p1 from Party where id=" + partyId;
		for (int i = 2; i <= Party.PartyNumMax; i++)
		{
			party += " union all select p" + i + " from Party where id=" + partyId;
		}
		int bonus = 100;
		// Heroes are counted per guild, and a guild with only one member adds nothing; e.g. two
		// heroes from one guild and three from another give 100 + 20 + 30 = 150.
		foreach (DataRow dr in sqlDB.ExecuteQuery("select count(id) as ct from guild_hero_master where id in (" + party + ") group by guildid").Rows)
		{
			int ct = (int)dr["ct"];
			if (ct > 1)
			{
				bonus += ct * 10;
			}
		}
		return bonus;
	}

	//ヒーローのギルド名 (guildName にも残す)
	public static string getGuildName(int heroId)
	{
		string name = string.Empty;
		string sql = "select guild_Name_master.name from guild_Name_master inner join guild_hero_master on guild_Name_master.id = guild_hero_master.guildid where guild_hero_master.id=" + heroId;
		foreach (DataRow dr in sqlDB.ExecuteQuery(sql).Rows)
		{
			name = (string)dr["name"];
		}
		// The list is padded with empty strings so that index heroId - 1 exists, e.g. heroId 4 on
		// an empty list adds four entries; a heroId below 1 has no index and throws.
		while (guildName.Count < heroId)
		{
			guildName.Add(string.Empty);
		}
		guildName[heroId - 1] = name;
		return name;
	}

	public static void achievement(int id)
	{
		sqlDB.ExecuteQuery("update achievement set get=1 where id=" + id);
	}

	//アイテムを図鑑に載せ (Get=1)、その種類をすべて見つけたら実績 (10 + 種類) を返す
	public static int GetItemAchievement(int type, int itemId)
	{
		// The index is the item type 1 to 7, as in SelectedItemType; entry 0 has no table.
		string[] tables = { string.Empty, "helm", "armor", "shield", "shoes", "globe", "accesory", "weapon" };
		// get starts at 1, so an item ID with no row counts as already got, and the method returns
		// 0 without updating anything.
		int get = 1;
		foreach (DataRow dr in sqlDB.ExecuteQuery("select Get from " + tables[type] + " where id=" + itemId).Rows)
		{
			get = (int)dr["Get"];
		}
		if (get != 0)
		{
			return 0;
		}
		sqlDB.ExecuteQuery("update " + tables[type] + " set Get=1 where id=" + itemId);
		int left = 0;
		foreach (DataRow dr in sqlDB.ExecuteQuery("select count(id) as ct from " + tables[type] + " where Get=0").Rows)
		{
			left = (int)dr["ct"];
		}
		// E.g. type 3 (shield) with no shield left at Get=0 returns 13; 0 means no new
		// achievement.
		return left == 0 ? 10 + type : 0;
	}

	//lv-1回、rate倍を繰り返す (Lv1はそのまま)
	public static BigInteger roop(BigInteger value, int lv, float rate)
	{
		// rate becomes a whole percent, and each step is value * r / 100 in integer division; e.g.
		// value 100, lv 3 and rate 1.15 give r = 115, then 115, then 132. A lv of 1 or less
		// returns value unchanged.
		BigInteger r = (int)Math.Round(rate * 100);
		for (int i = 1; i < lv; i++)
		{
			value = value * r / 100;
		}
		return value;
	}

	//画面に出す数 (3桁ごとにカンマ)
	public static string StringFormat(BigInteger value)
	{
		// N0 with the invariant culture puts a comma every three digits whatever the device's
		// language, e.g. 1234567 becomes 1,234,567.
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}

	//ヒーローの絵を読む (index = ヒーローID - 1)
	public static void HeroLoad(int index)
	{
		// Each hero has 16 frames, sprite/hero/<ID>_0 to _15; a frame whose file is not found
		// stays null.
		for (int j = 0; j < 16; j++)
		{
			heros[index, j] = Resources.Load<Sprite>("sprite/hero/" + (index + 1) + "_" + j);
		}
	}
}
