/*
 * Settles a finished quest when the result scene wakes. The quest row is reset, the departed
 * party's heroes are summed for attack, defense and search, and a random roll against the quest
 * rank decides success. Gold and experience come from a per-quest base plus those totals, are cut
 * to a third on failure, and are shown and added through General. A drop tier is rolled into num,
 * and each hero gets a success or failure animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using BigInteger = System.Numerics.BigInteger;

public class QuestComplete : MonoBehaviour
{
	public RectTransform compText;
	string[] s;
	string st = "Quest Success!";

	/// <summary>
	/// Item drop tier chosen in Awake: 1 to 5 on success, 0 on failure. Being static, it keeps its
	/// value after this object is gone.
	/// </summary>
	public static int num = 0;

    void Awake()
    {
        int quest = QuestMenuBase.Quest;
        string sql = string.Empty;

        //クエストしているパーティID取得
        SqliteDatabase handle = new SqliteDatabase("GameMaster.db");

        //今回終わるクエストについて出発していないことに
        sql = "update Quest set go=0,goparty=0,return='' where id=" + quest;
        handle.ExecuteQuery(sql);

        // The party id comes from QuestMenuBase's in-memory array, so clearing goparty in the
        // database just above does not affect it.
        int partyId = QuestMenuBase.goparty[quest - 1];

        //クエスト開始したパーティIDによるヒーローID取得
        General.TotalAtk = 0;
        General.TotalDef = 0;
        General.TotalSch = 0;

        List<int> QuestActiveHeros = new List<int>();

        sql = "select * from party where id=" + partyId;

        var dt = handle.ExecuteQuery(sql);

        foreach (DataRow r in dt.Rows)
        {
            // Each slot from p1 to p5 that is non-null and nonzero adds its hero id, in slot
            // order.
            if (r["p1"] != null && (int)r["p1"] != 0)
            {
                QuestActiveHeros.Add((int)r["p1"]);
            }
            if (r["p2"] != null && (int)r["p2"] != 0)
            {
                QuestActiveHeros.Add((int)r["p2"]);
            }
            if (r["p3"] != null && (int)r["p3"] != 0)
            {
                QuestActiveHeros.Add((int)r["p3"]);
            }
            if (r["p4"] != null && (int)r["p4"] != 0)
            {
                QuestActiveHeros.Add((int)r["p4"]);
            }
            if (r["p5"] != null && (int)r["p5"] != 0)
            {
                QuestActiveHeros.Add((int)r["p5"]);
            }
        }

        //0持っているヒーローは飛ばす
        for (int i = 0; i < QuestActiveHeros.Count; i++)
        {
            if (QuestActiveHeros[i] == 0)
            {
                QuestActiveHeros.RemoveAt(i);
            }
        }

        //ヒーローステータスの合計……
        for (int i = 0; i < QuestActiveHeros.Count; i++)
        {
            // GetStatus fills General.atk, def and sch for one hero, so they must be read before
            // the next call overwrites them.
            General.GetStatus(QuestActiveHeros[i]);
            General.TotalAtk += General.atk;
            General.TotalDef += General.def;
            General.TotalSch += General.sch;
        }

        //クエスト成功率判定
        int questRank = QuestMenuBase.rank[quest - 1];

        int[] per = new int[]
        {
            95,
            90,
            84,
            80,
            73,
            67,
            62,
            55,
            50,
            45,
            40,
            30,
            20,
            10,
            5,
        };

        // Success chance in percent: per[rank]*100 plus TotalSch/100, then divided by 100. Rank 0
        // with TotalSch 10000 gives 9500+100=9600, so H=96, and rolls 0 to 96 succeed, which is 97
        // of the 100 outcomes.
        BigInteger H = new BigInteger((per[questRank] * 100));
        H += General.TotalSch / 100;
        H = H / 100;

        int Judgment = Random.Range(0, 100);
        int success = 0;
        if (H >= Judgment)
        {
            success = 1;

            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_quest_comp");
        }
        else
        {
            success = 0;

            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_quest_faild");
        }

        // Base reward indexed by quest id minus 1, covering quest ids 1 to 15. The same base is
        // used for experience.
        BigInteger[] gold =
        {
            100,
            300,
            800,
            3200,
            5000,
            7200,
            12800,
            16200,
            20100,
            24600,
            35400,
            42200,
            59700,
            86700,
            106700,
	    };

        //Exp増減
        BigInteger ExpUpDn = new BigInteger(Random.Range(80, 120));
        // The multiplier is 80 to 119 percent, since Random.Range excludes the top. For example,
        // quest 1 with TotalAtk 200 and a roll of 100 gives 300 gold, or 100 on failure.
        BigInteger getGold = gold[quest - 1] + General.TotalAtk;
        getGold = (getGold * ExpUpDn) / 100;

        ExpUpDn = new BigInteger(Random.Range(80, 120));
        // Experience gets its own roll and adds TotalDef instead of TotalAtk.
        BigInteger getExp = gold[quest - 1] + General.TotalDef;
        getExp = getExp * ExpUpDn / 100;

        if (success == 1)
        {
            GameObject.Find("Canvas/Image/Gold").GetComponent<Text>().text = General.StringFormat(getGold) + " Gold";
            GameObject.Find("Canvas/Image/Exp").GetComponent<Text>().text = General.StringFormat(getExp) + " Exp";

        }
        else
        {//クエスト失敗の場合はもらえるものが少ない
            getGold = getGold / 3;
            getExp = getExp / 3;

            GameObject.Find("Canvas/Image/Gold").GetComponent<Text>().text = General.StringFormat(getGold) + " Gold";
            GameObject.Find("Canvas/Image/Exp").GetComponent<Text>().text = General.StringFormat(getExp) + " Exp";
        }

        General.AddMoney(getGold);

        General.AddExp(getExp);

        //アイテム入手判定
        int dropRandom = UnityEngine.Random.Range(0, 100);
        // dropRandom is 0 to 99 and the bounds are inclusive. For quests 1 to 5, 0 to 30 gives
        // tier 1 (31%), 31 to 75 gives tier 2 (45%) and 76 to 99 gives tier 3. Quests 6 to 9 add
        // tier 4, and later quests add tier 5.
        if (quest <= 5)
        {
            if (dropRandom <= 30)
            {
                num = 1;
            }
            else if (dropRandom > 30 && dropRandom <= 75)
            {
                num = 2;
            }
            else
            {
                num = 3;
            }
        }
        else if (quest > 5 && quest <= 9)
        {
            if (dropRandom <= 25)
            {
                num = 1;
            }
            else if (dropRandom > 25 && dropRandom <= 60)
            {
                num = 2;
            }
            else if (dropRandom > 60 && dropRandom <= 85)
            {
                num = 3;
            }
            else
            {
                num = 4;
            }

        }
        else
        {
            if (dropRandom <= 15)
            {
                num = 1;
            }
            else if (dropRandom > 15 && dropRandom <= 40)
            {
                num = 2;
            }
            else if (dropRandom > 40 && dropRandom <= 75)
            {
                num = 3;
            }
            else if (dropRandom > 75 && dropRandom <= 90)
            {
                num = 4;
            }
            else
            {
                num = 5;
            }
        }

        // On failure the success message is hidden and the drop is cancelled. On success the
        // failure object is hidden and the banner is typed out.
        if (success == 0)
        {//失敗の場合
            GameObject.Find("Canvas/QuestMes").SetActive(false);
            num = 0;
        }
        else
        {
            GameObject.Find("Canvas/failure").SetActive(false);
            StartCoroutine("PopupStart");
        }

        //ヒーローのゲームオブジェクトひとつずつ下げる
        for (int i = 0; i < QuestActiveHeros.Count; i++)
        {
            // The loaded prefab gets fresh clips before each Instantiate, so each copy takes its
            // own hero's sprites.
            GameObject prefabAnimHero = (GameObject)Resources.Load("Prefab/AnimHero");
            RectTransform prefabRect = prefabAnimHero.GetComponent<RectTransform>();

            SpriteAnimation spa = prefabRect.GetComponent<SpriteAnimation>();
            spa.clips = new List<Sprite>();

            if (General.heros[(QuestActiveHeros[i] - 1), 0] == null)
            {
                General.HeroLoad(QuestActiveHeros[i] - 1);
            }


            // Success loops sprite columns 9, 10 and then 11 three times; failure shows column 12
            // once.
            if (success == 1)
            {
                //Image画像ロード
                spa.clips.Add(General.heros[(QuestActiveHeros[i] - 1), 9]);

                spa.clips.Add(General.heros[(QuestActiveHeros[i] - 1), 10]);

                spa.clips.Add(General.heros[(QuestActiveHeros[i] - 1), 11]);
                spa.clips.Add(General.heros[(QuestActiveHeros[i] - 1), 11]);
                spa.clips.Add(General.heros[(QuestActiveHeros[i] - 1), 11]);

                spa.isLoop = true;
            }
            else
            {
                spa.clips.Add(General.heros[(QuestActiveHeros[i] - 1), 12]);
                spa.isLoop = false;
            }

            GameObject UIroot = GameObject.Find("Canvas/Heros");

            //クエストに出発したパーティがUIRootの子になるように指定
            RectTransform rt = Instantiate<RectTransform>(prefabRect);

            // An X scale of -1 mirrors the hero horizontally.
            rt.localScale = new Vector3(-1f, 1f);

            rt.SetParent(UIroot.transform, false);

            rt.name = string.Empty + QuestActiveHeros[i];
        }


    }//void

    private IEnumerator PopupStart()
    {
        Vector3 pos = new Vector3(0, 0);
        Vector3 tran = new Vector3(1, 1);
        // Each character of st becomes its own compText instance, 0.05 seconds apart, so the 14
        // characters take about 0.7 seconds.
        s = new string[st.Length];
        for (int i = 0; i < st.Length; i++)
        {
            s[i] = st.Substring(i, 1);
        }
        for (int i = 0; i < s.Length; i++)
        {
            RectTransform text = Instantiate(compText, pos, Quaternion.identity);
            Text txt = text.GetComponent<Text>();
            GameObject UIroot = GameObject.Find("Canvas/QuestMes");
            // This SetParent keeps the world transform, so localScale is set explicitly
            // afterwards.
            text.SetParent(UIroot.transform);
            txt.text = s[i];
            text.localScale = tran;
            yield return new WaitForSeconds(0.05f);
        }
    }

    void Update()
    {
    }
}
