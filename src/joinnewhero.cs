/*
 * Handles the join button on a recruit card. join reads the hero id from the card's name. If the
 * player can pay, it sets that hero to level 1 in the database, deducts the price, saves prefs,
 * awards achievements at set hero counts and reloads the hero scene. Whether or not the hero
 * joined, it then slides the content back and removes the status panel.
 */
using UnityEngine;
using System.Data;

public class joinnewhero : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    //新組織加入ボタンを押したときの処理
    public void join()
    {
        // The button's parent is the card that joinhero named with the hero id.
        int id = int.Parse(this.gameObject.transform.parent.gameObject.name);
        if (General.Money >= HeroPrise(id - 1))
        {
            SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
            AudioManager.Instance.PlaySE("se_dungeonopen");
            // Level 1 moves the hero out of the level 0 set that joinhero lists as recruitable.
            string sqlQuery = "update Hero set Lv=1 where id=" + id;
            sqlDB.ExecuteQuery(sqlQuery);
            //お金の設定
            System.Numerics.BigInteger subMoney = HeroPrise(id - 1);
            General.AddMoney(-subMoney);
            General.SavePrefs();
            //実績
            string sql2 = "SELECT Count(Hero.Lv) AS ct FROM Hero WHERE (((Hero.Lv)>0))";
            // Counts heroes with level above 0, including the one just joined.
            DataTable dt = sqlDB.ExecuteQuery(sql2);
            int ct = 0;
            int[] achv = new int[] { 2, 10, 30, 62 };
            int[] achvid = new int[] { 1, 2, 3, 4 };

            foreach (DataRow dr in dt.Rows)
            {
                ct = (int)dr["ct"];
            }

            // Achievements fire on exact equality: achievement 1 at a count of 2, 2 at 10, 3 at 30
            // and 4 at 62. A count that skips past a threshold grants nothing.
            for (int i = 0; i < achv.Length; i++)
            {
                if (ct == achv[i])
                {
                    General.achievement(achvid[i]);
                }
            }

            FadeManager.Instance.LoadLevel("hero", 0.0f);
        }

        // Runs even when the player couldn't pay, returning the view to x 0 over 0.3 seconds and
        // destroying the status panel.
        GameObject go = GameObject.Find("Canvas/View/content");
        //シーンの移動
        iTween.MoveTo(go, iTween.Hash("x", 0, "time", 0.3f));
        Destroy(GameObject.Find("Canvas/View/content/StatusContents"));

    }

    /// <summary>
    /// Price table indexed by hero id minus 1; hero id 3 reads index 2, which is 320. An index past
    /// the end throws IndexOutOfRangeException.
    /// </summary>
    System.Numerics.BigInteger HeroPrise(int id)
    {
        System.Numerics.BigInteger[] HeroPrise = new System.Numerics.BigInteger[]
        {
                0,//予備
				200,
                320,
                512,
                819,
                1310,
                2796,
                4474,
                7158,
                11453,
                18325,
                29320,
                46912,
                75059,
                120094,
                192150,
                307440,
                491904,
                787046,
                1259274,
                2014838,
                3223741,
                5157986,
                8252778,
                13204445,
                21127112,
                33803379,
                54085406,
                86536650,
                138458640,
                221533824,
                354454118,
                567126589,
                907402542,
                1423874041,
                2296571034,
                3704146830,
                5974430371,
                9636178018,
                15542222610,
                25068100984,
                40432420942,
                65213582165,
                105183000000,
                169650000000,
                273630000000,
                441338000000,
                711835000000,
                1148120000000,
                1851810000000,
                2986790000000,
                4817400000000,
                7770000000000,
                12532300000000,
                20213300000000,
                32602100000000,
                52584100000000,
                84813100000000,
                136795000000000,
                220638000000000,
                355867000000000,
                573979000000000,
                925772000000000
        };
        return HeroPrise[id];
    }

}
