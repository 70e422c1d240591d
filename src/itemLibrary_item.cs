/*
 * Fills one library row from itemLibraryController's static lists, using the GameObject's name as
 * the index. Start sets the name, the star rank and a stat line that depends on
 * General.SelectedItemType. It loads the icon from Resources under sprite/item/<type>/, and items
 * not yet obtained get a black silhouette.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemLibrary_item : MonoBehaviour {

	[SerializeField]
	Text	ItemName;
	[SerializeField]
	Text	ItemNum;
	[SerializeField]
	Text	rank;
    [SerializeField]
    Image		uiBackground;
	[SerializeField]
	Image		uiIcon;


	// Use this for initialization
	void Start () {

		int num = int.Parse( this.gameObject.name);
		ItemName.text = itemLibraryController.itemName [num];

		rank.text = "★"+itemLibraryController.itemRank[num];
		string str = string.Empty;


		int item = itemLibraryController.itemNum [num];
		string numstr=string.Empty;


		// 9999 is the sentinel LoadItem stores for items not yet obtained.
		if (item == 9999) {
			numstr = "？？？";
		} else {
			numstr = "" + item;

		}
		// Type 7 shows attack, type 6 leaves the line empty, types 1–3 show defence, and types 4–5
		// show search.
		if (General.SelectedItemType == 7) {
			if (Application.systemLanguage == SystemLanguage.Korean) {
				str = "공격력:"+ numstr;

			} else {
				str = "基本攻撃力:" + numstr;
			}
		} else if (General.SelectedItemType == 6) {
		} else if (General.SelectedItemType < 4) {
			if (Application.systemLanguage == SystemLanguage.Korean) {
				str = "방어력:"+ numstr;

			} else {
				str = "基本防御力:" + numstr;
			}
		} else {
			if (Application.systemLanguage == SystemLanguage.Korean) {
				str = "탐색:"+ numstr;

			} else {
				str = "基本探索力:" + numstr;
			}

		}

		string type = null;
				switch (General.SelectedItemType) {
				case 1:
					type = "helm";
					break;
				case 2:
					type = "armor";
					break;
				case 3:
					type = "shield";
					break;
				case 4:
					type = "shoes";
					break;
				case 5:
					type = "globe";
					break;
				case 6:
					type = "accesory";
					break;
				case 7:
					type = "weapon";
					break;
				}
		ItemNum.text = str;




                    // The folder name comes from the same category-to-table mapping that LoadItem
                    // uses.
                    string src = "sprite/item/"+type+"/"+ itemLibraryController.itemSprite[num];



                    uiIcon.sprite = Resources.Load<Sprite>(src);












		if (itemLibraryController.itemGet [num] == 0) {
			// RGB 0,0,0 with alpha 1 keeps the icon's shape but blacks it out.
			uiIcon.color = new Color(0,0,0);
		}
	}

	public void Update(){

	}

}
