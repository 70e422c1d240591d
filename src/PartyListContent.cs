/*
 * Fills the party list screen from GameMaster.db when it starts. Each party row is matched to a
 * child object named by its id, and that child gets a name label, a status message and a quest
 * departure button. The quest table's GoParty values are gathered first into the shared
 * PartyListCreate.QuestGO list, so each party can be checked for being out on a quest. After that,
 * every frame shows or hides the tutorial overlay based on the main party's first hero slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyListContent : MonoBehaviour
{
    public RectTransform PartyList;

    void Start()
    {
        var handle = new SqliteDatabase("GameMaster.db");

        // Hero status data is loaded only when the shared list is empty, so later visits reuse
        // what is already there.
        if (HeroStatusClass.Heros.Count == 0)
        {
            HeroStatusClass.GetStatus();
        }

        string sql = "select * from quest";

        var dt = handle.ExecuteQuery(sql);

        // The list is static, so it is cleared before refilling; otherwise entries from an earlier
        // visit would repeat.
        PartyListCreate.QuestGO.Clear();

        foreach (DataRow r in dt.Rows)
        {
            // Every quest row adds its GoParty value, including rows holding 0. Those never count
            // below, because only a questOut above 0 marks a party as departed.
            PartyListCreate.QuestGO.Add((int)r["GoParty"]);
        }

        //クエストGO用のパーティ取得
        sql = "select * from party";
        dt = handle.ExecuteQuery(sql);

        int num = 0;

        foreach (DataRow r in dt.Rows)
        {
            num = (int)r["id"];

            // Children must be named by the party id as a plain number, for example "2" for id 2.
            // Without a matching child, FindChild returns null and this line throws.
            GameObject readObject = this.gameObject.transform.FindChild(string.Empty + num).gameObject;

            //パーティ名取得
            if ((string)r["name"] == string.Empty)//パーティ名が入ってなかったら
            {
                //言語判定
                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    // An empty name falls back to the localized word for party followed by the id,
                    // so party 3 shows that word plus 3. A saved name is shown as entered.
                    readObject.transform.FindChild("PartyName").GetComponent<Text>().text = "파티" + num;
                }
                else
                {
                    readObject.transform.FindChild("PartyName").GetComponent<Text>().text = "パーティ" + num;
                }
            }
            else//パーティ名が入ってたら
            {
                readObject.transform.FindChild("PartyName").GetComponent<Text>().text = (string)r["name"];

            }

            // Only party id 0, the main party, gets the main-party message and decides the
            // tutorial overlay here.
            if (num == 0)
            {
                //言語判定
                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    readObject.transform.FindChild("MSG").GetComponent<Text>().text = "메인파티";
                }
                else
                {
                    readObject.transform.FindChild("MSG").GetComponent<Text>().text = "メインパーティ";
                }

                // If p1 is 0, the overlay appears only while the party_tutorial preference is
                // still 0, and that preference is saved as 1 at once. A filled slot hides the
                // overlay.
                if ((int)r["p1"] == 0)
                {
                    //まだ設定されていなかったら
                    if (PlayerPrefs.GetInt("party_tutorial") == 0)
                    {
                        //チュートリアル表示
                        GameObject.Find("PanelCanvas/tutorial").GetComponent<Image>().enabled = true;
                        GameObject.Find("PanelCanvas/tutorial/Text").GetComponent<Text>().enabled = true;
                        GameObject.Find("PanelCanvas/tutorial/arrow").GetComponent<Image>().enabled = true;

                        PlayerPrefs.SetInt("party_tutorial", 1);

                        PlayerPrefs.Save();
                    }
                }
                else
                {
                    //チュートリアル非表示
                    GameObject.Find("PanelCanvas/tutorial").GetComponent<Image>().enabled = false;
                    GameObject.Find("PanelCanvas/tutorial/Text").GetComponent<Text>().enabled = false;
                    GameObject.Find("PanelCanvas/tutorial/arrow").GetComponent<Image>().enabled = false;
                }
            }

            //クエストから遷移してきたかどうか
            if (General.QuestToParty)
            {
                // This consumes the one-shot flag. After the first row clears it, FromQuest stays
                // true, so every row uses the same mode.
                PartyListCreate.FromQuest = true;
                General.QuestToParty = false;
            }

            //クエスト出発用のGOをチェック
            int questOut = 0;
            // questOut becomes the party id when that id appears in QuestGO, and stays 0
            // otherwise. Since the main party's id is 0, it is never treated as departed.
            for (var qNum = 0; qNum < PartyListCreate.QuestGO.Count; qNum++)
            {
                if (num == PartyListCreate.QuestGO[qNum])//出発中だったら
                {
                    questOut = num;
                    break;
                }
            }

            // Arriving from the quest screen: a departed party gets a disabled button with an
            // in-progress label, another non-main party gets an enabled depart button, and the
            // main party's button is hidden. Otherwise every button is hidden.
            if (PartyListCreate.FromQuest)
            {//クエストから遷移してきた場合
                //クエスト出発ボタン表示に変更
                readObject.transform.FindChild("QuestGoButton").gameObject.SetActive(true);


                if (questOut > 0)
                {//クエストに出発中の場合
                    readObject.transform.FindChild("QuestGoButton").GetComponent<Button>().interactable = false;

                    //言語判定
                    if (Application.systemLanguage == SystemLanguage.Korean)
                    {
                        readObject.transform.FindChild("QuestGoButton").FindChild("Text").GetComponent<Text>().text = "퀘스트진행중";
                    }
                    else
                    {
                        readObject.transform.FindChild("QuestGoButton").FindChild("Text").GetComponent<Text>().text = "クエスト\n出発中";
                    }
                }
                else if (num > 0)
                {//クエストに出発中ではなくパーティがメインでない場合
                    readObject.transform.FindChild("QuestGoButton").GetComponent<Button>().interactable = true;
                    //言語判定
                    if (Application.systemLanguage == SystemLanguage.Korean)
                    {
                        readObject.transform.FindChild("QuestGoButton").FindChild("Text").GetComponent<Text>().text = "퀘스트출발";
                    }
                    else
                    {
                        readObject.transform.FindChild("QuestGoButton").FindChild("Text").GetComponent<Text>().text = "クエスト\n出発";
                    }
                }
                else
                {
                    readObject.transform.FindChild("QuestGoButton").gameObject.SetActive(false);
                }
            }
            else
            {//クエスト画面から遷移してきていない場合
                //クエスト出発ボタンの画像を使用不可に
                readObject.transform.FindChild("QuestGoButton").gameObject.SetActive(false);
            }


            // This overwrites the message for a departed party. PartyQuestGoButton compares these
            // exact texts to detect departure, so both places must stay identical.
            if (questOut > 0)
            {
                //言語判定
                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    readObject.transform.FindChild("MSG").GetComponent<Text>().text = "퀘스트진행중";
                }
                else
                {
                    readObject.transform.FindChild("MSG").GetComponent<Text>().text = "クエスト出発中";
                }

            }
        }//foreach現在パーティ
    }

    void Update()
    {

        // This runs every frame and overrides what Start set: the overlay shows while this id text
        // reads "0" and hides otherwise.
        if ((GameObject.Find("PartyCanvas/Scroll/content/0/Heros/1/Image/id").GetComponent<Text>().text) == "0")
        {
            //メイン固有GOのところが0なら
            //チュートリアル表示
            GameObject.Find("PanelCanvas/tutorial").GetComponent<Image>().enabled = true;
            GameObject.Find("PanelCanvas/tutorial/Text").GetComponent<Text>().enabled = true;
            GameObject.Find("PanelCanvas/tutorial/arrow").GetComponent<Image>().enabled = true;
        }
        else
        {
            //チュートリアル非表示
            GameObject.Find("PanelCanvas/tutorial").GetComponent<Image>().enabled = false;
            GameObject.Find("PanelCanvas/tutorial/Text").GetComponent<Text>().enabled = false;
            GameObject.Find("PanelCanvas/tutorial/arrow").GetComponent<Image>().enabled = false;
        }
    }

}
