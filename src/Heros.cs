/*
 * Animates one hero sprite by filling its SpriteAnimation clip list from the General.heros sprite
 * table. The parent HeroMoving calls the State_ methods, and each passes a state code and a loop
 * flag to ChangeClip. ChangeClip picks the hero row from the type argument: 0 parses the object
 * name, 1 uses TrainChange.TrainHero minus 1 clamped at 0, and any other value uses
 * General.SPAchar minus 1. Update reports a finished one-shot clip to the parent through
 * AnimFinish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Heros : MonoBehaviour
{
    /// <summary>
    /// Both statics are set to 1 by each instance's Start.
    /// </summary>
    public static int id = 0;
    public static int TrainID = 0;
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
    /// These codes feed ChangeClip. sDie is 10, while Hero_State.Die is 11, so an enum value cannot
    /// stand in for a code.
    /// </summary>
    int sWait = 0;
    int sDamage = 1;
    int sDying = 2;
    int sMove = 3;
    int sAttack1 = 4;
    int sAttack2 = 5;
    int sAttack3 = 6;
    int sMagic = 7;
    int sWin = 8;
    int sAvoid = 9;
    int sDie = 10;
    int sForward = 11;
    int sLeft = 12;
    int sRight = 13;
    int sBack = 14;
    public Hero_State herostate;
    SpriteAnimation heroAnim;
    HeroMoving h;
    // Use this for initialization
    void Start()
    {
        id = 1;
        TrainID = 1;
        heroAnim = this.GetComponent<SpriteAnimation>();
        // When the object has no parent, or no HeroMoving above it, h stays null.
        try
        {
            h = this.gameObject.transform.parent.GetComponent<HeroMoving>();
        }
        catch
        {

        }
    }

    void Update()
    {
        // The TrainHero object never reports to a parent. For the others, AnimFinish is set every
        // frame while isFinish stays true, and errors from a null h are swallowed.
        if (this.gameObject.name != "TrainHero")
        {
            if (heroAnim.isFinish == true)
            {
                try
                {
                    h.AnimFinish = true;//歩行停止
                }
                catch
                {

                }
            }
        }

    }

    public void State_Wait(int type)
    {
        ChangeClip(sWait, type, 0);
    }
    //勇者攻撃
    public void State_Attack1(int type)
    {
        ChangeClip(sAttack1, type, 1);
    }
    //勝利モーション
    public void State_Win(int type)
    {
        ChangeClip(sWin, type, 1);
    }
    //移動
    public void State_Move(int type)
    {
        ChangeClip(sMove, type, 0);
    }
    //ダメージ
    public void State_Damage(int type)
    {
        ChangeClip(sDamage, type, 1);
    }
    public void State_Dead(int type)
    {
        ChangeClip(sDie, type, 0);
    }
    public void ChangeClip(int state, int type, int loop)
    {
        int hn = 0;

        heroAnim = this.GetComponent<SpriteAnimation>();
        if (type == 0)
        {
            // With type 0 the object's name must be a number, because it is the row index.
            hn = int.Parse(this.gameObject.name);
        }
        else if (type == 1)
        {
            hn = TrainChange.TrainHero - 1;
            if (hn < 0)
            {
                hn = 0;
            }
        }
        else
        {
            hn = General.SPAchar - 1;
        }
        // A hero's sprites are loaded lazily, the first time that row is used.
        if (General.heros[hn, 0] == null)
        {
            General.HeroLoad(hn);
        }
        //ループ
        if (loop == 0)
        {
            heroAnim.clips = new List<Sprite>();//Sprite張替え
            switch (state)
            {
                case (0):
                    heroAnim.clips.Add(General.heros[hn, 0]);
                    heroAnim.clips.Add(General.heros[hn, 1]);
                    heroAnim.clips.Add(General.heros[hn, 2]);
                    heroAnim.clips.Add(General.heros[hn, 1]);
                    break;
                case (1):
                    heroAnim.clips.Add(General.heros[hn, 13]);
                    heroAnim.clips.Add(General.heros[hn, 14]);
                    heroAnim.clips.Add(General.heros[hn, 15]);
                    break;
                case (3):
                    heroAnim.clips.Add(General.heros[hn, 0]);
                    heroAnim.clips.Add(General.heros[hn, 1]);
                    heroAnim.clips.Add(General.heros[hn, 2]);
                    heroAnim.clips.Add(General.heros[hn, 1]);
                    break;
                case (4):
                    heroAnim.clips.Add(General.heros[hn, 0]);
                    heroAnim.clips.Add(General.heros[hn, 1]);
                    heroAnim.clips.Add(General.heros[hn, 2]);
                    heroAnim.clips.Add(General.heros[hn, 1]);
                    break;
                case (10):
                    heroAnim.clips.Add(General.heros[hn, 12]);
                    break;
            }
            heroAnim.isFinish = false;
            heroAnim.isLoop = true;
        }
        else
        {
            // For one-shots, Damage plays frames 13 to 15 and every other state plays 6 to 8.
            heroAnim.clips = new List<Sprite>();//Sprite張替え
            if (state == sDamage)
            {
                heroAnim.clips.Add(General.heros[hn, 13]);
                heroAnim.clips.Add(General.heros[hn, 14]);
                heroAnim.clips.Add(General.heros[hn, 15]);
            }
            else
            {
                heroAnim.clips.Add(General.heros[hn, 6]);
                heroAnim.clips.Add(General.heros[hn, 7]);
                heroAnim.clips.Add(General.heros[hn, 8]);
            }
            heroAnim.isFinish = false;
            heroAnim.isLoop = false;
        }
        if (state == sAttack1)
        {
            // The attack runs faster, at 0.15 seconds per frame against 0.2.
            heroAnim.interval = 0.15f;
        }
        else
        {
            heroAnim.interval = 0.2f;
        }
        // Restarts from the first frame so the new clip does not resume mid-way.
        heroAnim.currentClip = 0;
    }
}
