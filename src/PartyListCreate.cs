/*
 * Resets the shared static party lists when the object wakes, then refills them from the party
 * table. PartyName gets each row's name in row order, and PartyInHeros gets every nonzero hero id
 * from slots p1 to p{Party.PartyNumMax}. It also turns General.QuestToParty into FromQuest and
 * shows a one-time tutorial prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class PartyListCreate : MonoBehaviour
{
    //クエスト画面から遷移して来たかどうか
    public static bool FromQuest = false;

    private float counter = 0f;

    private int tutorial_show = 0;

    public static List<int> PartyInHeros = new List<int>();

    //クエストに出発中のパーティが入る
    public static List<int> QuestGO = new List<int>();

    public static List<string> PartyName = new List<string>();

    // Use this for initialization
    void Awake()
    {
        PartyInHeros.Clear();
        QuestGO.Clear();
        PartyName.Clear();

        FromQuest = false;

        if (General.QuestToParty)
        {
            FromQuest = true;
            General.QuestToParty = false;
        }

        //Partyテーブルからパーティに入っているヒーローを抽出

        string sql = "select * from party";

        var handle = new SqliteDatabase("GameMaster.db");
        var dt = handle.ExecuteQuery(sql);

        foreach (DataRow r in dt.Rows)
        {
            PartyName.Add((string)r["name"]);

            for (int i = 1; i <= Party.PartyNumMax; i++)
            {
                // Slot columns are read by a built name, so with PartyNumMax 5 the columns p1 to
                // p5 must all exist. A 0 marks an empty slot and is skipped.
                int pt = (int)r["p" + i];

                if (pt > 0)
                {
                    PartyInHeros.Add(pt);
                }
            }

        }

        //チュートリアル表示

        int c = PlayerPrefs.GetInt("tutorial_party", 0);
        if (c == 0)
        {//カウントが0なら
            GameObject UIroot = GameObject.Find("tutorial_main");
            
            GameObject obj_tutorial = Instantiate(Resources.Load("Prefab/tutorial/tutorial_party")) as GameObject;

            obj_tutorial.transform.SetParent(UIroot.transform, false);
            obj_tutorial.name = "tutorial";

            //言語判定して表示する文章変更
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                obj_tutorial.transform.FindChild("Text").GetComponent<Text>().text = "※이 화면은 3 초 후 사라집니다";
            }
            else
            {
                obj_tutorial.transform.FindChild("Text").GetComponent<Text>().text = "※この画面は3秒後に消えます";
            }

            // Sibling index 0 makes it the first child of tutorial_main, drawn beneath later
            // siblings. The preference saved next keeps it from appearing again.
            obj_tutorial.transform.SetSiblingIndex(0);

            PlayerPrefs.SetInt("tutorial_party", 1);
            PlayerPrefs.Save();
        }
    }

    void Update()
    {
    }


}
