/*
 * Moves a party of hero sprites, the children of this object, across the battle scroll and drives
 * it through its battle states. Update adds moveSpeed to x each frame while auto-move is on, the
 * state is Move and no event is running. Once x reaches 60 it calls Attack, which flags the shared
 * battle object and switches to Attack1. Child Heros components set AnimFinish when a one-shot
 * animation ends, and Update uses that flag to put the children back into their walk clip. Win and
 * Die tween the party out to x 250. OnCompleteHandler then jumps it to local x -300, tweens it
 * back in and returns to Move.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;
public class HeroMoving : MonoBehaviour
{
    public enum Hero_State
    {
       Wait,
       Damage,
       Dying,
       Move,
       Attack1,
       Attack2,
       Attack3,
       Magic,
       Win,
       Avoid,
       Nothing,
       Die,
       Forward,
       Left,
       Right,
       Back,
       MoveToOut,
       MoveFromout
    }

    /// <summary>
    /// The object being moved, which is this one; Start caches it and Update reads and writes its
    /// position.
    /// </summary>
    GameObject mh;
    /// <summary>
    /// Start fills this with every direct child; Update fetches a Heros component from each, so
    /// each child needs one.
    /// </summary>
    List<RectTransform> MoveHeros = new List<RectTransform>();
    public Hero_State state = Hero_State.Move;
    /// <summary>
    /// Set true from a child Heros when its non-looping clip finishes, and cleared here after
    /// Update reacts to it.
    /// </summary>
    public bool AnimFinish = false;
    //移動スピード
    public float moveSpeed = 1.6f;

    Text t;

    public static BigInteger hatk = new BigInteger("0");
    public static BigInteger hhp = new BigInteger("0");
    public static BigInteger hdef = new BigInteger("0");
    public static BigInteger hsch = new BigInteger("0");

    void Start()
    {
        //最大移動速度を引くため
        float dim = General.Dimengeion / 100f;
        moveSpeed += dim;
        //6で固定
        if (moveSpeed >= 6)
        {
            moveSpeed = 6;
        }

        AnimFinish = false;
        mh = this.gameObject;
        foreach (Transform child in this.gameObject.transform)
        {
            MoveHeros.Add(child.GetComponent<RectTransform>());
        }
    }
    void Awake()
    {
        // Runs before Start, so General.AutoMove is decided before the first Update reads it.
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string sql = string.Empty;
        //自動前進スキルが習得済みかチェック
        sql = "select * from hero_skill where sid=51";
        DataTable dataTable = sqlDB.ExecuteQuery(sql);
        bool am = false;
        foreach (DataRow dr in dataTable.Rows)
        {
            // Any row with lv of at least 1 turns auto-move on; with no rows it stays off.
            if ((int)dr["lv"] >= 1)
            {
                am = true;
            }
        }
        General.AutoMove = am;
    }
    void Update()
    {
        //現在の位置
        float mx = mh.transform.position.x;
        //移動
        if (General.AutoMove && state == Hero_State.Move && General.Event_Run == false)
        {
            mx += moveSpeed;
            float my = mh.transform.position.y;
            //横位置のみ移動
            mh.transform.position = new Vector3(mx, my);
        }

        //指定した位置
        if (mx >= 60)
        {
            if (state == Hero_State.Move)
            {
                Attack();
            }
        }
        //攻撃が終わったら歩行状態にする
        if (state == Hero_State.Attack1 && AnimFinish == true)
        {
            // The children go back to the walk clip, but state itself stays Attack1 here.
            for (int i = 0; i < MoveHeros.Count; i++)
            {
                Heros ht = MoveHeros[i].GetComponent<Heros>();
                ht.State_Move(0); //歩行状態に遷移
            }
            AnimFinish = false;
        }
        if (state == Hero_State.Win && AnimFinish == true)
        {
            state = Hero_State.MoveToOut;
            for (int i = 0; i < MoveHeros.Count; i++)
            {
                Heros ht = MoveHeros[i].GetComponent<Heros>();
                ht.State_Move(0); //歩行状態に遷移
            }
            AnimFinish = false;

        }
        if (state == Hero_State.Die)
        {
            state = Hero_State.MoveToOut;
            for (int i = 0; i < MoveHeros.Count; i++)
            {
                Heros ht = MoveHeros[i].GetComponent<Heros>();
                ht.State_Move(0); //歩行状態に遷移
                // Every hero's hit points are restored to General.TotalDef while the party walks
                // off.
                General.HitPoint = General.TotalDef;
            }
            AnimFinish = false;
        }
        if (state == Hero_State.MoveToOut)
        {
            // A new tween is issued every frame until OnCompleteHandler changes the state away
            // from MoveToOut.
            iTween.MoveTo(mh, iTween.Hash("x", 250, "time", 0.5f, "oncomplete", "OnCompleteHandler", "oncompletetarget", mh));
        }
        if (state == Hero_State.MoveFromout)
        {
            iTween.MoveTo(mh, iTween.Hash("x", -147.4f, "time", 0.5f, "oncomplete", "OnCompleteHandler", "oncompletetarget", mh));
        }
    }
    public void Move()
    {
        //戦闘中は移動しない
        battle bs = GameObject.Find("BattleCanvas/BattleScroll/content/0").GetComponent<battle>();
        // The party nudges 5 units forward only when the battle's dead counter is 0; otherwise
        // each call takes 0.3 off dead_count.
        if (bs.dead == 0)
        {
            if (state == Hero_State.Move)
            {
                float mx = mh.transform.position.x;
                mx += 5;
                mh.transform.position = new Vector3(mx, mh.transform.position.y);
            }
        }else
        {
            bs.dead_count -= 0.3f;
        }
    }
    public void Attack()
    {
        //バトル開始
        battle bs = GameObject.Find("BattleCanvas/BattleScroll/content/0").GetComponent<battle>();
        // A battle is only started once: the player gets the first turn, after a 0.5 second delay.
        if (bs.BattleFlg == false)
        {
            //戦闘開始
            bs.BattleFlg = true;
            bs.turn = 0;            //プレイヤーターン
            bs.battleCounter = 0.5f; //0.5秒遅らせる
        }
        if (state == Hero_State.Move)
        {
            state = Hero_State.Attack1;        
        }
    }
    /// <summary>
    /// iTween calls this by name on the tweened object when a tween ends, and the current state
    /// decides the next leg.
    /// </summary>
    void OnCompleteHandler()
    {
        switch (state)
        {
            case Hero_State.MoveToOut:
                float my = mh.transform.localPosition.y;
                // Moves the party to the far left in local space so it can slide back in from off
                // screen.
                mh.transform.localPosition = new Vector3(-300, my);
                state = Hero_State.MoveFromout;
                break;
            case Hero_State.MoveFromout:
                state = Hero_State.Move;
                break;
        }
    }
}
