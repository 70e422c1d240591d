/*
 * Builds the quest confirmation screen from the party picked on the party page and the quest
 * picked in the quest menu. Start reads the party row from GameMaster.db and spawns an animated
 * hero for each member. It sums the members' attack, defence and search into General's totals and
 * scales them by General.GuildBonus. It then reads the quest's duration, shortens it by a factor
 * picked from the search total, and shows the return time, kept in ReturnDate. A second estimate
 * applies the 0.7 or 0.5 factor for the ad button. Update handles the Android back key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;
public class QuestConfirm : MonoBehaviour
{
    /// <summary>
    /// Copy of Party.PageCnt; it is used both as the party row id and as the key passed to
    /// General.GuildBonus.
    /// </summary>
    private int PageCnt;
    /// <summary>
    /// Public and static, so it outlives this component. It uses the same "yyyy/MM/dd HH:mm" format
    /// that QuestMenuBase parses from the Return column.
    /// </summary>
    public static string ReturnDate;
    /// <summary>
    /// Hero numbers in slot order. Only slots that hold a hero are added, so a party with slots 1,
    /// 2 and 4 filled gives three entries.
    /// </summary>
    public static List<int> PartyMember = new List<int>();

    /// <summary>
    /// Every step runs once per scene load: party, totals, quest, normal return time, then the ad
    /// return time.
    /// </summary>
    void Start()
    {
        // The list is static, so without this clear each visit would append the same heroes again.
        PartyMember.Clear();
        PageCnt = Party.PageCnt;

        var dataBase = new SqliteDatabase("GameMaster.db");
        var sql = "select * from party where id=" + PageCnt;

        var dataTable = dataBase.ExecuteQuery(sql);
        // The totals are static fields added to below, so they are reset before this party is
        // summed.
        General.TotalAtk = new BigInteger("0");
        General.TotalDef = new BigInteger("0");
        General.TotalSch = new BigInteger("0");

        foreach (DataRow row in dataTable.Rows)
        {
            // A slot defaults to 0 when its column is null, and 0 is treated as an empty slot for
            // slots 2 to 5.
            int p1 = 0, p2 = 0, p3 = 0, p4 = 0, p5 = 0;
            if (row["p1"] != null) { p1 = (int)row["p1"]; }
            if (row["p2"] != null) { p2 = (int)row["p2"]; }
            if (row["p3"] != null) { p3 = (int)row["p3"]; }
            if (row["p4"] != null) { p4 = (int)row["p4"]; }
            if (row["p5"] != null) { p5 = (int)row["p5"]; }
            // Slot 1 is spawned and summed with no zero check, unlike slots 2 to 5.
            PartyIn(1, p1);
            PartyMember.Add(p1);

            // GetStatus must run before General.atk, def and sch are read, since the next three
            // lines take this hero's stats from those shared fields.
            General.GetStatus(p1);
            General.TotalAtk += General.atk;
            General.TotalDef += General.def;
            General.TotalSch += General.sch;

            // A zero in a later slot leaves that slot out of the frame, PartyMember and the
            // totals.
            if (p2 != 0)
            {
                PartyIn(2, p2);
                PartyMember.Add(p2);

                General.GetStatus(p2);
                General.TotalAtk += General.atk;
                General.TotalDef += General.def;
                General.TotalSch += General.sch;
            }
            if (p3 != 0)
            {
                PartyIn(3, p3);
                PartyMember.Add(p3);

                General.GetStatus(p3);
                General.TotalAtk += General.atk;
                General.TotalDef += General.def;
                General.TotalSch += General.sch;
            }
            if (p4 != 0)
            {
                PartyIn(4, p4);
                PartyMember.Add(p4);

                General.GetStatus(p4);
                General.TotalAtk += General.atk;
                General.TotalDef += General.def;
                General.TotalSch += General.sch;
            }
            if (p5 != 0)
            {
                PartyIn(5, p5);
                PartyMember.Add(p5);

                General.GetStatus(p5);
                General.TotalAtk += General.atk;
                General.TotalDef += General.def;
                General.TotalSch += General.sch;
            }
        }
        // The bonus is applied as a percentage. Multiplying before dividing keeps precision in
        // BigInteger integer division: 150 * 110 / 100 = 165, but 150 / 100 * 110 would give 110.
        var bonus = General.GuildBonus(PageCnt);
        General.TotalAtk = General.TotalAtk * bonus / 100;
        General.TotalDef = General.TotalDef * bonus / 100;
        General.TotalSch = General.TotalSch * bonus / 100;

        // QuestMenuBase.Quest holds the quest number set when the player tapped a quest button.
        sql = "select * from Quest where id=" + QuestMenuBase.Quest;
        dataTable = dataBase.ExecuteQuery(sql);
        int Id = 0;
        string Name = string.Empty;
        string Time = string.Empty;

        // If several rows come back, the last one wins. With no row, Time stays empty and the
        // int.Parse below throws.
        foreach (DataRow row in dataTable.Rows)
        {
            Id = (int)row["id"];
            Name = (string)row["Name"];
            Time = (string)row["Time"];

        }

        // Shows "Quest" and the id, then the bracketed name on a second line.
        transform.FindChild("QuestName/Text").GetComponent<Text>().text = "Quest" + Id + "\n 【" + Name + "】";
        // Korean labels on Korean systems and Japanese labels otherwise; the same split is used
        // throughout these files.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            transform.FindChild("Atk").GetComponent<Text>().text = "공격력：" + General.TotalAtk;
            transform.FindChild("Def").GetComponent<Text>().text = "방어력：" + General.TotalDef;
            transform.FindChild("Sch").GetComponent<Text>().text = "탐색：" + General.TotalSch;
        }
        else
        {
            transform.FindChild("Atk").GetComponent<Text>().text = "攻撃力：" + General.TotalAtk;
            transform.FindChild("Def").GetComponent<Text>().text = "防御力：" + General.TotalDef;
            transform.FindChild("Sch").GetComponent<Text>().text = "探索力：" + General.TotalSch;
        }
        int H, M, S;

        // Time is "HH:MM:SS"; for example, "01:30:00" gives 1 * 3600 + 30 * 60 + 0 = 5400 seconds.
        var TimeArray = Time.Split(':');
        H = int.Parse(TimeArray[0]);
        M = int.Parse(TimeArray[1]);
        S = int.Parse(TimeArray[2]);

        var TotalSch = 0;
        double Second = H * 3600 + M * 60 + S;
        double per;
        try
        {
            // The BigInteger goes through its string form. A value above int.MaxValue makes
            // int.Parse throw, and the catch then uses int.MaxValue / 100, which falls in the 0.7
            // tier.
            TotalSch = int.Parse(string.Empty + General.TotalSch) / 100;
        }
        catch (Exception)
        {
            TotalSch = int.MaxValue / 100;
        }

        // Tiers on search / 100: below 1000 gives no cut, below 10000 gives 0.9, below 1000000
        // gives 0.8, and above that 0.7. For example, a search of 250000 gives 2500, so the factor
        // is 0.9.
        if (TotalSch < 1000)
        {
            per = 1;
        }
        else if (TotalSch < 10000)
        {
            per = 0.9;
        }
        else if (TotalSch < 1000000)
        {
            per = 0.8;
        }
        else
        {
            per = 0.7;
        }
        // For example, 5400 seconds at 0.8 gives 4320.
        Second = Second * per;

        var txtSec = GameObject.Find("Canvas/returnSec").GetComponent<Text>();
        // The whole seconds are written here and parsed back from this same label for the ad
        // estimate below.
        txtSec.text = string.Empty + (int)Second;
        var SecType = (int)Second;
        var nowtime = DateTime.Now;
        // Splits the seconds into a TimeSpan: 4320 gives H = 1, leaving 720, then M = 12 and S =
        // 0.
        H = SecType / 3600;
        SecType -= H * 3600;
        M = SecType / 60;
        SecType -= M * 60;
        S = SecType;
        nowtime = DateTime.Now;
        var t = new TimeSpan(H, M, S);
        var STime = new TimeSpan(0, 1, 0);
        // A quest never takes less than one minute, even when the cut rounds down to under 60
        // seconds.
        if (t < STime)
        {
            t = new TimeSpan(0, 1, 0);
        }

        DateTime ReturnTime = nowtime + t;
        // The format keeps only minutes, so the seconds are dropped from the stored return time.
        ReturnDate = ReturnTime.ToString("yyyy/MM/dd HH:mm");
        var txtTimers = GameObject.Find("Canvas/Time").GetComponent<Text>();

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            txtTimers.text = "퀘스트 종료시간： " + ReturnDate;
        }
        else
        {
            txtTimers.text = "クエスト終了時間： " + ReturnDate;
        }

        //忍者広告
        var SecType_2 = int.Parse(GameObject.Find("Canvas/returnSec").GetComponent<Text>().text);
        // The ad factor depends on the ConfirmButton's time1 compared with its tt.
        var txcAds = GameObject.Find("Canvas/btnConfirm").GetComponent<ConfirmButton>();
       
        var TargetTime = txcAds.tt;
        var MasterTime = txcAds.time1;
        // Only results -1, 0 and 1 are handled. Any other value leaves SecType_2 and the button
        // text unchanged.
        switch (MasterTime.CompareTo(TargetTime))
        {
            case -1:
                // For -1 and 0 the time is cut to 70 percent, so 4320 becomes 3024; for 1 it is
                // halved to 2160 and the campaign text is shown.
                SecType_2 = (int)(SecType_2 * 0.7);
                GameObject.Find("Canvas/btnConfirmAds/Text").GetComponent<Text>().text = txcAds.btnText_normal;
                break;
            case 0:
                GameObject.Find("Canvas/btnConfirmAds/Text").GetComponent<Text>().text = txcAds.btnText_normal;
                SecType_2 = (int)(SecType_2 * 0.7);
                break;
            case 1:
                GameObject.Find("Canvas/btnConfirmAds/Text").GetComponent<Text>().text = txcAds.btnText_campain;
                SecType_2 = (int)(SecType_2 * 0.5);
                break;
        }

       
        // Same split as above: 3024 gives H = 0, M = 50 and S = 24.
        H = SecType_2 / 3600;
        SecType_2 -= H * 3600;
        M = SecType_2 / 60;
        SecType_2 -= M * 60;
        S = SecType_2;
        nowtime = DateTime.Now;
        t = new TimeSpan(H, M, S);
        STime = new TimeSpan(0, 1, 0);
        // Same one-minute floor as the normal estimate.
        if (t < STime)
        {
            t = new TimeSpan(0, 1, 0);
        }

        ReturnTime = nowtime + t;
        var txtTimers_2 = GameObject.Find("Canvas/QuestAds").GetComponent<Text>();
        // Only displayed; unlike the normal estimate, this time is not stored in ReturnDate.
        txtTimers_2.text = ReturnTime.ToString("yyyy/MM/dd HH:mm");
    }

    /// <summary>
    /// On Android the back key returns to the previous scene, but only when the last entry in
    /// SceneChangeArray is "party".
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (SceneChangeList.SceneChangeArray[SceneChangeList.SceneChangeArray.Count - 1] == "party")
                {
                    FadeManager.Instance.ReturnLevel(0.1f);
                }
            }
        }

    }

    /// <summary>
    /// num is a 1-based hero number used as the row index into General.heros.
    /// </summary>
    public void PartyIn(int ct, int num)
    {
        // The SpriteAnimation on the loaded prefab itself is set up before Instantiate, so the
        // clone starts with this hero's clips.
        GameObject PrefabAnimHero = (GameObject)Resources.Load("Prefab/AnimHero");
        RectTransform prefabRect = PrefabAnimHero.GetComponent<RectTransform>();

        //コンポーネント取得
        var spriteAnima = prefabRect.GetComponent<SpriteAnimation>();
        //アニメーションさせるSpriteをリストに登録
        spriteAnima.clips = new List<Sprite>();
        //アニメーションで登録するリストSprite
        spriteAnima.clips.Add(General.heros[num - 1, 0]);
        // The frames run 0, 1, 2 and then 1 again, so a looping cycle steps back through the
        // middle frame instead of jumping from 2 to 0.
        spriteAnima.clips.Add(General.heros[num - 1, 1]);
        spriteAnima.clips.Add(General.heros[num - 1, 2]);
        spriteAnima.clips.Add(General.heros[num - 1, 1]);

        //アニメーション繰り返し
        spriteAnima.isLoop = true;

        var PartyFrame = GameObject.Find("Canvas/PartyFrame/Heros");

        // The clone is named after the hero number.
        RectTransform heroObj = Instantiate(prefabRect);
        heroObj.localScale = new Vector3(1f, 1f);
        heroObj.name = string.Empty + num;
        // Passing false to SetParent keeps the clone's local scale and position relative to the
        // Heros frame instead of its world placement.
        heroObj.SetParent(PartyFrame.transform, false);
    }
}
