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
        var Text = int.Parse(transform.name);

        string wpn;
        string ebe;

        switch (QuestGetItemContoller.itemTypeNum[Text])
        {
            case 1:
                wpn = "helm";
                ebe = "頭";
                break;
            case 2:
                wpn = "armor";
                ebe = "鎧";
                break;
            case 3:
                wpn = "shield";
                ebe = "盾";
                break;
            case 4:
                wpn = "shoes";
                ebe = "足";
                break;
            case 5:
                wpn = "globe";
                ebe = "手";
                break;
            case 6:
                wpn = "accesory";
                ebe = "装飾";
                break;
            case 7:
                wpn = "weapon";
                ebe = "武器";
                break;
            default:
                wpn = null;
                ebe = null;
                break;
                
        }
        var panel = GameObject.Find("Canvas/Panel/Panel/Scroll Content/Item/Button");

        var txt = "【" + ebe + "】" + QuestGetItemContoller.itemName[Text] + "Lv:1";
        ItemName.text = txt;
        var txt2 = string.Empty;
        if (QuestGetItemContoller.itemTypeNum[Text] == 7)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                txt2 = "공격력:" + QuestGetItemContoller.itemNum[Text];
            }
            else
            {
                txt2 = "攻撃力:" + QuestGetItemContoller.itemNum[Text];
            }
        }
        else if (QuestGetItemContoller.itemTypeNum[Text] == 6)
        {
            var sql = "select * from skill where id=" + QuestGetItemContoller.itemSkillID[Text];
            var dataBaseITEM = new SqliteDatabase("GameMaster.db");
            var dataTableITEM = dataBaseITEM.ExecuteQuery(sql);

            var SkillName = string.Empty;

            foreach (DataRow rowITEM in dataTableITEM.Rows)
            {
                SkillName = (string)rowITEM["name"];
            }

            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                txt2 = "스킬:" + SkillName + " Lv:" + QuestGetItemContoller.itemSkillLV[Text];
            }
            else
            {
                txt2 = "スキル:" + SkillName + " Lv:" + QuestGetItemContoller.itemSkillLV[Text];
            }
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                txt2 = "방어력:" + QuestGetItemContoller.itemNum[Text];
            }
            else
            {
                txt2 = "防御力:" + QuestGetItemContoller.itemNum[Text];
            }
        }

        var txtrank = "★" + QuestGetItemContoller.itemRank[Text];
        rank.text = txtrank;

        ItemNum.text = txt2;
        var txt3 = string.Empty + QuestGetItemContoller.itemid[Text];
        id.text = txt3;
        var ImageSource = "sprite/item/" + wpn + "/" + QuestGetItemContoller.itemSrc[Text];

		uiIcon.sprite = Resources.Load<Sprite>(ImageSource);
	}
}
