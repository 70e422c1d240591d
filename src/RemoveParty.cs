/*
 * Takes a hero out of a party when its slot is used. It clears the slot in the party table, moves
 * the remaining members to the front, and then refreshes everything that depends on the party.
 * That includes the frame's member view, the static list of heroes already in any party, the
 * summed stats with the guild bonus, and the quest start button. GuildCheck runs last and redraws
 * the guild effect markers from the party row as saved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;
using System.Linq;
using BigInteger = System.Numerics.BigInteger;

public class RemoveParty : MonoBehaviour {

	void Start () {
	}

	/// <summary>
	/// The hero id comes from the text of the slot's "id" child.
	/// </summary>
	public void Remove_Hero () {
		int hid = int.Parse (this.gameObject.transform.FindChild ("id").GetComponent<Text> ().text);

		// A slot with no sprite has no hero in it, so nothing happens.
		if (this.gameObject.GetComponent<Image> ().sprite != null) {
			try {
				// P is the party frame, three levels up from the slot. Its name is the party id,
				// and its MSG child shows whether the party is out on a quest.
				GameObject P = this.gameObject.transform.parent.parent.parent.gameObject;
				int kyoka = 0;
				if (Application.systemLanguage == SystemLanguage.Korean) {
					// Removal is allowed only when MSG differs from the in-quest label for the
					// current language.
					if (P.transform.FindChild ("MSG").GetComponent<Text> ().text != "퀘스트진행중") {
						kyoka = 1;
					}
				} else {

					if (P.transform.FindChild ("MSG").GetComponent<Text> ().text != "クエスト出発中") {
						kyoka = 1;
					}
				}
				if (kyoka == 1) {
					int pid = int.Parse (P.name);
					int hpid = int.Parse (this.gameObject.transform.FindChild ("id").GetComponent<Text> ().text);
					
					if (hid == hpid) {
						AudioManager.Instance.PlaySE ("poyo");
						
						/*パーティ情報取得*/
						string sqlQuery = "select * from party where id=" + pid;
						
						SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
						
						DataTable ds = sqlDB.ExecuteQuery (sqlQuery);
						int ct = 0;
						foreach (DataRow dr in ds.Rows) {
							for (int i = 1; i <= Party.PartyNumMax; i++) {
								// Scans p1 to pPartyNumMax in order and records the first slot
								// that holds this hero. ct stays 0 when no slot matches, and then
								// nothing is changed.
								if ((int)dr ["p" + i] == hid) {
									ct = i;
									break;
								}
							}
						}
						if (ct > 0) {
							sqlQuery = "update party set p" + ct + "=0 where id=" + pid;
							sqlDB.ExecuteQuery (sqlQuery);
							sqlQuery = "select * from party where id=" + pid;
							ds = sqlDB.ExecuteQuery (sqlQuery);
							// After the slot is zeroed, the nonzero members are packed to the
							// front and the list is padded with zeros. For example, slots
							// [3,7,0,9,0] with 7 removed become [3,0,0,9,0], then pt = [3,9], then
							// [3,9,0,0,0].
							List<int> pt = new List<int> ();
							foreach (DataRow dr in ds.Rows) {
								
								
								for (int i = 1; i <= Party.PartyNumMax; i++) {
									if ((int)dr ["p" + i] > 0) {
										pt.Add ((int)dr ["p" + i]);
									}
								}
							}
							for (int i = pt.Count + 1; i <= Party.PartyNumMax; i++) {
								pt.Add (0);
							}
							// The update writes exactly five slots from pt[0] to pt[4]. The
							// padding loop makes pt long enough for this only when PartyNumMax is
							// at least 5.
							sqlQuery = "update party set p1=" + pt [0] + ",p2=" + pt [1] + ",p3=" + pt [2] + ",p4=" + pt [3] + ",p5=" + pt [4] + " where id=" + pid;
							sqlDB.ExecuteQuery (sqlQuery);
							
							this.gameObject.GetComponent<Image> ().enabled = false;
							this.gameObject.transform.FindChild ("id").GetComponent<Text> ().text = "0";
							
							PartyFrameContent frameContent = GameObject.Find("PartyCanvas/Scroll/content/" + pid).GetComponent<PartyFrameContent> ();
							frameContent.PartyMemberLoad ();
							sqlQuery = "select * from party";
							// PartyInHeros is rebuilt from scratch out of every party row, so it
							// lists every hero placed in any party after this removal.
							PartyListCreate.PartyInHeros.Clear ();
							ds = sqlDB.ExecuteQuery (sqlQuery);
							foreach (DataRow dr in ds.Rows) {
								for (int i = 1; i <= Party.PartyNumMax; i++) {
									int tmp = (int)dr ["p" + i];
									if (tmp > 0) {
										PartyListCreate.PartyInHeros.Add (tmp);
									}
								}
							}

							
							BigInteger Atk = 0; //攻撃
							BigInteger Def = 0; //防御
							BigInteger Sch = 0; //捜索
							 
							for (int i = 0; i < pt.Count; i++) {
								
								// GetStatus fills the static General.atk, def and sch for one
								// hero, and these are added up here. The loop also walks the
								// padding zeros in pt.
								General.GetStatus (pt [i]);
								Atk = Atk + General.atk;
								Def = Def + General.def;
								Sch = Sch + General.sch;
							}
							int bonus = General.GuildBonus (pid);//落とした時と同じくギルドボーナス込み
							// Multiplying before dividing keeps the bonus as an integer
							// percentage. For example, Atk 250 with bonus 120 gives 30000 / 100 =
							// 300.
							Atk = Atk * bonus / 100;
							Def = Def * bonus / 100;
							Sch = Sch * bonus / 100;
						
							
							if (Application.systemLanguage == SystemLanguage.Korean) {
								GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/StatusInfo/Atk").GetComponent<Text> ().text = "공:" + Atk;
								GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/StatusInfo/def").GetComponent<Text> ().text = "방:" + Def;
								GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/StatusInfo/sch").GetComponent<Text> ().text = "탐:" + Sch;
								
							
							} else {
								GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/StatusInfo/Atk").GetComponent<Text> ().text = "攻:" + Atk;
								GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/StatusInfo/def").GetComponent<Text> ().text = "防:" + Def;
								GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/StatusInfo/sch").GetComponent<Text> ().text = "探:" + Sch;
								
							
							}
							
							GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/BG/Frame").GetComponent<Image> ().color = new Color (255, 255, 255);
							// After packing, a zero in the first slot means the party is empty. In
							// that case the quest button is made interactable, but only when the
							// screen was reached from a quest.
							if (PartyListCreate.FromQuest && pt [0] == 0) {//詰めた後の先頭が0なら誰もいない
								if (GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/QuestGoButton") != null) {
									GameObject.Find ("PartyCanvas/Scroll/content/" + pid + "/QuestGoButton").GetComponent<Button> ().interactable = true;
								}
							}

							GameObject partyFrame = GameObject.Find ("PartyCanvas/Scroll/content/" + pid);
							GuildCheck (pid, partyFrame);
						}
					}
				}
				
			
			} catch (NullReferenceException) {
				
			}
			
		}
		
		

	}

	/// <summary>
	/// Clears the guild effect markers on every hero slot of frame P. It then marks each displayed
	/// hero that belongs to a guild with at least two members in party Frameid.
	/// </summary>
	void GuildCheck (int Frameid, GameObject P) {

		for (int i = 1; i <= Party.PartyNumMax; i++) {
			GameObject heroframe = P.transform.FindChild ("Heros/" + i + "/Image/effects").gameObject;
			foreach (Transform eff in heroframe.transform) {
				// Destroy waits until the end of the frame, so removing children while iterating
				// the transform does not break the loop.
				Destroy (eff.gameObject);
			}
		}
		string sqlQuery = "select * from Party where id=" + Frameid;
		SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
		DataTable ds = sqlDB.ExecuteQuery (sqlQuery);
		List<int> heroids = new List<int> ();
		foreach (DataRow dr in ds.Rows) {
			if ((int)dr ["p1"] != 0 && dr ["p1"] != null) {
				heroids.Add ((int)dr ["p1"]);
			}
			
			if ((int)dr ["p2"] != 0 && dr ["p2"] != null) {
				heroids.Add ((int)dr ["p2"]);
			}
			
			if ((int)dr ["p3"] != 0 && dr ["p3"] != null) {
				heroids.Add ((int)dr ["p3"]);
			}
			
			if ((int)dr ["p4"] != 0 && dr ["p4"] != null) {
				heroids.Add ((int)dr ["p4"]);
			}
			
			if ((int)dr ["p5"] != 0 && dr ["p5"] != null) {
				heroids.Add ((int)dr ["p5"]);
			}
		}
		
		// An empty party returns here with its markers already cleared. This also avoids building
		// a query with an empty WHERE clause.
		if (heroids.Count == 0) {
			return;
		}
		
		string str = string.Empty;
		// Joins the ids with " Or ". For example, heroes 4 and 8 give "guild_hero_master.id=4 Or
		// guild_hero_master.id=8".
		for (int i = 0; i < heroids.Count; i++) {
			if (i != heroids.Count - 1) {
				str += "guild_hero_master.id=" + heroids [i] + " Or ";
			} else {
				str += "guild_hero_master.id=" + heroids [i];
			}
		}
		// The HAVING clause keeps only guilds matched by more than one of this party's heroes, so
		// a lone guild member earns no marker.
		sqlQuery = "SELECT guild_Name_master.name, guild_hero_master.guildid, Count(guild_Name_master.name) AS cnt " +
			"FROM guild_Name_master INNER JOIN guild_hero_master ON guild_Name_master.id = guild_hero_master.guildid " +
			"WHERE " + str + " " +
			"GROUP BY guild_Name_master.name, guild_hero_master.guildid HAVING (((Count(guild_Name_master.name))>1))";
		
		ds = General.sqlDB.ExecuteQuery (sqlQuery);
		List<int> guildids = new List<int> ();
		foreach (DataRow dr in ds.Rows) {
			guildids.Add ((int)dr ["guildid"]);
		}
		
		// Collects every member of the qualifying guilds, including heroes who are not in this
		// party. The slot lookup below skips those heroes.
		List<int> GuildInHeros = new List<int> ();
		for (int i = 0; i < guildids.Count; i++) {
			sqlQuery = "select * from guild_hero_master where guildid=" + guildids [i];
			ds = General.sqlDB.ExecuteQuery (sqlQuery);
			foreach (DataRow dr in ds.Rows) {
				GuildInHeros.Add ((int)dr ["id"]);
			}
		}
		
		Vector3 t = new Vector3 (-0.05f, -0.08f);
		for (int i = 0; i < GuildInHeros.Count; i++) {
			GameObject opCanvas = null;
			for (int j = 1; j <= Party.PartyNumMax; j++) {
				// Each slot's shown hero id is read back from its "id" text. The first slot that
				// matches receives the marker.
				int tmp = int.Parse (P.transform.FindChild ("Heros/" + j + "/Image/id").GetComponent<Text> ().text);
				Debug.Log ("id:" + tmp + " <-> GuildInHero:" + GuildInHeros [i]);
				if (tmp == GuildInHeros [i]) {
					
					opCanvas = P.transform.FindChild ("Heros/" + j + "/Image/effects").gameObject;
					
					break;
				}
			}
			
			if (opCanvas != null) {
				RectTransform res = Resources.Load<RectTransform> ("Prefab/effect_up");
				var item = GameObject.Instantiate (res, t, Quaternion.identity);
				item.SetParent (opCanvas.transform, false);
				item.localScale = new Vector3 (60, 60);
				item.localPosition = new Vector3 (-9, -9);
				item.name = "effect_up";
			}
		}
	}
}
