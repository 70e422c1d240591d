/*
 * Fills one row of the quest loot list. The row's GameObject name is its index into
 * QuestGetItemContoller's static parallel lists, which the controller fills before cloning and
 * naming the rows. The type number picks the slot label and the sprite folder. Weapons show
 * attack, accessories show the skill name looked up in GameMaster.db with its level, and other
 * types show defence.
 */
using UnityEngine;
using UnityEngine.UI;


public class QuestGetItem : MonoBehaviour {

    [SerializeField]
    private Text ItemName;
    [SerializeField]
    private Text ItemNum;
    [SerializeField]
    private Text id;
    [SerializeField]
    private Text rank;

    [SerializeField]
    private Image uiIcon;

    void Start () {
        // The name must parse as an integer; the controller sets it to the row's index when it
        // clones the row.
        var itemNumber = int.Parse(transform.name);

        string type;
        string slotName;

        // Types 1 to 7 use the same numbering the controller rolls.
        switch (QuestGetItemContoller.itemTypeNum[itemNumber])
        {
            case 1:
                type = "helm";
                slotName = "頭";
                break;
            case 2:
                type = "armor";
                slotName = "鎧";
                break;
            case 3:
                type = "shield";
                slotName = "盾";
                break;
            case 4:
                type = "shoes";
                slotName = "足";
                break;
            case 5:
                type = "globe";
                slotName = "手";
                break;
            case 6:
                type = "accesory";
                slotName = "装飾";
                break;
            case 7:
                type = "weapon";
                slotName = "武器";
                break;
            // For any other type, the label brackets are left empty and the sprite path gets an
            // empty folder segment.
            default:
                type = null;
                slotName = null;
                break;
                
        }

        // Level 1 is always shown, which matches the lv value of 1 the controller inserts.
        ItemName.text = "【" + slotName + "】" + QuestGetItemContoller.itemName[itemNumber] + "Lv:1";
        var itemNumStr = string.Empty;
        // The stat line depends on the type: 7 shows attack, 6 shows skill and level, and all
        // others show defence.
        if (QuestGetItemContoller.itemTypeNum[itemNumber] == 7)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                itemNumStr = "공격력:" + QuestGetItemContoller.itemNum[itemNumber];
            }
            else
            {
                itemNumStr = "攻撃力:" + QuestGetItemContoller.itemNum[itemNumber];
            }
        }
        else if (QuestGetItemContoller.itemTypeNum[itemNumber] == 6)
        {
            // The skill id comes from the controller's roll. If several rows match, the last name
            // wins; with no row, the name stays empty.
            var sql = "select * from skill where id=" + QuestGetItemContoller.itemSkillID[itemNumber];
            var dataBaseITEM = new SqliteDatabase("GameMaster.db");
            var dataTableITEM = dataBaseITEM.ExecuteQuery(sql);

            var SkillName = string.Empty;

            foreach (DataRow rowITEM in dataTableITEM.Rows)
            {
                SkillName = (string)rowITEM["name"];
            }

            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                itemNumStr = "스킬:" + SkillName + " Lv:" + QuestGetItemContoller.itemSkillLV[itemNumber];
            }
            else
            {
                itemNumStr = "スキル:" + SkillName + " Lv:" + QuestGetItemContoller.itemSkillLV[itemNumber];
            }
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                itemNumStr = "방어력:" + QuestGetItemContoller.itemNum[itemNumber];
            }
            else
            {
                itemNumStr = "防御力:" + QuestGetItemContoller.itemNum[itemNumber];
            }
        }

        // The rank comes from the chosen item's own rank column.
        rank.text = "★" + QuestGetItemContoller.itemRank[itemNumber];

        ItemNum.text = itemNumStr;
        id.text = string.Empty + QuestGetItemContoller.itemid[itemNumber];
        // itemSrc already has ".png" removed by the controller, since Resources.Load takes a path
        // without an extension.
        var ImageSource = "sprite/item/" + type + "/" + QuestGetItemContoller.itemSrc[itemNumber];

		uiIcon.sprite = Resources.Load<Sprite>(ImageSource);
	}
}
