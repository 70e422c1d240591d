/*
 * Levels up one equipment item shown in a list row, whose parent object is named with its index
 * into itemlistcontroller's static arrays. itemUp10 reads a repeat count from the active
 * multiplier toggle. On each repeat it checks the level cap, pays the cost read back from the
 * TextGold label, calls up to raise the stats and write them to the item table, and calls Refresh
 * to redraw the row and the next cost. Refresh has to follow each up, because the next cost is
 * parsed from the label it writes. After any purchase it plays a sound, spawns an effect and saves
 * prefs.
 */
using UnityEngine;
using System.Linq;
using BigInteger = System.Numerics.BigInteger;
using UnityEngine.UI;

//btnレベルアップで呼び出し
public class itemLevelUp : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        Refresh();



    }


    // Update is called once per frame
    void Update()
    {


    }

	public void itemUp() {


		itemUp10 ();





	}

    public void itemUp10()
    {
		var toggleGroup =GameObject.Find ("Canvas/View/content/LvUpContents/Magni/magnification/Toggle1").GetComponent<ToggleGroup>();

		// The Label text of the first active toggle sets the count, and any label not matched
		// below counts as 100. First() throws if no toggle is active.
		var str = toggleGroup.ActiveToggles ().First ().GetComponentsInChildren<Text> ().First (t => t.name == "Label").text;
		int count = 0;
		switch (str) {
		case "×1":
			count = 1;
			break;
		case "×10":
			count = 10;
			break;
		case "×25":
			count = 25;
			break;
		default:
			count = 100;
			break;
		}
      
        GameObject BaseObj = gameObject.transform.parent.gameObject;
  
        bool sound = false;
  

		for (var i = 0; i < count; i++) {

			int num = int.Parse(this.transform.parent.name);
			int lv = itemlistcontroller.itemLv [num];
			// The level cap is 99 + 10 × Dimengeion, so a Dimengeion of 2 gives 119.
			if (lv >= (99 + General.Dimengeion * 10)) {

				break;
			}
  

			// This is the raw integer that Refresh writes into TextGold, so it is the price of the
			// item's current level.
			BigInteger gold = new BigInteger (BaseObj.transform.FindChild ("TextGold").GetComponent<Text> ().text);
			// A failed purchase changes nothing, so every later iteration fails the same check.
			if (General.Money >= gold) {

				General.AddMoney (-gold);

				up ();
				Refresh ();
				sound = true;
			}
		}
      
        if (sound)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_equip");
            Effect();
            Refresh();




            General.SavePrefs();


   
        }
    }

    private void up()
    {

        int num = int.Parse(this.transform.parent.name);
        int lv = itemlistcontroller.itemLv[num];

        lv++;

        itemlistcontroller.itemLv[num] = lv;
        // Each level adds rank + 1 to both plus and num, so a rank 3 item gains 4 per level.
        itemlistcontroller.itemPlus[num] +=  itemlistcontroller.itemrank[num]+1;
        itemlistcontroller.itemNum[num] += itemlistcontroller.itemrank[num] + 1;


        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        // Only lv and plus are written to the item row. itemNum changes only in memory.
        string sqlQuery = "update item set lv=" + lv + ",plus=" + itemlistcontroller.itemPlus[num] + " where id=" + itemlistcontroller.itemid[num];
        sqlDB.ExecuteQuery(sqlQuery);
    



    }

    private void Effect()
    {
        GameObject BaseObj = gameObject.transform.parent.gameObject;
        Image itemImages = BaseObj.transform.FindChild("Image").GetComponent<Image>();



        //スクロール以下なのでUIでの表示にする。（パーティクル最前面表示のため）




        GameObject obj = Instantiate(Resources.Load("Prefab/effect_LvUP"), new Vector3(0, 0), Quaternion.identity) as GameObject;
        // Parenting with worldPositionStays false places the effect under the item image on the
        // UI.
        obj.transform.SetParent(itemImages.transform, false);



    }

    private void Refresh()
    {

        GameObject BaseObj = gameObject.transform.parent.gameObject;
    
        int num = int.Parse(BaseObj.transform.name);






        BaseObj.transform.FindChild("Text").GetComponent<Text>().text = itemlistcontroller.itemName[num] + " Lv" + itemlistcontroller.itemLv[num] + " (Max:" + (99 + General.Dimengeion * 10) + ")";


        string text = string.Empty;

        // Type 7 shows attack, type 6 shows only a skill label, and every other type shows
        // defence. The text is Korean or Japanese, chosen by system language.
        if (General.SelectedItemType == 7)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                text = "공격력:"+itemlistcontroller.itemNum[num];
               

            }
            else
            {
                text = "攻撃力:"+itemlistcontroller.itemNum[num];
            }
        }
        else if (General.SelectedItemType==6)
        {

            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                text = "스킬:";


            }
            else
            {
                text = "スキル:";
            }

        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                text = "방어력:" + itemlistcontroller.itemNum[num];


            }
            else
            {
                text = "防御力:" + itemlistcontroller.itemNum[num];
            }



        }

        BaseObj.transform.FindChild("TextDesc").GetComponent<Text>().text = text;




        // Both labels use General.roop(500, lv, 1.2f). LvlGold holds the formatted text for
        // display, and TextGold holds the plain digits that itemUp10 parses.
        BaseObj.transform.FindChild("LvlGold").GetComponent<Text>().text = "Gold:"+General.StringFormat(General.roop(new BigInteger("500"), itemlistcontroller.itemLv[num], 1.2f));

        BaseObj.transform.FindChild("TextGold").GetComponent<Text>().text = "" + General.roop(new BigInteger("500"), itemlistcontroller.itemLv[num], 1.2f);

        //ヒーローに装備してる場合HPだの何だの更新








        try
        {
            // The EquipHero sprite's name is taken as a hero id. A missing child or a non-numeric
            // name throws, and the empty catch skips the hero update.
            int heroid = int.Parse(BaseObj.transform.FindChild("EquipHero").GetComponent<Image>().sprite.name);


            if(heroid > 0)
            {
                HeroStatusClass.UpdateStatus(heroid);
            }
        }
        catch
        { }



    }






}
