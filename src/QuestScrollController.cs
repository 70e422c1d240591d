/*
 * Builds one quest entry for each quest when the scene starts, reading the quest's title, times,
 * rank and status from the parallel static arrays in QuestMenuBase at index i - 1. When a quest's
 * go value is positive, its party is loaded from the party table and a hero icon is spawned into
 * the entry for each filled slot. The go value also picks between showing a return time or a
 * required time, and sets the status label. HeroSet does the icon spawning for the Start loop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Linq;
using BigInteger = System.Numerics.BigInteger;

public class QuestScrollController : MonoBehaviour {

	/// <summary>
	/// コンテンツオブジェクト
	/// </summary>
	[SerializeField]
	private RectTransform prefab;

	void Start () {
		// The counter runs from 1 to QuestNum inclusive, so array reads use i - 1 while the entry
		// name and the "Quest:" label use i itself. For example, i = 3 reads element 2 and names
		// the entry "3".
		for (int i = 1; i <= QuestMenuBase.QuestNum; i++) {
			// オブジェクトの生成
			RectTransform item = GameObject.Instantiate (prefab);			
			// 親
			item.SetParent (transform, false);
			
			/*名前*/
			item.name = string.Empty + i;
			Text txt = item.FindChild ("QuestNum").GetComponent<Text> ();
			txt.text = "Quest:" + i.ToString ();
			txt = item.FindChild ("QuestTitle").GetComponent<Text> ();
			txt.text = QuestMenuBase.nm [i - 1];
			
			txt = item.FindChild ("QuestTime").GetComponent<Text> ();
			// A go value of 1 or more is an active or finished quest, and it shows the rt value as
			// a return time. Any smaller value shows the t value as the time the quest takes.
			if (QuestMenuBase.go [i - 1] >= 1) {

				if (Application.systemLanguage == SystemLanguage.Korean) {
					txt.text = "귀환 시간:" + QuestMenuBase.rt [i - 1];
				} else {
					txt.text = "帰還時刻:" + QuestMenuBase.rt [i - 1];
				}
				// RetuenDate is filled only in this branch. Entries for quests with go below 1
				// keep whatever text the prefab holds.
				Text rt = item.FindChild ("RetuenDate").GetComponent<Text> ();
				rt.text = QuestMenuBase.rt [i - 1];
			} else {
				if (Application.systemLanguage == SystemLanguage.Korean) {
					txt.text = "소요 시간:" + QuestMenuBase.t [i - 1];
				} else {
					txt.text = "所要時間:" + QuestMenuBase.t [i - 1];
				}
				
			}
			
			txt = item.FindChild ("QuestRANK").GetComponent<Text> ();
			txt.text = "QUEST RANK ☆" + QuestMenuBase.rank [i - 1];
			
			/*参加パーティ*/
			if (QuestMenuBase.go [i - 1] > 0) {
				SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
				// goparty[i - 1] is the id of the party row sent on this quest.
				string sqlQuery = "select * from party where id=" + QuestMenuBase.goparty [i - 1];

				DataTable ds = sqlDB.ExecuteQuery (sqlQuery);
				foreach (DataRow dr in ds.Rows) {

					
					
					int p1 = 0, p2 = 0, p3 = 0, p4 = 0, p5 = 0;
					if (dr ["p1"] != null) {
						p1 = (int)dr ["p1"];
					}
					if (dr ["p2"] != null) {
						p2 = (int)dr ["p2"];
					}
					if (dr ["p3"] != null) {
						p3 = (int)dr ["p3"];
					}
					if (dr ["p4"] != null) {
						p4 = (int)dr ["p4"];
					}
					if (dr ["p5"] != null) {
						p5 = (int)dr ["p5"];
					}

					// Slot p1 goes to HeroSet even when it reads 0. Slots p2 to p5 are skipped
					// when they are 0.
					HeroSet (p1, 1, item);
					if (p2 != 0) {
						HeroSet (p2, 2, item);
					}
					if (p3 != 0) {
						HeroSet (p3, 3, item);
					}
					if (p4 != 0) {
						HeroSet (p4, 4, item);
					}
					if (p5 != 0) {
						HeroSet (p5, 5, item);
					}
					
				}
			}

			// go == 1 and go == 2 each have their own status text in Korean or Japanese. Any other
			// value clears the label, so a stale prefab text is not shown.
			if (Application.systemLanguage == SystemLanguage.Korean) {
				if (QuestMenuBase.go [i - 1] == 1) {
					Text s = item.FindChild ("QuestAction").GetComponent<Text> ();
					s.text = "퀘스트 실행중";
				} else if (QuestMenuBase.go [i - 1] == 2) {
					Text s = item.FindChild ("QuestAction").GetComponent<Text> ();
					s.text = "퀘스트 완료！";
				} else {
					Text s = item.FindChild ("QuestAction").GetComponent<Text> ();
					s.text = string.Empty;
				}
			} else {
				if (QuestMenuBase.go [i - 1] == 1) {
					Text s = item.FindChild ("QuestAction").GetComponent<Text> ();
					s.text = "クエスト実行中";
				} else if (QuestMenuBase.go [i - 1] == 2) {
					Text s = item.FindChild ("QuestAction").GetComponent<Text> ();
					s.text = "クエスト完了！";
				} else {
					Text s = item.FindChild ("QuestAction").GetComponent<Text> ();
					s.text = string.Empty;
				}
			}

		}
	}
	
	/// <summary>
	/// Loads the QuestMoveHero prefab and puts one copy under the entry's HeroArray child. The ct
	/// argument is not read here.
	/// </summary>
	private void HeroSet (int id, int ct, RectTransform item) {
		
		GameObject res = (GameObject)Resources.Load("Prefab/QuestMoveHero");
		Vector3 pos = new Vector3(0,0);
		
		GameObject hero = Instantiate (res, pos, Quaternion.identity);
		// The negative x scale mirrors the hero horizontally at 1.2 times its size.
		hero.transform.localScale = new Vector3(-1.2f, 1.2f);
		// The object name is id - 1. For example, hero id 5 gives the name "4".
		hero.name = string.Empty + (id - 1);
		Transform parentTransform = item.FindChild ("HeroArray");
		// Passing false keeps the local position and scale that were just set, rather than the
		// world ones.
		hero.transform.SetParent (parentTransform, false);
	}

	void Update () {
	}

}
