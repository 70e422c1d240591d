/*
 * Fills each child page, named by its party number, with walking heroes taken from that party's
 * Party row. It also marks the page if that party is out on a quest. Each frame, it works out from
 * the scroll position which page is showing and stores it in the shared PageCnt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//パーティ画面の状態 (タップの画面ではパーティのページを並べた content に付く)
public class Party : MonoBehaviour
{
	//表示中のパーティ番号 (クエストに出発するパーティもこれ)
	public static int PageCnt = 0;
	//パーティの最大人数
	public static int PartyNumMax = 5;
	//クエスト確認画面から戻ったとき1
	public static int ReturnFlg = 0;
	//0のときヒーローをタップで出し入れできる
	public static int onCondition = 0;

	//各ページに保存したメンバーとクエストのメッセージを出す
	void Start()
	{
		SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
		foreach (Transform page in transform)
		{
			int num = int.Parse(page.name);
			foreach (DataRow dr in sqlDB.ExecuteQuery("select * from Party where id=" + num).Rows)
			{
				for (int i = 1; i <= PartyNumMax; i++)
				{
					// A slot holds a hero ID, and 0 or less means empty; the sprites come from
					// General.heros, so that hero's frames must already be loaded, or the clips
					// are null.
					int id = (int)dr["p" + i];
					if (id > 0)
					{
						//PartyHero.PartyIn と同じ歩く勇者
						GameObject hero = Instantiate(Resources.Load("Prefab/pAnimHero")) as GameObject;
						SpriteAnimation anim = hero.GetComponent<SpriteAnimation>();
						anim.clips = new List<Sprite>();
						// Frames 0, 1, 2, 1 in a loop make the walk swing back and forth.
						anim.clips.Add(General.heros[id - 1, 0]);
						anim.clips.Add(General.heros[id - 1, 1]);
						anim.clips.Add(General.heros[id - 1, 2]);
						anim.clips.Add(General.heros[id - 1, 1]);
						anim.isLoop = true;
						hero.transform.localScale = new Vector3(-103f, 103f);
						hero.name = "" + id;
						hero.transform.SetParent(page.FindChild("Heros"), false);
					}
				}
			}
			// Any quest with Go above 0 sent out by this party marks the page; a Korean system
			// language gets the Korean text, and every other language gets the Japanese one.
			if (sqlDB.ExecuteQuery("select id from Quest where Go>0 and GoParty=" + num).Rows.Count > 0)
			{
				if (Application.systemLanguage == SystemLanguage.Korean)
				{
					page.FindChild("MSG").GetComponent<Text>().text = "퀘스트진행중";
				}
				else
				{
					page.FindChild("MSG").GetComponent<Text>().text = "クエスト出発中";
				}
			}
		}
	}

	//見えているページ (長押しはページ p で x = 幅の差 × (p + 0.5) へ動かす)
	void Update()
	{
		// distance is the spacing between pages 0 and 1, so both of those children must exist.
		float distance = transform.FindChild("0").position.x - transform.FindChild("1").position.x;
		int page = (int)System.Math.Floor(transform.position.x / distance);
		// The page is clamped to 0..childCount - 1, e.g. a position 2.6 spacings along gives page
		// 2, and scrolling past either end keeps the first or last page.
		PageCnt = System.Math.Max(0, System.Math.Min(transform.childCount - 1, page));
	}
}
