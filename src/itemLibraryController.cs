/*
 * Builds the item library screen for the category in General.SelectedItemType. Start hides the
 * sell-all button unless the previous scene was ItemList or none was recorded. It then calls
 * LoadItem, which fills six parallel static lists from that category's table in GameMaster.db, and
 * attachItem, which creates one prefab row per entry. Each row reads the lists through its own
 * name, so the lists must be filled before attachItem runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class itemLibraryController : MonoBehaviour {

	[SerializeField]
	GameObject	prefab;
	/// <summary>
	/// The six lists are parallel: one index refers to the same database row in each of them.
	/// </summary>
	public static List<int>	itemID			=new List<int>();
	public static List<string>	itemSprite	=new List<string>();
	public static List<int>	itemNum			=new List<int>();
	public static List<int>	itemRank		=new List<int>();
	public static List<string>	itemName		=new List<string>();
	public static List<int>	itemGet			=new List<int>();

	// Use this for initialization
	void Start () {

        string prevScene = string.Empty;
        if (SceneChangeList.SceneChangeArray.Count == 0)
        {
            prevScene = "ETC";
        }
        else
        {
            // The last entry of SceneChangeArray is the scene this one was opened from.
            prevScene = SceneChangeList.SceneChangeArray[SceneChangeList.SceneChangeArray.Count - 1];



        }
        // アイテムリストとかで開いたとき
        if (prevScene == "ETC" || prevScene == "ItemList")
        {



           
        }
        else
        {
            // If the button is absent, Find returns null, and the resulting exception is
            // swallowed.
            try
            {
                //強化画面ではボタンとかないネ
                GameObject.Find("Canvas/Panel/btnSell_All").SetActive(false);
            }
            catch
            { }
        }

        LoadItem ();


		attachItem ();
        
	}
	
	
	// Update is called once per frame
	void Update () {
	}

	void attachItem(){



		for(var i=0;i< itemID.Count;i++){
			var obj=Instantiate(prefab);
			obj.transform.SetParent(this.transform,false);

			obj.SetActive (true);		//ここで作るのがポイント


			// The name is the list index that itemLibrary_item parses. Its Start runs after this
			// method returns, so setting the name after SetActive is still in time.
			obj.name =""+i;

		}



    }

    public static void LoadItem()
    {


        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");


        string sqlQuery = string.Empty;
        string type = string.Empty;



        // A category of 0 falls back to weapons (7).
        if (General.SelectedItemType == 0)
        {
            General.SelectedItemType = 7;
        }




        if (General.SelectedItemType > 0)
        {

            if (General.SelectedItemType == 7)
            {

                // Attack and defence are both aliased as num, so the loop below reads every table
                // with the same column names.
                sqlQuery = "SELECT id,src,name,attack as num,rank,Get FROM weapon order by rank";
            }
            else
            {

                switch (General.SelectedItemType)
                {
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

                sqlQuery = "SELECT id,src,defence as num,rank,name,Get FROM " + type + " order by rank";
            }
           

            DataTable table = sqlDB.ExecuteQuery(sqlQuery);


            //初期化してセットする
            itemID.Clear();
          

			itemSprite.Clear();
			
			itemNum.Clear();
			
			itemRank.Clear();
			
			itemName.Clear();

		// All lists are cleared before refilling, so repeated calls don't append duplicates.
		itemGet.Clear ();



            foreach (DataRow row in table.Rows)
            {
			int get = (int)row ["Get"];

			itemID.Add((int)row ["id"]);
				// Items not yet obtained (Get 0) store "???" and the sentinel 9999, which
				// itemLibrary_item shows as hidden. Their sprite and rank are still stored.
				if (get == 0)
				{
				itemName.Add ("???");
				itemSprite.Add (((string)row["src"]).Replace (".png", string.Empty));
				itemNum.Add (9999);
				itemRank.Add ((int)row["rank"]);

				itemGet.Add (get);

				}
				else
				{
				itemName.Add ((string)row ["name"]);
				itemSprite.Add (((string)row["src"]).Replace (".png", string.Empty));
								itemNum.Add ((int)row["num"]);
								itemRank.Add ((int)row["rank"]);

								itemGet.Add (get);
				}
            }
		}
		

    }


}
