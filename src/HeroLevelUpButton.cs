/*
 * Raises one hero's level when the button in that hero's list row is pressed, spending
 * General.Exp, rolling stat gains and granting level-based achievements. The row's GameObject name
 * is the hero id, which is mapped to an index into the parallel static lists of
 * HeroLevelUpScrollController that hold the hero's stats. LvUp goes through Lvup_New, which totals
 * costs and gains in locals and commits them once. LvUp10 instead applies each level through up
 * and pays for it as it goes. When at least one level was gained, both write the Hero row to
 * GameMaster.db, add the level-up effect, refresh the row texts and save prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using BigInteger = System.Numerics.BigInteger;


public class HeroLevelUpButton : MonoBehaviour {

	private int effect;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
		
	// 策士ステータス強化ボタン
	public void LvUp() {
		// Batch path: costs and stat gains are summed before anything is written, so a whole batch
		// costs one Exp deduction and one database update.
		Lvup_New();
	}

	/// <summary>
	/// Applies one level to the hero at list index id at once: each of the three stats may rise,
	/// the level goes up by one, and achievements are checked against the new level. It neither
	/// charges Exp nor writes the Hero row; LvUp10 does both.
	/// </summary>
	void up(int id) {
		//プラスの大きさを決める
		//Atkプラス修正
		int n = Random.Range(0, 10); //乱抽出
		// Random.Range(0, 10) yields 0 to 9, so the roll passes with chance (atkup + 1) / 10: for
		// atkup 3, rolls 0 to 3 pass, which is 40%, and a value of 9 or more always passes.
		if (n <= HeroLevelUpScrollController.atkup[id]) {
			// The int overload excludes its upper bound, so the gain is 1 to rank; rank 3 gives 1,
			// 2 or 3.
			int plus = Random.Range(1,HeroLevelUpScrollController.rank[id] + 1);//1からランク上限値
			HeroLevelUpScrollController.atk[id] += plus;
		}
		//Def修正
		n = Random.Range(0, 10); //乱抽出
		if (n <= HeroLevelUpScrollController.defup[id]) {
			int plus = Random.Range(1,HeroLevelUpScrollController.rank[id] + 1);//1からランク上限値
			HeroLevelUpScrollController.def[id] += plus;
		}
		//Sch修正
		n = Random.Range(0, 10); //乱抽出
		if (n <= HeroLevelUpScrollController.schup[id]) {
			int plus = Random.Range(1,HeroLevelUpScrollController.rank[id] + 1);//1からランク上限値
			HeroLevelUpScrollController.sch[id] += plus;
		}

		//レベル修正
		HeroLevelUpScrollController.lv[id]++;

		//実績
		SqliteDatabase data = new SqliteDatabase("GameMaster.db");
		string sql;
		// Levels 2, 30 and 99 map to achievements 37, 38 and 39. Each is granted only when its
		// achievement row exists with get 0, so repeated or missing rows grant nothing.
		if(HeroLevelUpScrollController.lv[id] == 2){
			sql = "select get from achievement where id=37";
			DataTable dataTable = data.ExecuteQuery(sql);
			int get = 0;
			foreach (DataRow dataRow in dataTable.Rows) {
				get = (int)dataRow["get"];
				if(get == 0){
					General.achievement(37);
				}
			}
		}
		if(HeroLevelUpScrollController.lv[id] == 30){
			sql = "select get from achievement where id=38";
			DataTable dataTable = data.ExecuteQuery(sql);
			int get = 0;
			foreach (DataRow dataRow in dataTable.Rows) {
				get = (int)dataRow["get"];
				if(get == 0){
					General.achievement(38);
				}
			}
		}
		if(HeroLevelUpScrollController.lv[id] == 99){
			sql = "select get from achievement where id=39";
			DataTable dataTable = data.ExecuteQuery(sql);
			int get = 0;
			foreach (DataRow dataRow in dataTable.Rows) {
				get = (int)dataRow["get"];
				if(get == 0){
					General.achievement(39);
				}
			}
		}
		if(HeroLevelUpScrollController.lv[id] == 99){
			//このレベルはまだDBにないので、この勇者も数える
			sql = "SELECT Count(Hero.Lv) + 1 AS ct FROM Hero WHERE Hero.Lv=99";
			DataTable dataTable = data.ExecuteQuery(sql);
			int get = 0;
			int count = 0;
			foreach (DataRow dataRow in dataTable.Rows) {
				count = (int)dataRow["ct"];
				// Exactly 10, 30 or 63 heroes at level 99 grant achievement 40, 41 or 42
				// respectively; any other count grants nothing.
				if(count == 10){
					sql = "select get from achievement where id=40";
					dataTable = data.ExecuteQuery(sql);
					foreach (DataRow dataRow2 in dataTable.Rows) {
						get = (int)dataRow2["get"];
						if(get == 0){
							General.achievement(40);
						}
					}
				}
				if(count == 30){
					sql = "select get from achievement where id=41";
					dataTable = data.ExecuteQuery(sql);
					foreach (DataRow dataRow2 in dataTable.Rows) {
						get = (int)dataRow2["get"];
						if(get == 0){
							General.achievement(41);
						}
					}
				}
				if(count == 63){
					sql = "select get from achievement where id=42";
					dataTable = data.ExecuteQuery(sql);
					foreach (DataRow dataRow2 in dataTable.Rows) {
						get = (int)dataRow2["get"];
						if(get == 0){
							General.achievement(42);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Reads the chosen multiplier, then simulates up to that many levels against a running cost
	/// total, so it never spends more than General.Exp holds. Stat gains build up in lvup_a, lvup_d
	/// and lvup_s and the level in nowLv. The static lists, the database and Exp change only after
	/// the loop, and only if at least one level was bought.
	/// </summary>
	void Lvup_New() {
		
		// The Label text of the first active toggle in the magnification group picks the batch
		// size; any label other than ×1, ×10 or ×25 falls through to 100.
		var group = GameObject.Find("Canvas/View/content/LvUpContents/Magni/magnification/Toggle1").GetComponent<ToggleGroup>();
		var text = group.ActiveToggles().First().GetComponentsInChildren<Text>().First(t => t.name == "Label").text;

		int max = 0;
		switch (text) {
		case "×1": max = 1; break;
		case "×10": max = 10; break;
		case "×25": max = 25; break;
		default: max = 100; break;
		}

		// HeroLevelUpScrollController named the row after the hero id. The loop turns that id into
		// a list index, keeping the last match and staying 0 if none matches.
		int select = int.Parse(gameObject.transform.parent.name); //キャラクタ番号に変換
		int index = 0;
		for(int i=0; i<HeroLevelUpScrollController.id.Count; i++){
			if(HeroLevelUpScrollController.id[i] == select){
				index = i;
			}
		}

		// The Exp text holds the unformatted cost of the next level as decimal digits, so it
		// parses straight into a BigInteger; LExp is the formatted copy shown to the player.
		var needExp = new BigInteger(gameObject.transform.parent.FindChild("Exp").GetComponent<Text>().text);
		BigInteger totalExp = new BigInteger("0");		
		BigInteger baseExp = HeroLevelUpScrollController.exp[index];
		int nowLv = HeroLevelUpScrollController.lv[index];

		int lvup_a = 0;
		int lvup_d = 0;
		int lvup_s = 0;
		int lvupCount = 0;
		int r = HeroLevelUpScrollController.rank[index];

		for(int i = 0; i < max; i++){
			// The cap is 99 plus 10 per Dimengeion step; with Dimengeion 2 the loop stops at level
			// 119.
			if((nowLv) >= (99 + General.Dimengeion * 10)){
				break;
			}
			// The check uses the running total, not the single cost. With 1000 Exp and costs of
			// 300, 400 and 500, two levels total 700, and the third would reach 1200, so the loop
			// stops after two.
			if(totalExp+needExp > General.Exp){
				break;
			}
			// Achievements are checked for every level passed, so a ×10 batch that crosses level
			// 30 still grants that milestone. The next cost is then recomputed from the base exp
			// and the new level.
			lvupCount++;
			totalExp+=needExp; //必ずレベルアップするので両方足す
			nowLv++;

			//実績
			this.GetAchievment(index, nowLv);

			//レベルアップしたときの倍率計算
			needExp = General.roop(baseExp, nowLv , 1.2f);

			//各能力値上昇
			//攻撃
			int n = Random.Range(0, 10); //乱抽出
			if (n <= HeroLevelUpScrollController.atkup[index]) {
				int plus = Random.Range(1,r + 1);//1からランク上限値
				lvup_a+=plus;
			}
			//防御
			n = Random.Range(0, 10); //乱抽出
			if (n <= HeroLevelUpScrollController.defup[index]) {
				int plus = Random.Range(1,r + 1);//1からランク上限値
				lvup_d+=plus;
			}
			//知略
			n = Random.Range(0, 10); //乱抽出
			if (n <= HeroLevelUpScrollController.schup[index]) {
				int plus = Random.Range(1,r + 1);//1からランク上限値
				lvup_s+=plus;
			}

		}

		// If no level was bought, nothing is written, charged, animated or saved.
		if(lvupCount > 0){
			//能力値反映
			HeroLevelUpScrollController.atk[index] += lvup_a;
			HeroLevelUpScrollController.def[index] += lvup_d;
			HeroLevelUpScrollController.sch[index] += lvup_s;
			HeroLevelUpScrollController.lv[index] = nowLv;

			// DBに格納
			SqliteDatabase data = new SqliteDatabase("GameMaster.db");
			// The Hero row is written once with the final totals. Until this point the database
			// still holds the old level, which is why the level-99 count in GetAchievment adds one
			// for this hero.
			string sql = "update Hero set Atk=" + HeroLevelUpScrollController.atk[index] + ",Def=" + HeroLevelUpScrollController.def[index] + ",";
			sql += "Sch=" + HeroLevelUpScrollController.sch[index] + ",Lv=" + HeroLevelUpScrollController.lv[index] + " where id=" + HeroLevelUpScrollController.id[index];
			data.ExecuteQuery(sql);

			//金減らす
			General.AddExp(-totalExp);

			// レベルアップしたときのキャラアニメーション
			gameObject.transform.parent.FindChild("Image").GetComponent<LvUpCharAnimation>().LvUp = 1;
			//LevelUPエフェクトを付ける 
			Effect();
			//情報を更新
			Refresh();
			//セーブ
			General.SavePrefs();
		}
	}
	

	// 実績を取得する
	void GetAchievment(int id, int lv) {
		//実績取得
		SqliteDatabase data = new SqliteDatabase("GameMaster.db");
		string sql;
		// Same milestone checks as up, but on the level passed in rather than the list entry,
		// because Lvup_New has not yet stored nowLv in the list.
		if(lv == 2){
			sql = "select get from achievement where id=37";
			DataTable dataTable = data.ExecuteQuery(sql);
			int get = 0;
			foreach (DataRow dataRow in dataTable.Rows) {
				get = (int)dataRow["get"];
				if(get == 0){
					General.achievement(37);
				}
			}
		}
		if(lv == 30){
			sql = "select get from achievement where id=38";
			DataTable dataTable = data.ExecuteQuery(sql);
			int get = 0;
			foreach (DataRow dataRow in dataTable.Rows) {
				get = (int)dataRow["get"];
				if(get == 0){
					General.achievement(38);
				}
			}
		}
		if(lv == 99){
			sql = "select get from achievement where id=39";
			DataTable dataTable = data.ExecuteQuery(sql);
			int get = 0;
			foreach (DataRow dataRow in dataTable.Rows) {
				get = (int)dataRow["get"];
				if(get == 0){
					General.achievement(39);
				}
			}
		}
		if(lv == 99){
			//このレベルはまだDBにないので、この勇者も数える
			sql = "SELECT Count(Hero.Lv) + 1 AS ct FROM Hero WHERE Hero.Lv=99";
			DataTable dataTable = data.ExecuteQuery(sql);
			int get = 0;
			int count = 0;
			foreach (DataRow dataRow in dataTable.Rows) {
				count = (int)dataRow["ct"];
				if(count == 10){
					sql = "select get from achievement where id=40";
					dataTable = data.ExecuteQuery(sql);
					foreach (DataRow dataRow2 in dataTable.Rows) {
						get = (int)dataRow2["get"];
						if(get == 0){
							General.achievement(40);
						}
					}
				}
				if(count == 30){
					sql = "select get from achievement where id=41";
					dataTable = data.ExecuteQuery(sql);
					foreach (DataRow dataRow2 in dataTable.Rows) {
						get = (int)dataRow2["get"];
						if(get == 0){
							General.achievement(41);
						}
					}
				}
				if(count == 63){
					sql = "select get from achievement where id=42";
					dataTable = data.ExecuteQuery(sql);
					foreach (DataRow dataRow2 in dataTable.Rows) {
						get = (int)dataRow2["get"];
						if(get == 0){
							General.achievement(42);
						}
					}
				}
			}
		}
	}

	
	// 選択した倍率分Lvを上げる
	public void LvUp10() {
		
		// Commits level by level. Each pass rereads the cost from the Exp text, applies up,
		// charges that cost and writes the next cost back into the same text, so later passes see
		// the new price.
		var group = GameObject.Find("Canvas/View/content/LvUpContents/Magni/magnification/Toggle1").GetComponent<ToggleGroup>();
		var text = group.ActiveToggles().First().GetComponentsInChildren<Text>().First(t => t.name == "Label").text;

		int max = 0;
		Debug.Log("selected "+text);
		switch (text) {
		case "×1": max = 1; break;
		case "×10": max = 10; break;
		case "×25": max = 25; break;
		// Unlike Lvup_New, MAX maps to 999, and an unmatched label leaves max at 0, so the loop
		// does not run.
		case "MAX": max = 999; break;
		}

		// 0-を品目番号に変換
		int select = int.Parse(gameObject.transform.parent.name);
		int index = 0;
		for(int i=0; i<HeroLevelUpScrollController.id.Count; i++){
			if(HeroLevelUpScrollController.id[i] == select){
				index = i;
			}
		}

		// LVアップさせたキャラクター情報（の一部）をとってくる
		GameObject obj = gameObject.transform.parent.gameObject;
		// レベルアップしたときのキャラアニメーション
		LvUpCharAnimation charAnim = obj.transform.FindChild("Image").GetComponent<LvUpCharAnimation>();

		// lvup records whether any pass succeeded, so the sound, database write, effect, save and
		// refresh happen once per press.
		bool lvup = false;
		for(int i = 0; i < max; i++){
			if(HeroLevelUpScrollController.lv[index] >= (99 + General.Dimengeion * 10)){
				break;
			}
			//必要経金
			var hexp = new BigInteger(gameObject.transform.parent.FindChild("Exp").GetComponent<Text>().text);
			// General.Exp already reflects deductions made earlier in this press, so each level is
			// compared with what is left. A failed check changes nothing, so every later pass
			// fails the same way.
			if(General.Exp >= hexp){
				up(index);
				//金減らす
				General.AddExp(-hexp);
				obj.transform.FindChild("Exp").GetComponent<Text>().text = "" + General.roop(HeroLevelUpScrollController.exp[index],HeroLevelUpScrollController.lv[index], 1.2f);
				lvup = true;	
			}
	
		}

		Debug.Log("Lvup:"+lvup);
		if (lvup) {
			//レベルアップしたときのキャラアニメーション
			charAnim.LvUp = 1;
			//SEは一度のみ
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_equip");

			// DBに格納
			SqliteDatabase data = new SqliteDatabase("GameMaster.db");
			string sql = "update Hero set Atk=" + HeroLevelUpScrollController.atk[index] + ",Def=" + HeroLevelUpScrollController.def[index] + ",";
			sql += "Sch=" + HeroLevelUpScrollController.sch[index] + ",Lv=" + HeroLevelUpScrollController.lv[index] + " where id=" + HeroLevelUpScrollController.id[index];
			data.ExecuteQuery(sql);
			//LevelUPエフェクトを付ける 
			Effect();
			//セーブ
			General.SavePrefs();
			// 情報を更新
			Refresh();
		}
	}
	// LVup エフェクト
	void Effect () {
		//レベルアップエフェクト（部位）
		GameObject obj = gameObject.transform.parent.gameObject;
		// The effect prefab is created at the origin and parented to the row's Image with
		// worldPositionStays false, so that position becomes local to the image and the effect
		// follows the row.
		Image img = obj.transform.FindChild("Image").GetComponent<Image>();
		Object prefab = Resources.Load("Prefab/effect_LvUP");
		GameObject effect = Instantiate( prefab, new Vector3( 0, 0), Quaternion.identity) as GameObject; 
		effect.transform.SetParent(img.transform,false);
	}

	//キャラクター情報を更新
	void Refresh() {
		// Rewrites the row's texts from the static lists after a level change: the level with its
		// cap, the formatted next cost in LExp, and the raw digits in Exp, which the next press
		// parses. It then calls HeroStatusClass.UpdateStatus with the hero id.
		GameObject obj = gameObject.transform.parent.gameObject;
		// 0-を品目番号に変換
		int a = int.Parse(obj.transform.name);
		// a is turned from the parsed id into a list index, which is read back as a - 1 below.
		for(int i=0; i<HeroLevelUpScrollController.id.Count; i++){
			if(HeroLevelUpScrollController.id[i] == a){
				a = i;
			}
		}
		a++;
		obj.transform.FindChild("Text").GetComponent<Text>().text = "Level:"+HeroLevelUpScrollController.lv[a-1] + " (Max:" + (99 + General.Dimengeion * 10) + ")";
		obj.transform.FindChild("LExp").GetComponent<Text>().text = "Exp:"+ General.StringFormat(General.roop(HeroLevelUpScrollController.exp[a-1],HeroLevelUpScrollController.lv[a-1], 1.2f));
		obj.transform.FindChild("Exp").GetComponent<Text>().text = "" + General.roop(HeroLevelUpScrollController.exp[a-1],HeroLevelUpScrollController.lv[a-1], 1.2f);
		// ステータス更新
		HeroStatusClass.UpdateStatus(HeroLevelUpScrollController.id[a - 1]);
	}
}
