/*
 * Holds the handlers for the buttons on an item list row: equip, sell one item, and sell the
 * checked items. Equip reads the row's equipid; if another hero holds the item it asks for
 * confirmation and goes through equip_release, otherwise it equips directly. Both paths map
 * General.SelectedItemType (1 helm through 7 weapon) to a Hero column and free the item now in
 * that slot. They then write the new item ID to the selected hero, record that hero as the item's
 * owner and return. The selling handlers build Prefab/Dialog under Canvas and fill
 * itemlistcontroller.sellIds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Data;
using BigInteger = System.Numerics.BigInteger;

public class ItemEquip : MonoBehaviour
{
    /// <summary>
    /// Set by ItemSell from the row's id text.
    /// </summary>
    int sellid = 0;


    void Start()
    {
    }

    void Update()
    {
    }
    //装備外す
    void equip_release(int heroid)
    {
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string cname = string.Empty;
        switch (General.SelectedItemType)
        {
            case 1:
                cname = "helm";
                break;
            case 2:
                cname = "armor";
                break;
            case 3:
                cname = "shield";
                break;
            case 4:
                cname = "shoes";
                break;
            case 5:
                cname = "globe";
                break;
            case 6:
                cname = "accesory";
                break;
            case 7:
                cname = "weapon";
                break;
        }
        // heroid is the current owner taken from the row, so the item is first removed from that
        // hero's slot.
        string sql = "update Hero set " + cname + "=0 where id=" + heroid;
        sqlDB.ExecuteQuery(sql);
        //装備を変更
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_equip");
        //一覧からIDを取得
        Text it = transform.parent.FindChild("id").GetComponent<Text>();
        //装備外し
        sql = "select " + cname + " as e from hero where id=" + General.SelectedHero;
        DataTable dataTable = sqlDB.ExecuteQuery(sql);
        int itemid = 0;
        // The last row read gives the item the selected hero wears in this slot; with no rows it
        // stays 0.
        foreach (DataRow dr in dataTable.Rows)
        {
            itemid = (int)dr["e"];
        }
        //所持アイテムの装備者IDを「装備者なし」に変更
        sql = "update item set equip=0 where id=" + itemid;
        sqlDB.ExecuteQuery(sql);
        // The order matters: the previous item loses its owner, then the hero takes the row's
        // item, then the item records its new owner.
        sql = "update Hero set ";
        sql = sql + cname + "=" + it.text;
        sql = sql + " where id=" + General.SelectedHero;
        sqlDB.ExecuteQuery(sql);
        //所持アイテムの装備者IDを変更
        sql = "update item set equip=" + General.SelectedHero + " where id=" + it.text;
        sqlDB.ExecuteQuery(sql);

        General.ReturnView = 1;
        General.StatusReturn = 1;
        FadeManager.Instance.ReturnLevel(0.2f);

    }//装備外す

    void EquipItem()
    {

    }
    //装備する
    public void Equip()
    {
        // A value above 0 means another hero already wears this item; int.Parse throws if the text
        // is not a number.
        int heroid = int.Parse(this.gameObject.transform.parent.FindChild("equipid").GetComponent<Text>().text);
        if (heroid > 0)
        {
            DialogManager.Instance.SetLabel("はい", "いいえ", "閉じる");
            // The callback only acts on yes; no leaves the database unchanged.
            DialogManager.Instance.ShowSelectDialog("他の勇者が装備しているアイテムです。装備しますか？\n(装備していた勇者の装備は外れますので注意)", result =>
            {

                if (result)
                {
                    equip_release(heroid);
                }
                else if (!result)
                {
                    return;
                }
            });
        }
        else
        {
            //装備を変更
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_equip");
            string cname = string.Empty;
            switch (General.SelectedItemType)
            {
                case 1:
                    cname = "helm";
                    break;
                case 2:
                    cname = "armor";
                    break;
                case 3:
                    cname = "shield";
                    break;
                case 4:
                    cname = "shoes";
                    break;
                case 5:
                    cname = "globe";
                    break;
                case 6:
                    cname = "accesory";
                    break;
                case 7:
                    cname = "weapon";
                    break;
            }
            //一覧からIDを取得
            Text it = transform.parent.FindChild("id").GetComponent<Text>();
            //SQLiteを開く
            SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
            //装備外し
            string sql = "select " + cname + " as e from hero where id=" + General.SelectedHero;
            DataTable dataTable = sqlDB.ExecuteQuery(sql);
            int id = 0;
            foreach (DataRow dr in dataTable.Rows)
            {
                id = (int)dr["e"];
            }
            //所持アイテムの装備者IDを「装備者なし」に変更
            sql = "update item set equip=0 where id=" + id;
            sqlDB.ExecuteQuery(sql);
            sql = "update Hero set ";
            sql = sql + cname + "=" + it.text;
            sql = sql + " where id=" + General.SelectedHero;
            sqlDB.ExecuteQuery(sql);
            //所持アイテムの装備者IDを変更
            sql = "update item set equip=" + General.SelectedHero + " where id=" + it.text;
            sqlDB.ExecuteQuery(sql);

            General.ReturnView = 1;
            General.StatusReturn = 1;
            FadeManager.Instance.ReturnLevel(0.2f);
        }
    }
    //売却
    public void ItemSell()
    {
        //IDの呼び出し
        GameObject dl = Instantiate(Resources.Load("Prefab/Dialog")) as GameObject;
        //親を4Kキャンバスにする
        dl.transform.SetParent(GameObject.Find("Canvas").transform);
        // These three lines reset the RectTransform after reparenting: zero position and size
        // delta, and unit scale.
        dl.GetComponent<RectTransform>().position = new Vector3(0, 0, 0);
        dl.GetComponent<RectTransform>().sizeDelta = new Vector3(0, 0, 0);
        dl.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        sellid = int.Parse(gameObject.transform.parent.FindChild("id").GetComponent<Text>().text);
        // Clearing first makes the shared list hold only this one item.
        itemlistcontroller.sellIds.Clear();
        itemlistcontroller.sellIds.Add(sellid);
        Debug.Log("sellid:" + sellid);
        dl.transform.FindChild("Image").GetComponent<Image>().sprite = transform.parent.FindChild("icon").GetComponent<Image>().sprite;
        dl.transform.FindChild("sellName").GetComponent<Text>().text = transform.parent.FindChild("Text").GetComponent<Text>().text;
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            // The row's sellMoney text is parsed as a BigInteger and formatted by
            // General.StringFormat, then G is added. Korean system languages get Korean text, and
            // all others get Japanese.
            dl.transform.FindChild("Text").GetComponent<Text>().text = General.StringFormat(new BigInteger(transform.parent.FindChild("sellMoney").GetComponent<Text>().text)) + "G\n에서 판매합니다. 하시겠습니까?";
        }
        else
        {
            dl.transform.FindChild("Text").GetComponent<Text>().text = General.StringFormat(new BigInteger(transform.parent.FindChild("sellMoney").GetComponent<Text>().text)) + "G\nで売却します。よろしいですか？";
        }
        // The item ID and unformatted price are copied into the dialog's own text fields.
        dl.transform.FindChild("itemID").GetComponent<Text>().text = transform.parent.FindChild("id").GetComponent<Text>().text;
        dl.transform.FindChild("sellMoney").GetComponent<Text>().text = transform.parent.FindChild("sellMoney").GetComponent<Text>().text;
        dl.name = "sellDialog";
    }//売却開始

    public void sellCancel()
    {

    }

    public void sellOK()
    {

    }

    //一括売却
    public void sell_All()
    {
        int toggleCount = 0;
        GameObject obj = null;
        //チェックされている物をすべて売却する
        List<BigInteger> sm = new List<BigInteger>();
        itemlistcontroller.sellIds.Clear();
        // Rows are found by names 0, 1, 2 and so on under Scroll Content, one for each entry in
        // itemlistcontroller.itemid.
        for (int i = 0; i < itemlistcontroller.itemid.Count; i++)
        {
            obj = GameObject.Find("Canvas/Panel/Panel/Scroll Content/" + i);
            if (obj.transform.FindChild("ToggleSell").GetComponent<Toggle>().isOn)
            {
                toggleCount++;
                sm.Add(new BigInteger(obj.transform.FindChild("sellMoney").GetComponent<Text>().text));
                itemlistcontroller.sellIds.Add(int.Parse(obj.transform.FindChild("id").GetComponent<Text>().text));
            }
        }
        // With nothing checked, a separate sell_all_dialog scene is added instead of the confirm
        // dialog.
        if (toggleCount == 0)
        {
            FadeManager.Instance.LoadAddLevel("sell_all_dialog", 0.2f);
        }
        else
        {
            //リストから売却金額を抽出する
            BigInteger gtotal = new BigInteger("0");
            // The checked prices are summed; for example, 120 and 80 give a total of 200.
            for (int i = 0; i < sm.Count; i++)
            {
                gtotal = gtotal + sm[i];
            }
            GameObject dl = Instantiate(Resources.Load("Prefab/Dialog")) as GameObject;
            //親を4Kキャンバスにする
            dl.transform.SetParent(GameObject.Find("Canvas").transform);
            dl.GetComponent<RectTransform>().position = new Vector3(0, 0, 0);
            dl.GetComponent<RectTransform>().sizeDelta = new Vector3(0, 0, 0);
            dl.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Alpha 0 makes the dialog's icon fully transparent, since a batch sale has no single
            // item picture.
            dl.transform.FindChild("Image").GetComponent<Image>().color = new Color(255, 255, 255, 0);
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                dl.transform.FindChild("sellName").GetComponent<Text>().text = toggleCount + " 개의 아이템 선택";
                dl.transform.FindChild("Text").GetComponent<Text>().text = "合計" + General.StringFormat(gtotal) + "G\n에서 판매합니다. 하시겠습니까?";
            }
            else
            {
                dl.transform.FindChild("sellName").GetComponent<Text>().text = toggleCount + " 個のアイテムを選択";
                dl.transform.FindChild("Text").GetComponent<Text>().text = "合計" + General.StringFormat(gtotal) + "G\nで売却します。よろしいですか？";
            }
            // The total is stored as its plain decimal string, unformatted.
            dl.transform.FindChild("sellMoney").GetComponent<Text>().text = string.Empty + gtotal;
            dl.name = "sellDialog";
        }
    }
}
