/*
 * Builds the item list screen from the GameMaster.db SQLite database. LoadItem reads the sort
 * order, page and item type from General. It first records which hero has which item of that type
 * equipped, then runs one page of a type-specific query, fills the static parallel lists indexed
 * by row position, and sets max to the row count. Start calls LoadItem and then attachItem, which
 * creates max row prefabs named by their index; each row reads the static lists by that index.
 * LoadItemList2 repeats the load for the level-up panel, and since the lists are static, every
 * load replaces the data all rows read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;

using UnityEngine.SceneManagement;


public class itemlistcontroller : MonoBehaviour
{
    /// <summary>
    /// Parallel lists: entry i of each list describes the same result row, so every branch of
    /// LoadItem adds to all of them once per row, using placeholders where a column is not
    /// selected.
    /// </summary>
    public static List<int> itemLv = new List<int>();
    public static List<int> itemPlus = new List<int>();
    public static List<string> itemSrc = new List<string>();
    public static List<string> itemName = new List<string>();
    public static List<int> itemNum = new List<int>();
    public static List<string> itemType = new List<string>();
    public static List<int> itemid = new List<int>();


    /// <summary>
    /// itemequip holds item ids equipped by a hero and itemequipHero the matching hero id at the
    /// same index; both are rebuilt on each load for the selected type only.
    /// </summary>
    public static List<int> itemequip = new List<int>();
    public static List<int> itemequipHero = new List<int>();
    public static List<int> itemrank = new List<int>();
    public static List<string> itemSkillName = new List<string>();
    public static List<int> itemSkillLv = new List<int>();
    public static List<int> sellIds = new List<int>();

    /// <summary>
    /// Row count of the last load; attachItem and LoadItemList2 create this many rows. The initial
    /// 30 is replaced by LoadItem before Start uses it.
    /// </summary>
    public static int max = 30;
    [SerializeField]
    private GameObject prefab;
    // Use this for initialization
    void Start()
    {

        string mae = string.Empty;
        // The last entry of SceneChangeArray is taken as the scene the player came from; an empty
        // history counts as ETC.
        if (SceneChangeList.SceneChangeArray.Count == 0)
        {
            mae = "ETC";
        }
        else
        {
            mae = SceneChangeList.SceneChangeArray[SceneChangeList.SceneChangeArray.Count - 1];

        }

        // The sell-all button stays only when the list was opened from ETC or ItemList; from any
        // other scene it is hidden.
        if (mae == "ETC" || mae == "ItemList") { }
        else
        {
            GameObject.Find("Canvas/Panel/btnSell_All").SetActive(false);
        }

        // LoadItem must run first so max and the lists are set before attachItem builds rows that
        // read them.
        LoadItem();
        attachItem();

    }




    // Update is called once per frame
    void Update()
    {
    }

    void attachItem()
    {
        for (int i = 0; i < max; i++)
        {
            GameObject newPrefab = Instantiate(prefab);
            newPrefab.transform.SetParent(this.transform, false);
            newPrefab.SetActive(true);
            // The name is the row index, which itemliste_item parses back to look up its entry in
            // the lists.
            newPrefab.name = string.Empty + i;
        }
    }

    public static void LoadItem()
    {
        // A zero sort index or page index means unset and falls back to 1, which is level
        // descending on the first page.
        int soL = General.SortIndex;
        if (soL == 0)
        {
            soL = 1;
        }
        int paL = General.PageIndex;
        if (paL == 0)
        {
            paL = 1;
        }
        int viL = ItemSelectPage.PageViewCount;

        string orderSql = string.Empty;
        // Each sort key becomes a clause appended to the page query. For strength, weapons (type
        // 7) sort by plus+attack, accessories (type 6) by skill id, and other armour by
        // plus+defence.
        switch (soL)
        {
            case 1: //レベル降順
                orderSql = " order by lv DESC";
                break;
            case 2: //レベル昇順
                orderSql = " order by lv ASC";
                break;
            case 3: //強さ降順
                if (General.SelectedItemType == 7)
                {
                    orderSql = " order by plus+attack DESC";

                }
                else if (General.SelectedItemType == 6)
                {
                    orderSql = " order by skill.id DESC";
                }
                else
                {
                    orderSql = " order by plus+defence DESC";
                }

                break;
            case 4: //強さ昇順
                if (General.SelectedItemType == 7)
                {
                    orderSql = " order by plus+attack ASC";
                }
                else if (General.SelectedItemType == 6)
                {
                    orderSql = " order by skill.id ASC";
                }
                else
                {
                    orderSql = " order by plus+defence ASC";
                }

                break;
            case 5: //レア度降順
                orderSql = " order by rank DESC";
                break;
            case 6: //レア度昇順
                orderSql = " order by rank ASC";
                break;
            case 7: //アイテムid降順
                orderSql = " order by id DESC";
                break;
            case 8: //アイテムid昇順
                orderSql = " order by id ASC";
                break;
        }

        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string sqlQuery = string.Empty;
        string col = string.Empty;



        // Type 0 means none chosen and falls back to weapons (7), so later code sees 7.
        if (General.SelectedItemType == 0)
        {
            General.SelectedItemType = 7;
        }


        // Maps the item type to its column in Hero, which holds the equipped item id for that
        // slot; any other value uses weapon.
        switch (General.SelectedItemType)
        {
            case 1:
                col = "helm";
                break;
            case 2:
                col = "armor";
                break;
            case 3:
                col = "shield";
                break;
            case 4:
                col = "shoes";
                break;
            case 5:
                col = "globe";
                break;
            case 6:
                col = "accesory";
                break;
            case 7:
                col = "weapon";
                break;
            default:
                col = "weapon";
                break;
        }
        itemequip.Clear();
        itemequipHero.Clear();
        // Only heroes with a non-zero entry in that column are read, so the lists hold just the
        // items currently equipped.
        sqlQuery = "select id, " + col + " as e from Hero where " + col + ">0";
        DataTable dt = sqlDB.ExecuteQuery(sqlQuery);
        foreach (DataRow dr in dt.Rows)
        {
            itemequip.Add((int)dr["e"]);
            itemequipHero.Add((int)dr["id"]);
        }

        // Negative types reach the else branch and produce an empty list with max 0.
        if (General.SelectedItemType > 0)
        {
            if (General.SelectedItemType == 7)
            {

                sqlQuery = "SELECT item.id, item.type, item.typeid, item.lv, item.plus, weapon.src, weapon.name,rank, weapon.attack, weapon.wtype, wtype.typename ";
                sqlQuery += "FROM (item INNER JOIN weapon ON item.typeid = weapon.id) INNER JOIN wtype ON weapon.wtype = wtype.id ";
                // Paging uses limit viL and offset (page-1)*viL; with 20 per page, page 3 skips 40
                // rows. The trailing name desc breaks ties in the chosen sort.
                sqlQuery = sqlQuery + "WHERE item.type="
                 + General.SelectedItemType
                 + orderSql + ",name desc limit " + viL + " offset " + ((paL - 1) * viL);



            }
            else
            {
                //武器以外
                col = null;
                switch (General.SelectedItemType)
                {
                    case 1:
                        col = "helm";
                        break;
                    case 2:
                        col = "armor";
                        break;
                    case 3:
                        col = "shield";
                        break;
                    case 4:
                        col = "shoes";
                        break;
                    case 5:
                        col = "globe";
                        break;
                    case 6:
                        col = "accesory";
                        break;
                    case 7:
                        col = "weapon";
                        break;
                }
                // Accessories join item with accesory and skill, and take their shown value from
                // the skill name and skill level instead of lv, plus and rank.
                if (General.SelectedItemType == 6)
                {
                    //アクセ
                    sqlQuery = "SELECT item.id, accesory.name,src, skill.name AS sname, item.skilllv FROM (item INNER JOIN accesory ON item.typeid = accesory.id) INNER JOIN skill ON item.skillid = skill.id " +
                                " WHERE (((item.type)=6))" + orderSql + ",accesory.name desc limit " + viL + " offset " + ((paL - 1) * viL);


                }
                else
                {
                    // Other armour joins the slot table named by col with item on typeid.
                    sqlQuery = "SELECT item.id, name, lv, defence, plus, src,typeid,rank ";
                    sqlQuery = sqlQuery + "FROM " + col + " INNER JOIN item ON " + col + ".id = item.typeid ";

                    sqlQuery = sqlQuery + "WHERE type=" + General.SelectedItemType + orderSql + ",name desc limit " + viL + " offset " + ((paL - 1) * viL);

                }

            }
            // All lists are cleared together before the query so a shorter new page never leaves
            // stale entries at the end.
            itemid.Clear();
            itemLv.Clear();
            itemPlus.Clear();
            itemSrc.Clear();
            itemName.Clear();
            itemNum.Clear();
            itemType.Clear();
            itemrank.Clear();
            itemSkillLv.Clear();
            itemSkillName.Clear();
            dt = sqlDB.ExecuteQuery(sqlQuery);

            int val = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // Accessory rows get placeholder zeros and an empty type for columns the query did
                // not select, keeping every list the same length.
                if (General.SelectedItemType == 6)
                {
                    itemName.Add((string)dr["name"]);
                    itemSkillName.Add((string)dr["sname"]);
                    itemSkillLv.Add((int)dr["skilllv"]);
                    itemLv.Add(0);
                    itemid.Add((int)dr["id"]);
                    itemPlus.Add(0);
                    // The .png extension is stripped because the value later forms a
                    // Resources.Load path, which takes no extension.
                    itemSrc.Add(((string)dr["src"]).Replace(".png", string.Empty));
                    itemrank.Add(0);
                    itemNum.Add(0);
                    itemType.Add(string.Empty);




                }
                else
                {

                    itemLv.Add((int)dr["lv"]);
                    itemid.Add((int)dr["id"]);
                    itemPlus.Add((int)dr["plus"]);
                    itemSrc.Add(((string)dr["src"]).Replace(".png", string.Empty));
                    itemName.Add((string)dr["name"]);
                    itemrank.Add((int)dr["rank"]);
                    if (General.SelectedItemType == 7)
                    {
                        // The displayed strength adds plus to the base value: attack 12 with plus
                        // 3 gives 15. Weapons also keep their type name.
                        itemNum.Add((int)dr["attack"] + (int)dr["plus"]);
                        itemType.Add((string)dr["typename"]);
                    }
                    else
                    {
                        itemNum.Add((int)dr["defence"] + (int)dr["plus"]);
                        itemType.Add(string.Empty);

                    }
                }

                val++;
            }
            // max becomes the number of rows on this page, which may be fewer than the page size
            // on the last page.
            max = val;

        }
        else
        {
            max = 0;
        }

    }

    public static void LoadItemList2()
    {
        // Refills the upgrade panel: existing nodes are destroyed, the lists are reloaded, and one
        // ItemLevelUpNode is created per row, named by index as in attachItem.
        Transform t = GameObject.Find("Canvas/View/content/LvUpContents/ItemUpGrade/Content").transform;
        
        foreach (Transform n in t)
        {
            // Destroy takes effect at the end of the frame, so removing children inside this loop
            // does not disturb the iteration.
            Destroy(n.gameObject);
        }
        itemlistcontroller.LoadItem();
        for (int i = 0; i < itemlistcontroller.max; i++)
        {

            GameObject node = (GameObject)Instantiate(Resources.Load("Prefab/ItemLevelUpNode"));
            node.transform.SetParent(t, false);
            node.name = string.Empty + i;

        }
    }

}
