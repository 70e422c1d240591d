/*
 * Builds the hero list from every Hero row with a level above 0. For each row it instantiates the
 * serialized prefab under this object and names it by hero id. Each entry shows status, guild
 * name, portrait and level, and then the Party table is scanned to record in General.partyID which
 * party holds the hero and to mark the hero as in use.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyScrollController : MonoBehaviour
{

    [SerializeField]
    private RectTransform prefab = null;

    void Start()
    {
        General.partyName.Clear();
        General.guildName.Clear();

        var handle = new SqliteDatabase("GameMaster.db");

        string sql = "SELECT Hero.* FROM Hero where lv>0;";

        var dt = handle.ExecuteQuery(sql);


        foreach (DataRow r in dt.Rows)
        {
            int lv = (int)r["Lv"];
            int id = (int)r["id"];

            //ヒーローのプレハブ生成、親指定
            RectTransform t = Instantiate<RectTransform>(prefab);
            t.SetParent(this.gameObject.transform, false);
            t.name = string.Empty + id;

            // If hero status data is missing, the loading scene opens and the method returns. The
            // entry just instantiated stays without data.
            if (HeroStatusClass.Heros.Count == 0)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
                return;
            }

            // Hero ids are 1-based, so id 1 reads Heros[0] and row 0 of General.heros.
            HeroStatusClass.HeroStatus h = HeroStatusClass.Heros[id - 1];

            //言語判定してステータス画像を切り替え
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                //UI設定
                t.FindChild("StatusPanel/Atk").GetComponent<Text>().text
                = "공:" + General.StringFormat(h.Atk);
                t.FindChild("StatusPanel/def").GetComponent<Text>().text
                = "방:" + General.StringFormat(h.Def);
                t.FindChild("StatusPanel/sch").GetComponent<Text>().text
                = "탐:" + General.StringFormat(h.Sch);
            }
            else
            {
                //UI設定
                t.FindChild("StatusPanel/Atk").GetComponent<Text>().text
                = "攻:" + General.StringFormat(h.Atk);
                t.FindChild("StatusPanel/def").GetComponent<Text>().text
                = "防:" + General.StringFormat(h.Def);
                t.FindChild("StatusPanel/sch").GetComponent<Text>().text
                = "探:" + General.StringFormat(h.Sch);
            }

            //ギルド名
            t.FindChild("GuildNamePanel/GuildName").GetComponent<Text>().text = General.getGuildName(id);

            t.FindChild("HeroImg").GetComponent<Image>().sprite = General.heros[id - 1, 11];

            t.FindChild("Lv").GetComponent<Text>().text = "Lv"+lv;

            //使用中かどうか
            int haveParty = 0;
            // The whole Party table is read again for each hero. The first row holding the id in
            // any of p1 to p5 supplies the party id, and later rows are not checked.
            string sql2 = "select * from Party";
            var haveHeros = handle.ExecuteQuery(sql2);
            int haveHerosCnt = 0;

            foreach (DataRow n in haveHeros.Rows)
            {
                //Party内の引数
                int p1 = (int)n["p1"];
                int p2 = (int)n["p2"];
                int p3 = (int)n["p3"];
                int p4 = (int)n["p4"];
                int p5 = (int)n["p5"];

                if (p1 == id)
                {
                    haveParty = (int)n["id"];
                    haveHerosCnt = 1;
                    break;
                }
                if (p2 == id)
                {
                    haveParty = (int)n["id"];
                    haveHerosCnt = 1;
                    break;
                }
                if (p3 == id)
                {
                    haveParty = (int)n["id"];
                    haveHerosCnt = 1;
                    break;
                }
                if (p4 == id)
                {
                    haveParty = (int)n["id"];
                    haveHerosCnt = 1;
                    break;
                }
                if (p5 == id)
                {
                    haveParty = (int)n["id"];
                    haveHerosCnt = 1;
                    break;
                }
            }//foreach
            // The main party has id 0, so a hero in it stores 0 here, just like a hero in no
            // party. Only haveHerosCnt tells the two apart for the label below.
            General.partyID[id - 1] = haveParty;

            if (haveHerosCnt == 1)
            {
                // With Korean system language, the Pt label keeps whatever text the prefab holds.
                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                }
                else
                {
                    t.FindChild("Pt").GetComponent<Text>().text = "使用中";
                }

            }
            else
            {
                t.FindChild("Pt").GetComponent<Text>().text = string.Empty;
            }
        }//foreach
    }

    void Update()
    {
    }
}
