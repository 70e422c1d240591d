/*
 * Fills one row of the item list from itemlistcontroller's static lists, using the row's
 * GameObject name as the index. Start builds the name, rank, value text and icon. It chooses
 * between a select button and sell controls based on the scene the player came from, and marks
 * items that a hero has equipped. Update counts the sell toggles that are on across the whole
 * scene and relabels the shared sell-all button to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemliste_item : MonoBehaviour
{
    [SerializeField]
    Text ItemName;
    [SerializeField]
    Text ItemNum;
    [SerializeField]
    Text id;
    [SerializeField]
    Text equip;
    [SerializeField]
    Text rank;
    [SerializeField]
    Text sellMoney;
    [SerializeField]
    Text tcount;
    [SerializeField]
    Text equipheroid;
    [SerializeField]
    Button btn;
    [SerializeField]
    Button btnSell;
    [SerializeField]
    Image uiBackground;
    [SerializeField]
    Image uiIcon;
    [SerializeField]
    Image EquipHero;
    [SerializeField]
    Toggle tglSell;

    // Use this for initialization
    void Start()
    {
        // The name was set to the row index when the row was created, so it must parse to a valid
        // index into the lists.
        int itemNumber = int.Parse(this.gameObject.name);

        // Accessories have no level, so their name is shown without one.
        if (General.SelectedItemType == 6)
        {
            ItemName.text = itemlistcontroller.itemName[itemNumber];
        }
        else
        {
            ItemName.text = itemlistcontroller.itemName[itemNumber] + " Lv" + itemlistcontroller.itemLv[itemNumber];
        }

        // Accessories store rank 0, so they show ★0.
        rank.text = "★" + itemlistcontroller.itemrank[itemNumber];





        string itemNumStr = string.Empty;

        // The value label depends on type: 7 shows attack, 6 skill name and level, 1 to 3 defence,
        // and 4 or 5 search power. A Korean system language picks the Korean text and any other
        // language the Japanese.
        if (General.SelectedItemType == 7)
        {

            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                itemNumStr = "공격력:" + itemlistcontroller.itemNum[itemNumber];
            }
            else
            {
                itemNumStr = "攻撃力:" + itemlistcontroller.itemNum[itemNumber];
            }

        }
        else if (General.SelectedItemType == 6)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                itemNumStr = "스킬:" + itemlistcontroller.itemSkillName[itemNumber] + " Lv:" + itemlistcontroller.itemSkillLv[itemNumber];

            }
            else
            {
                itemNumStr = "スキル:" + itemlistcontroller.itemSkillName[itemNumber] + " Lv:" + itemlistcontroller.itemSkillLv[itemNumber];
            }

        }
        else if (General.SelectedItemType < 4)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                itemNumStr = "방어력:" + itemlistcontroller.itemNum[itemNumber];
            }
            else
            {
                itemNumStr = "防御力:" + itemlistcontroller.itemNum[itemNumber];
            }
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                itemNumStr = "탐색:" + itemlistcontroller.itemNum[itemNumber];
            }
            else
            {
                itemNumStr = "探索力:" + itemlistcontroller.itemNum[itemNumber];
            }

        }
        string atype = null;
        // atype names the sprite folder for this item type, used when loading the icon.
        switch (General.SelectedItemType)
        {
            case 1:
                atype = "helm";
                break;
            case 2:
                atype = "armor";
                break;
            case 3:
                atype = "shield";
                break;
            case 4:
                atype = "shoes";
                break;
            case 5:
                atype = "globe";
                break;
            case 6:
                atype = "accesory";
                break;
            case 7:
                atype = "weapon";
                break;
        }
        id.text = string.Empty + itemlistcontroller.itemid[itemNumber];
        equip.text = string.Empty;

        string prevScene = string.Empty;
        if (SceneChangeList.SceneChangeArray.Count == 0)
        {
            prevScene = "ETC";
        }
        else
        {
            prevScene = SceneChangeList.SceneChangeArray[SceneChangeList.SceneChangeArray.Count - 1];
        }
        // Sale price is (rank+1)*50 + level*100; rank 3 and level 2 give 200+200 = 400. For
        // accessories both are 0, giving 50.
        System.Numerics.BigInteger sellMn = (((itemlistcontroller.itemrank[itemNumber] + 1) * 50) + (itemlistcontroller.itemLv[itemNumber] * 100));

        // Opened from ETC or ItemList, the row is in sell mode; elsewhere it is in select mode
        // with all sell controls hidden.
        if (prevScene == "ETC" || prevScene == "ItemList")
        {

            btn.gameObject.SetActive(false);
            btnSell.gameObject.SetActive(true);
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                itemNumStr = itemNumStr + "  매각액:" + General.StringFormat(sellMn);
            }
            else
            {
                itemNumStr = itemNumStr + "  売却額：" + General.StringFormat(sellMn);

            }
            // The raw price is kept unformatted in this text, separately from the formatted one in
            // the label.
            sellMoney.text = string.Empty + sellMn;


        }
        else
        {

            btn.gameObject.SetActive(true);
            btnSell.gameObject.SetActive(false);
            tglSell.gameObject.SetActive(false);
        }

        // View type 3 hides the select button even in select mode.
        if (General.ItemListViewType == 3)
        {
            btn.gameObject.SetActive(false);
            equip.text = string.Empty;
        }

        EquipHero.gameObject.SetActive(false);
        // Looks the item id up among the equipped ids loaded for this type. On a match, the sell
        // controls are hidden so an equipped item can't be sold from this row, the hero's portrait
        // at index heroId-1 is shown, and the loop stops.
        for (int n = 0; n < itemlistcontroller.itemequip.Count; n++)
        {
            if (itemlistcontroller.itemid[itemNumber] == itemlistcontroller.itemequip[n])
            {
                tglSell.gameObject.SetActive(false);
                btnSell.gameObject.SetActive(false);
                EquipHero.gameObject.SetActive(true);
                equipheroid.text = string.Empty + itemlistcontroller.itemequipHero[n];

                //Heroの画像を探して、Imgに設定っと。
                EquipHero.sprite = General.heros[(itemlistcontroller.itemequipHero[n] - 1), 0];

                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    equip.text = "사용중";
                }
                else
                {
                    equip.text = "装備中";
                }
                break;

            }


            // Reached only for non-matching entries, so the portrait stays hidden until a match is
            // found.
            EquipHero.gameObject.SetActive(false);
        }

        tcount.text = string.Empty + itemNumber;
        ItemNum.text = itemNumStr;

        // Path is sprite/item/<type folder>/<src without .png>.
        uiIcon.sprite = Resources.Load<Sprite>("sprite/item/" + atype + "/" + itemlistcontroller.itemSrc[itemNumber]);

    }

    public void Update()
    {
        int cnt = 0;
        // Every row runs this each frame and counts toggles across the scene, not just its own, so
        // all rows agree on the label: with any sell toggle on it reads as selling the selection,
        // otherwise as bulk selling.
        GameObject[] sellToggles = GameObject.FindGameObjectsWithTag("ItemListSellToggle");
        foreach (GameObject go in sellToggles)
        {
            if (go.GetComponent<Toggle>().isOn)
                cnt++;

        }
        if (cnt > 0)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                GameObject.Find("Canvas/Panel/btnSell_All/Text").GetComponent<Text>().text = "선택한 아이템을 판매";
            }
            else
            {
                GameObject.Find("Canvas/Panel/btnSell_All/Text").GetComponent<Text>().text = "選択したアイテムを売る";
            }
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                GameObject.Find("Canvas/Panel/btnSell_All/Text").GetComponent<Text>().text = "도매 많이";
            }
            else
            {
                GameObject.Find("Canvas/Panel/btnSell_All/Text").GetComponent<Text>().text = "まとめ売り";
            }
        }
    }

}
