/*
 * Loads every Quest row into static parallel lists at scene start; index i of each list describes
 * the same row, in query order. While loading, each quest's status is promoted to 2 once its
 * return time has passed. It also fills QuestTime with fixed durations, and a coroutine started
 * every frame keeps a clock label current.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using System;

public class QuestMenuBase : MonoBehaviour {
	
	/// <summary>
	/// The selected quest number, set by QuestMenu when a button is tapped.
	/// </summary>
	public static int Quest;
	/// <summary>
	/// Number of quest rows loaded; it is assigned after the loop.
	/// </summary>
	public static int QuestNum;
    public static int QuestGo;
	public static List<int> id = new List<int>();
	public static List<string> nm = new List<string>();
	public static List<string> t = new List<string>();
	/// <summary>
	/// Status from the Go column, with 1 raised to 2 once the return time has passed.
	/// </summary>
	public static List<int> go = new List<int>();
    public static List<int> goparty = new List<int>();
    public static List<string> rt = new List<string>();
	public static List<int> rank = new List<int>();

	/// <summary>
	/// Fifteen durations in "HH:MM:SS", from three minutes up to "24:00:00".
	/// </summary>
	public static List<string> QuestTime = new List<string>();

	void Start ()
    {
        // QuestGo is reset to 0 on every scene start.
        QuestGo = 0;
        try
        {
            // If the AudioManager instance is missing, the NullReferenceException sends the player
            // to the loading scene instead.
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_quest");
        }
        catch (NullReferenceException)
        {
            Application.LoadLevel("loading");
        }
        var dataBase = new SqliteDatabase("GameMaster.db");
		var sql = "select * from Quest";
		var dataTable = dataBase.ExecuteQuery(sql);
		var questNum = 0;


        // The lists are static and would keep old rows across visits, so they are cleared before
        // reloading.
        id.Clear();
        nm.Clear();
        t.Clear();
        go.Clear();
        goparty.Clear();
        rt.Clear();
        rank.Clear();
        QuestTime.Clear();

        foreach (DataRow row in dataTable.Rows)
        {
            id.Add((int)row["id"]);
            nm.Add((string)row["Name"]);
            t.Add((string)row["Time"]);
            // When Go is 1 and the Return time is now or earlier, 2 is stored; otherwise Go is
            // stored unchanged. Return is parsed only when Go is 1, and then it must match
            // "yyyy/MM/dd HH:mm" exactly.
            go.Add((int)row["Go"] == 1 && DateTime.ParseExact((string)row["Return"], "yyyy/MM/dd HH:mm", null) <= DateTime.Now ? 2 : (int)row["Go"]);
            goparty.Add((int)row["GoParty"]);
            rt.Add((string)row["Return"]);
            rank.Add((int)row["Rank"]);
            questNum++;
        }

        // All three comparison results add the same fifteen durations, so QuestTime is the same
        // whatever the current time.
        switch (new System.DateTime(2015, 1, 31, 0, 0, 0).CompareTo(DateTime.Now))
        {
            case -1:
                QuestTime.Add("00:03:00");
                QuestTime.Add("00:05:00");
                QuestTime.Add("00:10:00");
                QuestTime.Add("00:17:00");
                QuestTime.Add("00:25:00");
                QuestTime.Add("00:40:00");
                QuestTime.Add("01:00:00");
                QuestTime.Add("01:30:00");
                QuestTime.Add("02:10:00");
                QuestTime.Add("03:00:00");
                QuestTime.Add("03:50:00");
                QuestTime.Add("04:50:00");
                QuestTime.Add("06:00:00");
                QuestTime.Add("12:00:00");
                QuestTime.Add("24:00:00");
                break;
            case 0:
                QuestTime.Add("00:03:00");
                QuestTime.Add("00:05:00");
                QuestTime.Add("00:10:00");
                QuestTime.Add("00:17:00");
                QuestTime.Add("00:25:00");
                QuestTime.Add("00:40:00");
                QuestTime.Add("01:00:00");
                QuestTime.Add("01:30:00");
                QuestTime.Add("02:10:00");
                QuestTime.Add("03:00:00");
                QuestTime.Add("03:50:00");
                QuestTime.Add("04:50:00");
                QuestTime.Add("06:00:00");
                QuestTime.Add("12:00:00");
                QuestTime.Add("24:00:00");
                break;
            case 1:
                QuestTime.Add("00:03:00");
                QuestTime.Add("00:05:00");
                QuestTime.Add("00:10:00");
                QuestTime.Add("00:17:00");
                QuestTime.Add("00:25:00");
                QuestTime.Add("00:40:00");
                QuestTime.Add("01:00:00");
                QuestTime.Add("01:30:00");
                QuestTime.Add("02:10:00");
                QuestTime.Add("03:00:00");
                QuestTime.Add("03:50:00");
                QuestTime.Add("04:50:00");
                QuestTime.Add("06:00:00");
                QuestTime.Add("12:00:00");
                QuestTime.Add("24:00:00");
                break;

        }
        QuestNum = questNum;
    }

    void Update ()
    {
        // A new coroutine starts each frame; each one writes the time at once, waits a second and
        // ends, so the label is refreshed every frame.
        StartCoroutine("nowTime");
    }

    IEnumerator nowTime()
    {
        var nowtime = GameObject.Find("Canvas/Text").GetComponent<Text>();
        // Shows the time to the minute, in the same format as the stored return times.
        nowtime.text = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        yield return new WaitForSeconds(1.0f);
    }

}
