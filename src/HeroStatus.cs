/*
 * Handles the buttons on the hero status screen. Return picks where to go from
 * General.PartyToHeroStatus and the active scene. ChangeWeapon turns the slot object's name into
 * an item type code and opens the item list. ReleaseWeapon clears the slot in the database and
 * reloads the hero scene with return flags set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HeroStatus : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // On Android the hardware back key arrives as Escape, so it triggers the same path as the
        // return button.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            Return();
        }
    }

    public void Return()
    {
        // This flag is set when the status was opened from the party screen; it is reset before
        // going back there.
        if (General.PartyToHeroStatus == 1)
        {
            //パーティ画面からのステータス表示時の戻る処理
            General.PartyToHeroStatus = 0;
            FadeManager.Instance.LoadLevel("party", 0.1f);
        }
        else if (SceneManager.GetActiveScene().name == "hero" && General.PartyToHeroStatus == 0)
        {
            // In the hero scene the status panel is an inline child, StatusContents, so the view
            // is slid back and the panel is destroyed instead of changing scene.
            GameObject.Find("tutorial_main").GetComponent<tutorialButtonShowHide>().showStatus = 0;
            //内部表示のステータスの場合は表示を初期状態に戻して削除
            GameObject content = GameObject.Find("Canvas/View/content");
            //右へ移動
            iTween.MoveTo(content, iTween.Hash("x", 0, "time", 0.3f));
            Destroy(GameObject.Find("Canvas/View/content/StatusContents"));
        }
        else
        {
            FadeManager.Instance.ReturnLevel(0.2f);
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");

    }
    public void ChangeWeapon()
    {
        int type = 0;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");

        // The button's own object name picks the slot. These codes match the cases ItemEquip uses
        // to choose a hero column, for example 7 for weapon and 1 for helm. An unmatched name
        // leaves the type at 0.
        switch (transform.name)
        {
            case "Weapon":
                type = 7;
                break;
            case "Shield":
                type = 3;
                break;
            case "Armor":
                type = 2;
                break;
            case "Head":
                type = 1;
                break;
            case "Globe":
                type = 5;
                break;
            case "Shoes":
                type = 4;
                break;
            case "Accesory":
                type = 6;
                break;
        }

        General.SelectedItemType = type;
        FadeManager.Instance.LoadLevel("ItemList", 0.1f);
    }

    public void ReleaseWeapon(int type)
    {


        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string sql = "select * from hero where id=" + General.SelectedHero;
        DataTable dataTable = sqlDB.ExecuteQuery(sql);
        int id = 0;
        string fieldname = string.Empty;
        foreach (DataRow dr in dataTable.Rows)
        {
            // The slot again comes from the object name; the Head object maps to the Helm column.
            switch (transform.name)
            {
                case "Weapon":
                    id = (int)dr["Weapon"];
                    fieldname = "Weapon";
                    break;
                case "Shield":
                    id = (int)dr["Shield"];
                    fieldname = "Shield";
                    break;
                case "Armor":
                    id = (int)dr["Armor"];
                    fieldname = "Armor";
                    break;
                case "Head":
                    id = (int)dr["Helm"];
                    fieldname = "Helm";
                    break;
                case "Globe":
                    id = (int)dr["Globe"];
                    fieldname = "Globe";
                    break;
                case "Shoes":
                    id = (int)dr["Shoes"];
                    fieldname = "Shoes";
                    break;
                case "Accesory":
                    id = (int)dr["Accesory"];
                    fieldname = "Accesory";
                    break;
            }
        }
        //所持アイテムの装備者IDを「装備者なし」に変更
        sql = "update item set equip=0 where id=" + id;
        sqlDB.ExecuteQuery(sql);
        //現在の装備を無しに変更
        sql = "update hero set " + fieldname + "=0 where id=" + General.SelectedHero;
        sqlDB.ExecuteQuery(sql);


        // Both flags are set before the hero scene loads so that scene can restore the status
        // view.
        General.ReturnView = 1;
        General.StatusReturn = 1;
        FadeManager.Instance.LoadLevel("hero", 0.1f);
    }
}
