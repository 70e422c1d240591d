/*
 * Handles selling items. sellOK deletes each id in itemlistcontroller.sellIds from the item table,
 * credits the amount shown in the dialog's sellMoney label and reloads itemList. sellOK_All builds
 * filters from the RankBox and TypeBox combo boxes, prices each unequipped item that matches, and
 * deletes those items. Half a second later Msg credits the total and shows a message panel.
 * CreateType and CreateQuery build the join between a category table and item.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;
using System.Collections.Generic;

public class itemSellDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void sellOK(){

        GameObject BaseObj = GameObject.Find("Canvas/sellDialog");
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");

		for (int i = 0; i < itemlistcontroller.sellIds.Count; i++) {
			Debug.Log ("sell id:"+itemlistcontroller.sellIds [i]);
			string sqlQuery = "delete from item where id="+itemlistcontroller.sellIds[i];
			sqlDB.ExecuteQuery (sqlQuery);
		}

		// The payout is the number shown in the dialog, parsed from its label text.
		BigInteger money = new BigInteger (BaseObj.transform.Find ("sellMoney").GetComponent<Text> ().text);
      
        General.AddMoney(money);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");
        FadeManager.Instance.LoadLevel("itemList", 0f);
    }

	public void sellCancel(){

		Destroy (GameObject.Find ("Canvas/sellDialog"));
    
	}

	public void sellOK_All(){
        //まとめて売る

        int rank= this.gameObject.transform.parent.FindChild ("RankBox").GetComponent<ComboBox> ().SelectedIndex;
		int type= this.gameObject.transform.parent.FindChild ("TypeBox").GetComponent<ComboBox> ().SelectedIndex;
		// Combo index 6 becomes weapon type 7, and index 0 means every type.
		if (type == 6) {
			type = 7;
		}
		string typeWhere = string.Empty;
		if (type == 0) {
			typeWhere = string.Empty;
		} else {
			typeWhere = " item.type="+type;
		}



		Debug.Log ("rank;"+rank+" type;"+type);

		string rankWhere=string.Empty;
		// Rank index n keeps items with rank below n + 1, so index 2 gives rank<3. Index 10 drops
		// the rank filter.
		switch (rank) {
		case 0:
			rankWhere = " and rank<1";
			break;
		case 1:
			rankWhere = " and rank<2";
			break;
		case 2:
			rankWhere = " and rank<3";
			break;
		case 3:
			rankWhere = " and rank<4";
			break;
		case 4:
			rankWhere = " and rank<5";
			break;
		case 5:
			rankWhere = " and rank<6";
			break;
		case 6:
			rankWhere = " and rank<7";
			break;
		case 7:
			rankWhere = " and rank<8";
			break;
		case 8:
			rankWhere = " and rank<9";
			break;
		case 9:
			rankWhere = " and rank<10";
			break;
		case 10:
			rankWhere = string.Empty;
			break;


		}


		//計算
		BigInteger sell = 0;
		SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
		if (type == 0) {
			//全部
			for (int i = 1; i <= 7; i++) {
				// Runs types 1–5 and 7, leaving out category 6.
				if (i != 6) {
					string query = CreateQuery (i,0) + "WHERE equip=0 and item.type = " + i + rankWhere;

					DataTable table_id = sqlDB.ExecuteQuery (query);

					Debug.Log ("select sq;"+query);

					foreach (DataRow row_id in table_id.Rows) {
						// Each item is worth rank × 50 + roop(250, lv, 1.2f), so a rank 3 item
						// adds 150 plus its level term.
						sell = sell + ((int)row_id ["rank"] * 50) + General.roop (new BigInteger ("250"), (int)row_id ["lv"], 1.2f);
					}
					// The delete reuses the same filter through an id subquery, so it removes the
					// same rows that were just priced.
					query = "delete from item where (item.id) in (" + CreateQuery(i,1)+ " WHERE equip=0 and item.type = " + i + rankWhere + ")";
					sqlDB.ExecuteQuery (query);
				}

			}

		} else if (type != 6) {
			// typeWhere starts with a space, giving "WHERE equip=0 and item.type=N" plus the rank
			// condition.
			string query = CreateQuery (type,0) + "WHERE equip=0 and "+typeWhere + rankWhere;

			DataTable table_id = sqlDB.ExecuteQuery (query);
			foreach (DataRow row_id in table_id.Rows) {
				sell = sell + ((int)row_id ["rank"] * 50) + General.roop (new BigInteger ("250"), (int)row_id ["lv"], 1.2f);
			}
			query = "delete from item where (item.id) in ("+CreateQuery(type,1)+" WHERE equip=0 and "+typeWhere+rankWhere+ ")";
			sqlDB.ExecuteQuery (query);
		}

		// If nothing was sold, no coroutine starts and no message appears.
		if (sell > 0) {
			// The coroutine is started by name, with sell as its one argument.
			StartCoroutine ("Msg", sell);
		}
    }

	IEnumerator Msg(BigInteger sell){
		

		yield return new WaitForSeconds (0.5f);
              SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_equip");
		General.AddMoney (sell);


        GameObject prefabs = (GameObject)Resources.Load("Prefab/MsgPanel");

        GameObject obj = GameObject.Find("DialogCanvas");

        RectTransform pref = prefabs.GetComponent<RectTransform>();

        RectTransform panel = Instantiate(pref);

        panel.name = "MsgPanel";

        // SetParent with false keeps this local position, so the panel sits 300 units above the
        // DialogCanvas origin.
        panel.localPosition = new Vector3(0, +300);
        panel.SetParent(obj.transform, false);
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            panel.FindChild("Text").GetComponent<Text>().text = General.StringFormat(sell)+"G 손에 넣었다！";
        }
        else
        {
			panel.FindChild ("Text").GetComponent<Text> ().text = General.StringFormat (sell) + "G 手に入れた！";
		}
    }

	string CreateType(int type){
		string str = string.Empty;
		switch (type) {
		case 1:
			str = "helm";
			break;
		case 2:
			str = "armor";
			break;
		case 3:
			str = "shield";
			break;
		case 4:
			str = "shoes";
			break;
		case 5:
			str = "globe";
			break;
		case 6:
			str = "accesory";
			break;
		case 7:
			str = "weapon";
			break;



		}
		return str;
	}
	/// <summary>
	/// An st of 0 selects id, rank and lv for pricing. Any other value selects only id, for the
	/// delete subquery.
	/// </summary>
	string CreateQuery(int type,int st){

		string table = CreateType (type);
		string sql = string.Empty;
		if (st == 0) {
			sql = "SELECT item.id, rank, item.lv FROM " + table + " INNER JOIN item ON " + table + ".id = item.typeid ";
		} else {
			sql = "SELECT item.id FROM " + table + " INNER JOIN item ON " + table + ".id = item.typeid ";

		}
		return sql;

	}


	public void sellCancel_All(){

		// Removes the whole DialogCanvas, then reloads the ItemList scene.
		Destroy (GameObject.Find("DialogCanvas"));
		FadeManager.Instance.LoadLevel ("ItemList", 0f);

	}

}
