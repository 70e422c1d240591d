/*
 * Loads the skill rows and builds one upgrade entry for each. The rows come in two groups:
 * hero_skill rows with hid 0, then the skills of heroes above level 0. Nine static lists are
 * filled in step, so index i in every list describes the same row, and each entry object is named
 * by that index. The lists are shared by all instances and are cleared first, so that building the
 * entries again does not duplicate the rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Numerics;

public class ScrollController : MonoBehaviour {
	
	/// <summary>
	/// コンテンツオブジェクト
	/// </summary>
	[SerializeField]
	private RectTransform prefab;

	public ScrollController () {
	}

	public static List <int> HeroIds = new List<int> ();
	public static List<int> SkillIds = new List<int> ();
	public static List<int> HeroSkillIds = new List<int> ();
	public static List<BigInteger> prise = new List <BigInteger> ();
	public static List<string> SkillName = new List<string> ();
	public static List<int> SkillLv = new List<int> ();
	public static List <string> SkillDesc = new List<string> ();
	public static List <int> SkillMax = new List<int> ();
	public static List<BigInteger> skillGold = new List<BigInteger> ();
	/// <summary>
	/// The lists are filled and the entries built in Awake, so they exist before any Start method
	/// that reads the static lists.
	/// </summary>
	void Awake () {
		SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
		
		HeroIds.Clear ();
		SkillIds.Clear ();
		HeroSkillIds.Clear ();
		prise.Clear ();
		SkillName.Clear ();
		SkillLv.Clear ();
		SkillDesc.Clear ();
		SkillMax.Clear ();
		skillGold.Clear ();
		string sqlQuery = "SELECT skill.name, hero_skill.lv, skill.num, desc, hero_skill.id as hsid, hero_skill.sid, hero_skill.hid,skill.prise,skill.max " +
			" FROM hero_skill INNER JOIN skill ON hero_skill.sid = skill.id WHERE (((hero_skill.hid)=0)) ORDER BY hero_skill.id";
		
		DataTable ds = sqlDB.ExecuteQuery (sqlQuery);
		foreach (DataRow dr in ds.Rows) {
			HeroIds.Add ((int)dr ["hid"]);
			SkillIds.Add ((int)dr ["sid"]);
			HeroSkillIds.Add ((int)dr ["hsid"]);
			SkillName.Add ((string)dr ["name"]);
			SkillLv.Add ((int)dr ["lv"]);
			// For sid 52 the price grows with Dimengeion instead of level. For example, prise 50
			// with Dimengeion 0 gives lvup 80 and 50 * 80 / 10 = 400, and that value is stored as
			// both skillGold and prise.
			if ((int)dr ["sid"] == 52) {
				int lvup = ((General.Dimengeion + 1) * 80);
				BigInteger bai = (int)dr ["prise"];
				bai = (bai * lvup) / 10;
				skillGold.Add (bai);
				prise.Add (bai);
			} else {
				skillGold.Add (General.roop (new BigInteger(string.Empty + (int)dr ["prise"]), (int)dr ["lv"], 1.2f));
				prise.Add ((int)dr ["prise"]);
			}
			
			SkillDesc.Add ((string)dr ["desc"]);
			int mx = (int)dr ["max"];
			// A hid 0 skill whose max is 1 keeps that cap. Any other max is raised by 10 per
			// Dimengeion. For example, max 20 at Dimengeion 2 becomes 40.
			if (mx == 1) {
				
			} else {
				mx = mx + General.Dimengeion * 10;
			}
			SkillMax.Add (mx);
		}
		sqlQuery = "SELECT Hero.id, skill.name, hero_skill.lv, desc,hero_skill.id as hsid,sid,prise,max FROM (Hero INNER JOIN hero_skill ON Hero.id = hero_skill.hid) INNER JOIN skill ON hero_skill.sid = skill.id WHERE (((hero_skill.sid)>0) AND Hero.lv>0) ORDER BY Hero.id, hero_skill.id";
		ds = sqlDB.ExecuteQuery (sqlQuery);
		foreach (DataRow dr in ds.Rows) {
			HeroIds.Add ((int)dr ["id"]);
			SkillIds.Add ((int)dr ["sid"]);
			HeroSkillIds.Add ((int)dr ["hsid"]);
			prise.Add ((int)dr ["prise"]);
			SkillName.Add ((string)dr ["name"]);
			SkillLv.Add ((int)dr ["lv"]);
			SkillDesc.Add ((string)dr ["desc"]);
			// Hero skills always get the Dimengeion raise, with no exception for a max of 1.
			int mx = (int)dr ["max"] + General.Dimengeion * 10;
			SkillMax.Add (mx);
			skillGold.Add (General.roop (new BigInteger(string.Empty + (int)dr ["prise"]), (int)dr ["lv"], 1.2f));
		}
		
		// 表示要素数の作成
		for (int i = 0; i < HeroIds.Count; i++) {
			// オブジェクトの生成
			RectTransform item = GameObject.Instantiate (prefab);
			
			// 親
			item.SetParent (transform, false);
			item.gameObject.SetActive (true);
			/*名前*/
			item.name = string.Empty + i;
			item.FindChild ("TextName").GetComponent<Text> ().text = SkillName [i] + " Lv:" + SkillLv [i];
			if (Application.systemLanguage == SystemLanguage.Korean) {
				item.FindChild ("TextDesc").GetComponent<Text> ().text = SkillDesc [i] + "(최대:" + SkillMax [i] + ")";
			} else {
				item.FindChild ("TextDesc").GetComponent<Text> ().text = SkillDesc [i] + "(最大:" + SkillMax [i] + ")";
			}
			item.FindChild ("LvlGold").GetComponent<Text> ().text = "Gold:" + General.StringFormat (skillGold [i]);
			// A skill at or above its cap loses both level-up buttons. A cap of 1 also hides the
			// ten-level button.
			if (SkillLv [i] >= SkillMax [i]) {
				item.FindChild ("btnLvUP").gameObject.SetActive (false);
				item.FindChild ("btnLvUP10").gameObject.SetActive (false);
			}

			if (SkillMax [i] == 1) {
				item.FindChild ("btnLvUP10").gameObject.SetActive (false);
			}
		}
	}
	void Update () {
		
	}
}
