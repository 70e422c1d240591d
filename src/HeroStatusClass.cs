/*
 * Keeps a static cache of stats for hero IDs 1 to 63, each with the party that holds it. GetStatus
 * rebuilds the whole list from the Party table and General.GetStatus. UpdateStatus refreshes one
 * entry in place and relies on list index being id minus 1, so GetStatus must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Data;
using System.Numerics;
public class HeroStatusClass : MonoBehaviour
{
    public class HeroStatus
    {
        public BigInteger Atk;
        public BigInteger Def;
        public BigInteger Sch;
        public int ID;
        public int PartyID;

        public HeroStatus(int i, BigInteger a, BigInteger d, BigInteger s, int p)
        {
            Atk = a;
            Def = d;
            Sch = s;
            ID = i;
            PartyID = p;
        }
    }
    public static List<HeroStatus> Heros = new List<HeroStatus>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public static void UpdateStatus(int id)
    {
        General.GetStatus(id);
        // Turns the 1-based ID into a list index; for example, id 5 becomes index 4, and its party
        // number is kept.
        id--;
        int p = Heros[id].PartyID;
        Heros[id] = new HeroStatus(id + 1, General.atk, General.def, General.sch, p);
    }

    public static void GetStatus()
    {
        Heros.Clear();
        List<int> PartyNos = new List<int>();
        List<int> idns = new List<int>();
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string sql = string.Empty;
        sql = "select * from Party";
        DataTable dataTable = sqlDB.ExecuteQuery(sql);
        foreach (DataRow dr in dataTable.Rows)
        {
            for (int i = 1; i <= Party.PartyNumMax; i++)
            {
                // Columns p1 up to pPartyNumMax hold hero IDs, where a value above 0 is a filled
                // seat. Each seat is stored as a party ID and hero ID at the same index in the two
                // lists.
                if ((int)dr["p" + i] > 0)
                {
                    PartyNos.Add((int)dr["id"]);
                    idns.Add((int)dr["p" + i]);
                }
            }
        }
        //パーティ番号を初期化
        for (int i = 1; i <= 63; i++)
        {
            General.GetStatus(i);
            int PartyNo = 0;
            // If a hero sits in several parties the last match wins; a hero in no party gets 0.
            for (int j = 0; j < idns.Count; j++)
            {
                if (idns[j] == i)
                {
                    PartyNo = PartyNos[j];
                }
            }
            Heros.Add(new HeroStatus(i, General.atk, General.def, General.sch, PartyNo));
        }
    }
}
