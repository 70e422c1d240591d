/*
 * Drives the quest departure screen. Confirming writes the quest's dispatch row to GameMaster.db
 * and gives each party hero a one-shot animation. When push is on, it also schedules an Android
 * local notification for the return. Update waits for the first party member's animation to
 * finish, slides the hero group off screen and loads the quest scene. A rewarded movie can shorten
 * the quest first: on FINISH, OnVideoFinished scales the seconds in Canvas/returnSec, stores the
 * new return date in QuestConfirm.ReturnDate and calls Confirm. Start must find the reward utility
 * before Update uses it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Numerics;

public class ConfirmButton : MonoBehaviour
{
    /// <summary>
    /// Departure step: 0 waits for the animation, 1 is set just before MoveToOut, which moves it to
    /// 2. 3 is reached on the next frame when the quest scene load is requested, so that load is
    /// issued once.
    /// </summary>
    private int state = 0;
    private int test_num = 0;
    /// <summary>
    /// Compared with tt to pick the campaign or the normal wording and discount; the campaign rate
    /// applies while tt is earlier than this value.
    /// </summary>
    public DateTime time1 = new DateTime(2017, 3, 1, 0, 0, 0);
    /// <summary>
    /// Captured once when the component is constructed, so the campaign check does not follow the
    /// clock while the screen stays open.
    /// </summary>
    public DateTime tt = DateTime.Now;

    private enum SCENE_STATE
    {
        MAIN,
        QUIT_WAIT,
        QUIT,
        END,
    }
    /// <summary>
    /// Advances one state per frame from QUIT_WAIT through QUIT to END; MAIN and END stay as they
    /// are.
    /// </summary>
    private SCENE_STATE sceneState = SCENE_STATE.MAIN;
    private bool initialized = false;
    private GameObject ob;
    private AdfurikunMovieRewardUtility au;

    public string btnText_normal = "動画広告を見てクエスト時間30%OFF!";

    public string btnText_campain = "50,000ダウンロードキャンペーン！\n動画広告を見てクエスト時間<color=red>50%</color>OFF!";


    // Use this for initialization
    void Start () {

        ob = GameObject.Find("AdfurikunMovieRewardUtility");
        au = ob.GetComponent<AdfurikunMovieRewardUtility>();
    }

    // Update is called once per frame
    void Update () {

        try
        {
            // The hero object is found by the member's id under Canvas/PartyFrame/Heros. Any
            // exception in this block, such as a missing object, is swallowed, so the ad button
            // handling below still runs every frame.
            SpriteAnimation anim = GameObject.Find("Canvas/PartyFrame/Heros/" + QuestConfirm.PartyMember[0]).GetComponent<SpriteAnimation>();

            if (anim.isFinish == true && state == 0)
            {
                state = 1;
                MoveToOut();
            }
            if (state == 2)
            {
                state = 3;
                FadeManager.Instance.LoadLevel("quest", 0.1f);
            }
        }
        catch
        {
        }

        // Registers this object with the reward utility once, on the first frame.
        if (!initialized) {
            initialized = true;
            au.setMovieRewardSrcObject(this.gameObject);
        }

        // Until an ad is ready, the ads button is disabled and shows a waiting message. Only the
        // object named btnConfirmAds is changed; other objects carrying this script are left
        // alone.
        if (!au.isPreparedMovieReward()) {

            if (this.gameObject.name== "btnConfirmAds") {

                this.gameObject.GetComponent<Button>().interactable = false;
                this.gameObject.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text="お待ちください…";
            }
        } else {

            if ( this.gameObject.name == "btnConfirmAds")
            {

                // Negative or zero means tt is at or after time1, so the normal text is shown;
                // positive means tt is still before time1, so the campaign text is shown.
                switch (time1.CompareTo(tt))
                {
                    case -1:
                        this.gameObject.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = btnText_normal;
                        break;
                    case 0:
                        this.gameObject.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = btnText_normal;
                        break;
                    case 1:
                        this.gameObject.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = btnText_campain;
                        break;
                }

                this.gameObject.GetComponent<Button>().interactable = true;
            }
        }


        switch (sceneState)
        {
            case SCENE_STATE.MAIN:
                break;
            case SCENE_STATE.QUIT_WAIT:
                sceneState = SCENE_STATE.QUIT;
                break;
            case SCENE_STATE.QUIT:
                sceneState = SCENE_STATE.END;
                break;
            case SCENE_STATE.END:
                break;
        }
    }
    /// <summary>
    /// Slides the hero group to x 300 over half a second and sets state to 2, so the next Update
    /// requests the quest scene without waiting for the slide to end.
    /// </summary>
    private void MoveToOut()
    {
        if (state == 1)
        {
            state = 2;
            var go = GameObject.Find("Canvas/PartyFrame/Heros");
            iTween.MoveTo(go, iTween.Hash("x", 300, "time", 0.5f));
        }
    }
    /// <summary>
    /// Reads the status code, message and error text from positions 0 to 2 of vars; only FINISH
    /// does anything, and every other status is ignored.
    /// </summary>
    private void MovieRewardCallback(ArrayList vars)
    {
        int statusCode = (int)vars[0];
        string message = (string)vars[1];
        string errorMessage = (string)vars[2];
        AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)statusCode;
        switch (status)
        {
            // プレイのロード開始
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.START:
                break;

            // プレイのロード完了
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE:
                break;

            // プレイ開始
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAYING:
                break;

            // プレイ完了
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH:
                OnVideoFinished();

                break;

            // プレイがスキップされた
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.SKIPPED:
                break;

            // ERROR
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.ERROR:
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Looks the reward utility up again instead of using the field from Start, then starts
    /// playback; the result arrives later through MovieRewardCallback.
    /// </summary>
    public void ShowAdColony()//BUTTON「動画再生」がタップされたら、
    {
        GameObject obj = GameObject.Find("AdfurikunMovieRewardUtility");
        AdfurikunMovieRewardUtility au = obj.GetComponent<AdfurikunMovieRewardUtility>();
        au.playMovieReward();
    }

    public void OnVideoFinished()
    {
        Time.timeScale = 1;
        GameObject.Find("AudioManager").GetComponent<AudioSource>().Play();
        int s = int.Parse(GameObject.Find("Canvas/returnSec").GetComponent<UnityEngine.UI.Text>().text);

        switch (time1.CompareTo(tt))
        {
            case -1:
                s = (int)(s * 0.7);
                break;
            case 0:
                s = (int)(s * 0.7);
                break;
            case 1:
                s = (int)(s * 0.5);
                break;
        }

        // The reduced seconds go back into the label, and Confirm reads this same label again for
        // the notification delay.
        GameObject.Find("Canvas/returnSec").GetComponent<UnityEngine.UI.Text>().text = "" + s;

        // Worked example at the normal rate: 3725 seconds become (int)(3725 × 0.7) = 2607, which
        // splits into 0 h, 43 min and 27 s. The return date is now plus that span.
        int h = s / (60 * 60);
        s -= h * (60 * 60);
        int m = s / 60;
        s -= m * 60;

        DateTime dt = DateTime.Now;
        TimeSpan slow = new TimeSpan(h, m, s);
        TimeSpan ssmall = new TimeSpan(0, 1, 0);
        // Spans under one minute are raised to one minute; the stored date keeps minute precision
        // only.
        if(slow < ssmall)
        {
            slow = new TimeSpan(0, 1, 0);
        }

        DateTime rt = dt + slow;
        QuestConfirm.ReturnDate = rt.ToString("yyyy/MM/dd HH:mm");
        Confirm();
    }
    /// <summary>
    /// Marks quest QuestMenuBase.Quest as sent out, using party page Party.PageCnt and the return
    /// date already held in QuestConfirm.ReturnDate.
    /// </summary>
    public void Confirm()
    {

        int PaCnt = Party.PageCnt;
        string returnTime = QuestConfirm.ReturnDate;


        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        //Questの出撃情報を更新
        string sql = "update Quest set go=1,goparty=" + PaCnt + ",Return='" + returnTime + "'" + " where id=" + QuestMenuBase.Quest;
        sqlDB.ExecuteQuery(sql);

        // Party member ids are 1-based, hence the -1 into General.heros, and a hero whose slot 0
        // is null is loaded first. Frames 9, 10 and 11 play with 11 repeated to hold the last
        // pose, and isLoop is cleared so the animation can end.
        for (int j = 0; j < QuestConfirm.PartyMember.Count; j++)
        {
            //勇者読込
            if (General.heros[QuestConfirm.PartyMember[j] - 1, 0] == null)
            {
                General.HeroLoad(QuestConfirm.PartyMember[j] - 1);
            }

            GameObject hero = GameObject.Find("Canvas/PartyFrame/Heros/" + QuestConfirm.PartyMember[j]);
            SpriteAnimation anim = hero.GetComponent<SpriteAnimation>();
            anim.clips = new List<Sprite>();
            anim.clips.Add(General.heros[QuestConfirm.PartyMember[j] - 1, 9]);
            anim.clips.Add(General.heros[QuestConfirm.PartyMember[j] - 1, 10]);
            anim.clips.Add(General.heros[QuestConfirm.PartyMember[j] - 1, 11]);
            anim.clips.Add(General.heros[QuestConfirm.PartyMember[j] - 1, 11]);
            anim.clips.Add(General.heros[QuestConfirm.PartyMember[j] - 1, 11]);
            anim.isLoop = false;
        }
        if(General.Push == 1)
        {
            AndroidJavaObject jc = new AndroidJavaObject("com.raltedex_ind.localnotifyplugin.localNotification");
            //引数1:通知欄に表示するメッセージ
            //引数2:実行時からの通知するまでのミリ秒
            //引数3:メッセージが表示される時間
            if (jc != null)
            {
                // Delay in milliseconds: 2607 seconds give 2,607,000. The third argument adds 0 to
                // 499 ms more, because Random.Range with ints excludes its upper bound. Values
                // above 2,147,483 seconds overflow the int product.
                int tint = int.Parse(GameObject.Find("Canvas/returnSec").GetComponent<UnityEngine.UI.Text>().text) * 1000;
                int ramCount = UnityEngine.Random.Range(0, 500);
                ramCount += tint;
                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    jc.Call("sendNotification", new object[] { @"용사들이 퀘스트에서 귀환했습니다", tint, ramCount });
                }
                else
                {
                    jc.Call("sendNotification", new object[] { @"勇者たちがクエストから帰還しました", tint, ramCount });
                }
            }
            jc.Dispose();
        }
    }
    /// <summary>
    /// Sets static flags for the party screen, then returns to the previous level with a 0.1 s
    /// fade.
    /// </summary>
    public void Return()
    {
        Party.ReturnFlg = 1;
        PartyListCreate.FromQuest = true;
        General.QuestToParty = true;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        FadeManager.Instance.ReturnLevel(0.1f);
    }
}
