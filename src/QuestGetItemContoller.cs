/*
 * Rolls the loot for a finished quest, writes it to the item table and spawns one row per item.
 * For each item, it takes a 0 to 999 roll, adds a bonus from General.TotalSch, and maps the sum to
 * a rank through a table chosen by quest number. It then picks a random slot type and a random
 * item of that type and rank. The item's fields are appended to static parallel lists that
 * QuestGetItem reads by index; accessories also get a rolled skill. Each item is then either
 * auto-sold or inserted with the next id, achievements are checked, and p is cloned once per item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Numerics;

public class QuestGetItemContoller : MonoBehaviour {

	/// <summary>
	/// Prefab for one loot row; each clone is named by its index for QuestGetItem.
	/// </summary>
	public RectTransform p;
    /// <summary>
    /// Parallel lists: entry i of every list that is filled below describes the same item, so they
    /// must be appended together, once per pass.
    /// </summary>
    public static List<int> itemid = new List<int>();
    public static List<int> itemLv = new List<int>();
    public static List<int> itemPlus = new List<int>();
    public static List<int> itemPlusNum = new List<int>();
    public static List<string> itemSrc = new List<string>();
    public static List<string> itemName = new List<string>();
    public static List<int> itemNum = new List<int>();
    public static List<string> itemType = new List<string>();
    public static List<int> itemTypeNum = new List<int>();
    public static List<int> itemRank = new List<int>();
    public static List<int> itemSkillID = new List<int>();
    public static List<int> itemSkillLV = new List<int>();
    /// <summary>
    /// Set to the final item count at the end of LoadItemList.
    /// </summary>
    public static int max = 5;

    void Start()
    {
        // Type 1 takes the count from QuestComplete.num; any other type yields one item.
        LoadItemList(1);
    

    }

    public void LoadItemList(int type)
    {
        var dataBase = new SqliteDatabase("GameMaster.db");
        string sql = string.Empty;
        int quest = QuestMenuBase.Quest;
        // A quest number of 0 is treated as quest 1, which puts it in the lowest rank table.
        if (quest == 0) { quest = 1; }
        // All lists are cleared so that index 0 is the first item of this roll, which matches
        // instanceID.
        itemid.Clear();
        itemLv.Clear();
        itemPlus.Clear();
        itemPlusNum.Clear();
        itemSrc.Clear();
        itemName.Clear();
        itemNum.Clear();
        itemType.Clear();
        itemTypeNum.Clear();
        itemRank.Clear();
        itemSkillID.Clear();
        itemSkillLV.Clear();

        //アイテムの数
        int itemsNum;
        if (type == 1)
        {
            itemsNum =QuestComplete.num;
        }
        else
        {
            itemsNum = 1;
        }
        int typeNum = 0;
        // instanceID is stepped back on a retry, so the same index is rolled again.
        for (int instanceID = 0; instanceID < itemsNum; instanceID++)
        {
        
	        //アイテムの種類 1.頭(helm)、2.鎧(armor)、3.盾(shield)、4.足(shoes)、5.手(globe)、6.装飾(accesory)、7.武器(weapon)
	        var rand = UnityEngine.Random.Range(0,1000);
            //アクセサリー
            var SchNum = 0;
            // An overflow in the BigInteger-to-int parse counts as int.MaxValue, which gets the
            // top bonus of 350.
            try
            {
                SchNum = int.Parse(string.Empty + General.TotalSch);
            }
            catch (Exception)
            {
                SchNum = int.MaxValue;
            }

            // The bonus grows with search: below 100 gives +50, below 10^4 gives +100, below 10^6
            // gives +150, below 10^8 gives +200, below 10^9 gives +250, and above that +350. For
            // example, search 5000 with a roll of 820 gives 920. The sum can range from 50 to
            // 1349.
            if (SchNum < 100)
            {
                rand += 50;
            }
            else if (SchNum < 10000)
            {
                rand += 100;
            }
            else if (SchNum < 1000000)
            {
                rand += 150;
            }
            else if (SchNum < 100000000)
            {
                rand += 200;
            }
            else if (SchNum < 1000000000)
            {
                rand += 250;
            }
            else
            {
                rand += 350;
            }

            //ランダム計算
            int itemRank = 0;
            // The rank table is chosen by quest band: 1-2, 3-5, 6-8, 9-11 and 12 upward. Each
            // threshold is inclusive; for quest 4, a value of 920 is above 890 and gives rank 4.
            if (quest <= 2)
            {
                if (rand <= 600)
                {
                    itemRank = 0;
                }
                else if (rand <= 750)
                {
                    itemRank = 1;
                }
                else if (rand <= 900)
                {
                    itemRank = 2;
                }
                else
                {
                    itemRank = 3;
                }
            }
            else if (quest <= 5)
            {
                if (rand <= 500)
                {
                    itemRank = 0;
                }
                else if (rand <= 750)
                {
                    itemRank = 1;
                }
                else if (rand <= 850)
                {
                    itemRank = 2;
                }
                else if (rand <= 890)
                {
                    itemRank = 3;
                }
                else
                {
                    itemRank = 4;
                }
            }
            else if (quest <= 8)
            {
                if (rand <= 400)
                {
                    itemRank = 2;
                }
                else if (rand <= 680)
                {
                    itemRank = 3;
                }
                else if (rand <= 800)
                {
                    itemRank = 4;
                }
                else if (rand <= 860)
                {
                    itemRank = 5;
                }
                else if (rand <= 890)
                {
                    itemRank = 6;
                }
                else
                {
                    itemRank = 7;
                }
            }
            else if (quest <= 11)
            {
                if (rand <= 450)
                {
                    itemRank = 3;
                }
                else if (rand <= 680)
                {
                    itemRank = 4;
                }
                else if (rand <= 785)
                {
                    itemRank = 5;
                }
                else if (rand <= 845)
                {
                    itemRank = 6;
                }
                else if (rand <= 880)
                {
                    itemRank = 7;
                }
                else if (rand <= 895)
                {
                    itemRank = 8;
                }
                else
                {
                    itemRank = 9;
                }
            }
            else
            {
                // In the top band, rank 10 needs a value above 1000, which is reachable only
                // through the search bonus.
                if (rand <= 450)
                {
                    itemRank = 4;
                }
                else if (rand <= 680)
                {
                    itemRank = 5;
                }
                else if (rand <= 785)
                {
                    itemRank = 6;
                }
                else if (rand <= 845)
                {
                    itemRank = 7;
                }
                else if (rand <= 880)
                {
                    itemRank = 8;
                }
                else if (rand <= 1000)
                {
                    itemRank = 9;
                }
                else
                {
                    itemRank = 10;
                }
            }
            //アイテムの種類
            typeNum = UnityEngine.Random.Range(0,7)+1;
            string wpn;
            switch (typeNum)
            {
                case 1:
                    wpn = "helm";
                    break;
                case 2:
                    wpn = "armor";
                    break;
                case 3:
                    wpn = "shield";
                    break;
                case 4:
                    wpn = "shoes";
                    break;
                case 5:
                    wpn = "globe";
                    break;
                case 6:
                    wpn = "accesory";
                    break;
                case 7:
                    wpn = "weapon";
                    break;
                default:
                    wpn = "weapon";
                    break;
            }
            if (wpn == string.Empty) { wpn = "weapon"; }
            //該当装備一覧リストアップ
            var list = new List<int>();
            var listnum = 0;
            if (rand == 6) //装飾品だけ特別処理
            {
                sql = "select id from " + wpn;
            }
            else if (wpn == "accesory") //装飾品だけ特別処理
            {
                // Accessories are drawn from the whole accesory table regardless of rank. For
                // them, the rank matters only through the skill tier n below.
                sql = "select id from " + wpn;
            }
            else
            {
                // Other types draw only from items of exactly the rolled rank.
                sql = "select id from " + wpn + " where rank=" + itemRank;
            }

            var dataTable = dataBase.ExecuteQuery(sql);
            foreach (DataRow row in dataTable.Rows)
            {
                list.Add((int)row["id"]);
                listnum++;
            }

            //装備一つ決める
            int pick = UnityEngine.Random.Range(0, listnum);
            try
            {
                sql = "select * from " + wpn + " where id=" + list[pick];
            }
            catch (Exception)
            {
                // No item of this type and rank: the pass is logged and redone with a fresh roll
                // and type. Nothing has been appended to the lists yet.
                UnityEngine.Debug.Log("error :select id from " + wpn + " where rank = " + itemRank);
                //該当装備がなければ引き直す
                instanceID--;
                // Together with the decrement above, the loop's increment brings the pass back to
                // the same instanceID.
                continue;
            }
            var itemSkillLv = 0;
            var itemSkillId = 0;

            // Accessory skill: the rank sets the tier n. Ranks 0-2 give 1, 3-4 give 2, 5-6 give 3,
            // 7-8 give 4, and 9-10 give 5.
            if (typeNum == 6)
            {
                int n = 0;
                switch (itemRank)
                {
                    case 0:
                        n = 1;
                        break;
                    case 1:
                        n = 1;
                        break;
                    case 2:
                        n = 1;
                        break;
                    case 3:
                        n = 2;
                        break;
                    case 4:
                        n = 2;
                        break;
                    case 5:
                        n = 3;
                        break;
                    case 6:
                        n = 3;
                        break;
                    case 7:
                        n = 4;
                        break;
                    case 8:
                        n = 4;
                        break;
                    case 9:
                        n = 5;
                        break;
                    case 10:
                        n = 5;
                        break;
                }
                // n2 runs from 1 to 12. Values 10 to 12 pick the fixed ids 46, 47 and 48 whatever
                // the rank; 1 to 9 give n2 * n, so rank 5 (n = 3) with n2 = 7 gives skill 21.
                var n2 = UnityEngine.Random.Range(1, 13);
                if (n2 >= 10)
                {
                    switch (n2)
                    {
                        case 10:
                            itemSkillId = 46;
                            break;
                        case 11:
                            itemSkillId = 47;
                            break;
                        case 12:
                            itemSkillId = 48;
                            break;
                    }
                }
                else
                {
                    itemSkillId = n2 * n;
                }
                //レベル設定
                var skillLvRoll = UnityEngine.Random.Range(0, 30000);
                // The skill level comes from a roll from 0 to 29999 against cumulative thresholds.
                // Only 10 of 30000 rolls reach level 20, and a roll of 5000 falls under 5800,
                // giving level 6.
                if (skillLvRoll < 10)
                {
                    itemSkillLv = 20;
                }
                else if (skillLvRoll < 30)
                {
                    itemSkillLv = 19;
                }
                else if (skillLvRoll < 70)
                {
                    itemSkillLv = 18;
                }
                else if (skillLvRoll < 160)
                {
                    itemSkillLv = 17;
                }
                else if (skillLvRoll < 300)
                {
                    itemSkillLv = 16;
                }
                else if (skillLvRoll < 500)
                {
                    itemSkillLv = 15;
                }
                else if (skillLvRoll < 750)
                {
                    itemSkillLv = 14;
                }
                else if (skillLvRoll < 1050)
                {
                    itemSkillLv = 13;
                }
                else if (skillLvRoll < 1500)
                {
                    itemSkillLv = 12;
                }
                else if (skillLvRoll < 2000)
                {
                    itemSkillLv = 11;
                }
                else if (skillLvRoll < 2600)
                {
                    itemSkillLv = 10;
                }
                else if (skillLvRoll < 3300)
                {
                    itemSkillLv = 9;
                }
                else if (skillLvRoll < 4000)
                {
                    itemSkillLv = 8;
                }
                else if (skillLvRoll < 4800)
                {
                    itemSkillLv = 7;
                }
                else if (skillLvRoll < 5800)
                {
                    itemSkillLv = 6;
                }
                else if (skillLvRoll < 7400)
                {
                    itemSkillLv = 5;
                }
                else if (skillLvRoll < 9200)
                {
                    itemSkillLv = 4;
                }
                else if (skillLvRoll < 11200)
                {
                    itemSkillLv = 3;
                }
                else if (skillLvRoll < 15000)
                {
                    itemSkillLv = 2;
                }
                else
                {
                    // Rolls of 15000 or more, half of the range, give level 1.
                    itemSkillLv = 1;
                }
            }

            //取得リストアップ
            dataTable = dataBase.ExecuteQuery(sql);
            // sql is the select-by-id built above, so normally one row comes back and one entry is
            // added to each list. Items that are not weapons store defence; weapons store attack.
            foreach (DataRow row in dataTable.Rows)
            {
                itemid.Add((int)row["id"]);
                // ".png" is removed so the value can be used as a Resources path by QuestGetItem.
                itemSrc.Add(((string)row["src"]).Replace(".png", string.Empty));
                itemName.Add((string)row["name"]);
                if (wpn != "weapon")
                {
                    itemNum.Add((int)row["defence"]);
                }
                else
                {
                    itemNum.Add((int)row["attack"]);

                }
                // The class name is needed because the local int itemRank hides the static list
                // here.
                QuestGetItemContoller.itemRank.Add((int)row["rank"]);
                itemType.Add(wpn);
                itemTypeNum.Add(typeNum);
                itemSkillID.Add(itemSkillId);
                itemSkillLV.Add(itemSkillLv);
            }

            // New ids continue from the largest existing item id. If reading it throws, 0 is used,
            // so the first insert gets id 1.
            sql = "select max(id) as id from item";
            dataTable = dataBase.ExecuteQuery(sql);

            var itemMaxID = 0;
            try
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    itemMaxID = (int)row["id"];
                }
            }
            catch (Exception)
            {
                itemMaxID = 0;
            }

            var itemsold = string.Empty;
            // With auto-sell on, items of rank AutoSellRank - 1 or lower are sold instead of
            // stored, except accessories, which are always inserted.
            if (General.AutoSellFlg == 1)
            {
                // Indexing by instanceID lines up with the lists only while each pass appends
                // exactly one entry above.
                if ((General.AutoSellRank - 1) >= QuestGetItemContoller.itemRank[instanceID])
                {
                    if (QuestGetItemContoller.itemTypeNum[instanceID] != 6)
                    {
                        // Price is 250 plus 50 per rank; with AutoSellRank 3, a rank 2 item sells
                        // for 350.
                        General.AddMoney(250 + (50 * QuestGetItemContoller.itemRank[instanceID]));

                        if (Application.systemLanguage == SystemLanguage.Korean)
                        {
                            itemsold = "(판매)";
                        }
                        else
                        {
                            itemsold = "(売却)";
                        }

                        // A sold item stays in the lists, so it is still shown, with a sold marker
                        // after its name.
                        QuestGetItemContoller.itemName[instanceID] = QuestGetItemContoller.itemName[instanceID]+itemsold;
                    }
                    else
                    {
                        itemMaxID++;
                        // New items start at level 1, plus 0 and not equipped, carrying the rolled
                        // skill id and level.
                        sql = "insert into item (id,type,typeid,lv,plus,skillid,skilllv,equip)";
                        sql += " values(" + itemMaxID + "," + itemTypeNum[instanceID] + ",";
                        sql += " " + QuestGetItemContoller.itemid[instanceID] + ",1,0," + itemSkillID[instanceID] + "," + itemSkillLV[instanceID] + ",0)";
                        try
                        {
                            dataBase.ExecuteQuery(sql);
                        }
                        catch (Exception e)
                        {
                            // On a failed insert, itemsNum drops by one. This also shortens this
                            // loop, so one fewer item is rolled and one fewer row is spawned
                            // below.
                            itemsNum--;
                            UnityEngine.Debug.Log("Error:" + e + " sql:" + sql + " itemsNum:" + itemTypeNum.Count);
                        }
                    }
                }
                else
                {
                    itemMaxID++;
                    sql = "insert into item (id,type,typeid,lv,plus,skillid,skilllv,equip)";
                    sql += " values(" + itemMaxID + "," + itemTypeNum[instanceID] + ",";
                    sql += " " + QuestGetItemContoller.itemid[instanceID] + ",1,0," + itemSkillID[instanceID] + "," + itemSkillLV[instanceID] + ",0)";
                    try
                    {
                        dataBase.ExecuteQuery(sql);
                    }
                    catch (Exception e)
                    {
                        itemsNum--;
                        UnityEngine.Debug.Log("Error:" + e + " sql:" + sql + " itemsNum:" + itemTypeNum.Count);
                    }
                }

            }
            else
            {
                itemMaxID++;
                sql = "insert into item (id,type,typeid,lv,plus,skillid,skilllv,equip)";
                sql += " values(" + itemMaxID + "," + itemTypeNum[instanceID] + ",";
                sql += " " + QuestGetItemContoller.itemid[instanceID] + ",1,0," + itemSkillID[instanceID] + "," + itemSkillLV[instanceID] + ",0)";
                try
                {
                    dataBase.ExecuteQuery(sql);
                }
                catch (Exception e)
                {
                    itemsNum--;
                    UnityEngine.Debug.Log("Error:" + e + " sql:" + sql + " itemsNum:" + itemTypeNum.Count);
                }
            }

            // Achievements are checked for every item, including sold ones.
            var achievementCheck = General.GetItemAchievement(itemTypeNum[instanceID], itemid[instanceID]);
            //アチーブメント
            if (achievementCheck > 0)
            {
                General.achievement(achievementCheck);
            }
        }
        // max records the count after any failed inserts.
        max = itemsNum;
        //アイテムの数表示
        var txtItems = GameObject.Find("Canvas/Image/item").GetComponent<Text>();

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            // A count of zero or less shows the no-items message instead of a count.
            if (itemsNum <= 0)
            {
                txtItems.text = "아이템을 획득 할 수 없습니다 ...";
            }
            else
            {
                txtItems.text = itemsNum + "개의 아이템 획득！";
            }
        }
        else
        {
            if (itemsNum <= 0)
            {
                txtItems.text = "アイテムを獲得できませんでした･･･";
            }
            else
            {
                txtItems.text = itemsNum + "個のアイテム　を獲得！";
            }
        }

        for (var instanceID = 0; instanceID < itemsNum; instanceID++)
        {
            //スクロールにオブジェクト生成し配置
            RectTransform NewItem = Instantiate(p);
            // Passing false to SetParent keeps the prefab's local layout; the name is the index
            // that QuestGetItem parses in its own Start.
            NewItem.SetParent(transform, false);
            NewItem.name = string.Empty + instanceID;
        }
    }
}
