/*
 * Handlers for the option toggles, plus an elapsed play-time display. Each handler reads the
 * Toggle on its own GameObject, so the component must sit on that toggle; it stores 1 or 0 in the
 * matching General flag and saves prefs right away. Update rewrites the play time every frame.
 */
using UnityEngine.UI;
using UnityEngine;


public class options : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Elapsed time since General.GameStart, shown as days, hours, minutes and seconds. Hours,
        // Minutes and Seconds are remainders within a day, hour and minute, so 26 hours shows as 1
        // day 2 hours.
        System.TimeSpan ts = System.DateTime.Now - General.GameStart;
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            GameObject.Find("startdate").GetComponent<Text>().text = "" + ts.Days + "일 " + ts.Hours + "시간 " + ts.Minutes + "분 " + ts.Seconds + "초";
        }
        else
        {
            GameObject.Find("startdate").GetComponent<Text>().text = "" + ts.Days + "日 " + ts.Hours + "時間 " + ts.Minutes + "分 " + ts.Seconds + "秒";
        }
    
    }

    public void BGMon()
    {
        if (this.gameObject.GetComponent<Toggle>().isOn == true)
        {
            General.BGM = 1;
        }
        else
        {
            // Turning BGM off also stops the current track at once; turning it on only sets the
            // flag and starts nothing here.
            General.BGM = 0;
            AudioManager.Instance.StopBGM();
        }
        General.SavePrefs();
    }

    public void SEon()
    {
        if (this.gameObject.GetComponent<Toggle>().isOn == true)
        {
            General.SE = 1;
        }
        else
        {
            // Sound effects work the same way: switching off stops any effect that is playing.
            General.SE = 0;
            AudioManager.Instance.StopSE();
        }
        General.SavePrefs();
    }

    public void PushOn()
    {
        if (this.gameObject.GetComponent<Toggle>().isOn == true)
        {
            General.Push = 1;
        }
        else
        {
            General.Push = 0;
        }
        General.SavePrefs();




    }

    public void spOn()
    {
        if (this.gameObject.GetComponent<Toggle>().isOn == true)
        {

            General.Spattack_Skip = 1;
        }
        else
        {
            General.Spattack_Skip = 0;
        }
        General.SavePrefs();
    }

    public void AutoSell()
    {
        if (this.gameObject.GetComponent<Toggle>().isOn == true)
        {

            General.AutoSellFlg = 1;
        }
        else
        {
            General.AutoSellFlg = 0;
        }
        General.SavePrefs();
    }

    public void AutoTrain()
    {
        if (this.gameObject.GetComponent<Toggle>().isOn == true)
        {

            General.AutoTrainVisible = 1;
        }
        else
        {
            General.AutoTrainVisible = 0;
        }
        General.SavePrefs();
    }


}
