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
        int id = int.Parse(this.gameObject.transform.parent.gameObject.name);
        if (General.Money >= HeroPrise(id - 1))
        {
            SqliteDatabase sql = new SqliteDatabase("GameMaster.db");
            AudioManager.Instance.PlaySE("se_dungeonopen");
            string sqlQuery = "update Hero set Lv=1 where id=" + id;
            sql.ExecuteQuery(sqlQuery);
            //お金の設定
            System.Numerics.BigInteger subMoney = HeroPrise(id - 1);
            General.AddMoney(-subMoney);
            General.SavePrefs();
            //実績
            string sql2 = "SELECT Count(Hero.Lv) AS ct FROM Hero WHERE (((Hero.Lv)>0))";
            DataTable dt = sql.ExecuteQuery(sql2);
            int ct = 0;
            int[] achv = new int[] { 2, 10, 30, 62 };
            int[] achvid = new int[] { 1, 2, 3, 4 };

            foreach (DataRow dr in dt.Rows)
            {
                ct = (int)dr["ct"];
            }

            for (int i = 0; i < achv.Length; i++)
            {
                if (ct == achv[i])
                {
                    General.achievement(achvid[i]);
                }
            }

            FadeManager.Instance.LoadLevel("hero", 0.0f);
        }

        GameObject go = GameObject.Find("Canvas/View/content");
        //シーンの移動
        iTween.MoveTo(go, iTween.Hash("x", 0, "time", 0.3f));
        GameObject hsp = GameObject.Find("Canvas/View/content/StatusContents");
        Destroy(hsp);

    }

    System.Numerics.BigInteger HeroPrise(int id)
    {
        System.Numerics.BigInteger prise = new System.Numerics.BigInteger("0");

        System.Numerics.BigInteger[] hp = new System.Numerics.BigInteger[]
        {
                (System.Numerics.BigInteger)0,//予備
				(System.Numerics.BigInteger)200,
                (System.Numerics.BigInteger)320,
                (System.Numerics.BigInteger)512,
                (System.Numerics.BigInteger)819,
                (System.Numerics.BigInteger)1310,
                (System.Numerics.BigInteger)2796,
                (System.Numerics.BigInteger)4474,
                (System.Numerics.BigInteger)7158,
                (System.Numerics.BigInteger)11453,
                (System.Numerics.BigInteger)18325,
                (System.Numerics.BigInteger)29320,
                (System.Numerics.BigInteger)46912,
                (System.Numerics.BigInteger)75059,
                (System.Numerics.BigInteger)120094,
                (System.Numerics.BigInteger)192150,
                (System.Numerics.BigInteger)307440,
                (System.Numerics.BigInteger)491904,
                (System.Numerics.BigInteger)787046,
                (System.Numerics.BigInteger)1259274,
                (System.Numerics.BigInteger)2014838,
                (System.Numerics.BigInteger)3223741,
                (System.Numerics.BigInteger)5157986,
                (System.Numerics.BigInteger)8252778,
                (System.Numerics.BigInteger)13204445,
                (System.Numerics.BigInteger)21127112,
                (System.Numerics.BigInteger)33803379,
                (System.Numerics.BigInteger)54085406,
                (System.Numerics.BigInteger)86536650,
                (System.Numerics.BigInteger)138458640,
                (System.Numerics.BigInteger)221533824,
                (System.Numerics.BigInteger)354454118,
                (System.Numerics.BigInteger)567126589,
                (System.Numerics.BigInteger)907402542,
                (System.Numerics.BigInteger)1423874041,
                (System.Numerics.BigInteger)2296571034,
                (System.Numerics.BigInteger)3704146830,
                (System.Numerics.BigInteger)5974430371,
                (System.Numerics.BigInteger)9636178018,
                (System.Numerics.BigInteger)15542222610,
                (System.Numerics.BigInteger)25068100984,
                (System.Numerics.BigInteger)40432420942,
                (System.Numerics.BigInteger)65213582165,
                (System.Numerics.BigInteger)105183000000,
                (System.Numerics.BigInteger)169650000000,
                (System.Numerics.BigInteger)273630000000,
                (System.Numerics.BigInteger)441338000000,
                (System.Numerics.BigInteger)711835000000,
                (System.Numerics.BigInteger)1148120000000,
                (System.Numerics.BigInteger)1851810000000,
                (System.Numerics.BigInteger)2986790000000,
                (System.Numerics.BigInteger)4817400000000,
                (System.Numerics.BigInteger)7770000000000,
                (System.Numerics.BigInteger)12532300000000,
                (System.Numerics.BigInteger)20213300000000,
                (System.Numerics.BigInteger)32602100000000,
                (System.Numerics.BigInteger)52584100000000,
                (System.Numerics.BigInteger)84813100000000,
                (System.Numerics.BigInteger)136795000000000,
                (System.Numerics.BigInteger)220638000000000,
                (System.Numerics.BigInteger)355867000000000,
                (System.Numerics.BigInteger)573979000000000,
                (System.Numerics.BigInteger)925772000000000
        };
        prise = hp[id];
        return prise;
    }

}
