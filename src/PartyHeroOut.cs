/*
 * Removes heroes from the party shown on page Party.PageCnt and keeps each hero sprite's idle
 * animation looping. A click on any 2D collider removes the hero named by that collider, unless
 * the page's MSG text shows a quest in progress. PartyOut deletes the slot object, compacts the
 * party row in GameMaster.db and redraws the guild boost effects for the leaving hero's guild.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PartyHeroOut : MonoBehaviour {
	/// <summary>
	/// Prefab for the guild boost effect placed on slot objects.
	/// </summary>
	public RectTransform	Pup;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			var coll = Physics2D.OverlapPoint(pos);
			if (coll != null) {
				Text msg = GameObject.Find ("Canvas/ScrollView/content/" + Party.PageCnt + "/MSG").GetComponent<Text> ();
				Debug.Log ("" + msg.text);
				// Both the Japanese and the Korean in-progress texts block removal.
				if (msg.text != "クエスト出発中" && msg.text != "퀘스트진행중") {
					PartyOut (int.Parse (coll.gameObject.name));
				}
			} 
		}
		HeroAnimationChange ();
	}

	/// <summary>
	/// ヒーローアニメーションの変更
	/// </summary>
	void HeroAnimationChange() {
		// Looks up this object's name under the current page's Heros; the name must be a hero id.
		GameObject obj = GameObject.Find ("Canvas/ScrollView/content/" + Party.PageCnt + "/Heros/"+name);
		if (obj != null) {
			int num = int.Parse (name);
			if (General.heros [num - 1, 0] == null) {
				General.HeroLoad (num - 1);
			}
			var anim = obj.GetComponent<SpriteAnimation> ();
			// When a one-shot animation ends, it is replaced with a looping sequence of frames 0,
			// 1, 2, 1.
			if (anim.isFinish == true && anim.isLoop == false) {
				anim.clips = new List<Sprite> ();
				anim.clips.Add (General.heros [num - 1, 0]);
				anim.clips.Add (General.heros [num - 1, 1]);
				anim.clips.Add (General.heros [num - 1, 2]);
				anim.clips.Add (General.heros [num - 1, 1]);
				anim.isLoop = true;
				anim.isFinish = false;
			}
		}
	}

	public void PartyOut(int num) {
		GameObject obj = GameObject.Find ("Canvas/ScrollView/content/" + Party.PageCnt + "/Heros/" + num);
		Destroy (obj);

		string sql = "select * from Party where id=" + Party.PageCnt;
		SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
		DataTable dataTable = sqlDB.ExecuteQuery (sql);
		List<int> list = new List<int> ();
		foreach (DataRow dr in dataTable.Rows) {
			list.Add ((int)dr ["p1"]);
			list.Add ((int)dr ["p2"]);
			list.Add ((int)dr ["p3"]);
			list.Add ((int)dr ["p4"]);
			list.Add ((int)dr ["p5"]);
		}
		//効果音の再生
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("poyo");
		// Removes only the first slot that holds num; if num is absent, the row is written back
		// unchanged.
		foreach (int id in list) {
			if (id == num) {
				list.Remove (id);
				break;
			}
		}

		//お宝ポイントを空に戻す
		Text treasure = GameObject.Find ("Canvas 1/ScrollView/Content/" + num + "/Pt").GetComponent <Text> ();
		treasure.text = string.Empty;

		string w = string.Empty;
		// Pads with zeros so later members shift forward: 3,7,9,0,0 without 7 gives 3,9,0,0, then
		// 3,9,0,0,0.
		for (int i = list.Count; i < Party.PartyNumMax; i++) {
			list.Add (0);
		}
		w = "p1=" + list [0] + ",p2=" + list [1] + ",p3=" + list [2] + ",p4=" + list [3] + ",p5=" + list [4];
		w = "update Party set " + w + " where id=" + Party.PageCnt;
		sqlDB.ExecuteQuery (w);

		string sql_party_in = string.Empty;
		for (int i = 0; i < list.Count; i++) {
			if (i != (list.Count - 1)) {
				sql_party_in += "guild_hero_master.id=" + list [i] + " Or ";
			} else {
				sql_party_in += "guild_hero_master.id=" + list [i];
			}
		} 
		// 離隊するヒーローの所属ギルド
		sql = "select * from guild_hero_master where id="+ num;
		dataTable = sqlDB.ExecuteQuery (sql);
		int guild_no = 0;
		foreach (DataRow dr in dataTable.Rows) {
			guild_no = (int)dr ["guildid"];
		}
		// 離隊するヒーローと所属ギルドが一致するヒーローのＩＤ
		sql = "select * from guild_hero_master where guildid=" + guild_no;
		dataTable = sqlDB.ExecuteQuery (sql);
		list.Clear ();
		foreach (DataRow dr in dataTable.Rows) {
			list.Add ((int)dr ["id"]);
		}
		// Counts the remaining members in the leaving hero's guild; the zeros in the filter match
		// no hero, and cnt stays 0 when no rows return.
		sql = "select count(id) as ct , guildid from guild_hero_master where " + sql_party_in + " group by guildid HAVING (((guild_hero_master.guildid)="+guild_no+"))";
		dataTable = sqlDB.ExecuteQuery (sql);
		int cnt = 0;
		foreach (DataRow dr in dataTable.Rows) {
			cnt = (int)dr ["ct"];
		}

		for(int i=0;i <list.Count;i++){
			GameObject hero = GameObject.Find ("Canvas/ScrollView/content/" + Party.PageCnt + "/Heros/" + list [i]);
			if (hero != null) {
				Transform effect_up = hero.transform.FindChild ("effect_up");
				//前回表示したエフェクトをすべて削除する
				if (effect_up != null) {
					Destroy (effect_up.gameObject);
				}
				// The effect comes back only while at least two members of that guild remain.
				if (hero != null && cnt > 1) {
					var pos = new Vector3 (-0.05f, -0.08f);
					RectTransform effect_up2 = Instantiate (Pup, pos, Quaternion.identity);
					effect_up2.name = "effect_up";
					effect_up2.SetParent (hero.transform, false);
				}
			}
		}

	}

}
