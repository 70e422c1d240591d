/*
 * Loads every hero whose level is above 0 from GameMaster.db, joined with its per-stat growth
 * odds, into ten static lists that share one index per hero. It then builds one list row per hero
 * from a prefab. HeroLevelUpButton reads and writes these lists by that index and finds a hero
 * through the row's name, which holds its id. Start must therefore run before any level-up button
 * is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HeroLevelUpScrollController : MonoBehaviour {
		
	// prefab から呼ばれるようにする
	[SerializeField]
	private RectTransform prefab;
	// List主人公ステータス定義
	public static List <int> id = new List<int>();
	public static List <int> lv = new List<int>();
	public static List <int> rank = new List<int>();
	public static List <int> exp = new List<int>();
	public static List <int> atk = new List<int>();
	public static List <int> def = new List<int>();
	public static List <int> sch = new List<int>();
	public static List <int> atkup = new List<int>();
	public static List <int> defup = new List<int>();
	public static List <int> schup = new List<int>();

	// Use this for initialization
	void Start () {

		// ちょっと冗長だが・・・。
		SqliteDatabase data = new SqliteDatabase("GameMaster.db");		
		// 主人公ステータスのセレクト文
		string sql = "SELECT Hero.id, Hero.Lv, Hero.Exp, Hero.Atk, Hero.Def, Hero.Sch,Hero.Rank, ";
		// The aliases atkUp, defup and schUp are the exact keys read in the row loop below.
		sql += " HeroLvUp.atk AS atkUp,HeroLvUp.def AS defup, HeroLvUp.sch AS schUp ";
		sql += "FROM Hero INNER JOIN HeroLvUp ON Hero.id = HeroLvUp.id where Hero.Lv>0;";
		//DataTableにデータを格納する
		DataTable table = data.ExecuteQuery(sql);
		
		// The lists are static and outlive this component, so they are cleared before refilling;
		// without this, a second Start would append duplicate heroes.
		id.Clear();
		lv.Clear();
		exp.Clear();
		rank.Clear();
		atk.Clear();
		def.Clear();
		sch.Clear();
		atkup.Clear();
		defup.Clear();
		schup.Clear();
		// 1行ずつ格納
		foreach (DataRow row in table.Rows) {
			id.Add((int)row["id"]);
			lv.Add((int)row["Lv"]);
			rank.Add((int)row["Rank"]);
			exp.Add((int)row["Exp"]);
			atk.Add((int)row["Atk"]);
			def.Add((int)row["Def"]);
			sch.Add((int)row["Sch"]);
			atkup.Add((int)row["atkUp"]);
			defup.Add((int)row["defup"]);
			schup.Add((int)row["schUp"]);
		}

		// prefab を元に要素を作る
		for (int i = 0; i < id.Count; i++) {
			// GameObject.Instantiate で RectTransform を作る
			RectTransform rectTransform = GameObject.Instantiate (prefab);
			// 生成元を親にする
			rectTransform.SetParent (this.transform, false);
			// ボタンの名前
			rectTransform.name = "" + id[i];
			rectTransform.FindChild ("Text").GetComponent<Text> ().text = "Level:" + lv [i] + " (Max:" + (99 + General.Dimengeion * 10) + ")";
			rectTransform.FindChild ("id").GetComponent<Text> ().text = "id:" + id[i];
			rectTransform.FindChild ("LExp").GetComponent<Text> ().text = "Exp:" + General.StringFormat(General.roop(exp[i], lv[i], 1.2f));
			// Exp holds the raw digits of the next cost for HeroLevelUpButton to parse, while LExp
			// shows the same value formatted.
			rectTransform.FindChild ("Exp").GetComponent<Text> ().text = "" + General.roop(exp[i], lv[i], 1.2f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
