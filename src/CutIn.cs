/*
 * Plays a special-move cut-in: a hero slides in over two endlessly scrolling background strips,
 * changing from its wait pose to its attack pose. The move's name then fades in, and the whole
 * object fades out and destroys itself. Start wires up the child objects, starts the hero tween
 * and picks the name from SPName by General.SPAchar, in Korean or Japanese. Update scrolls the
 * strips, shows the name after a short delay, and begins the closing fade once the text's fade
 * script reports finish. The iTween completion callbacks carry the remaining steps.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 敵に攻撃する必殺技の演出をするスクリプト
/// </summary>
public class CutIn : MonoBehaviour
{
    private GameObject g;//勇者のGameObject
    private GameObject _cutin;//カットインのGameObject
    private RectTransform _bg1;//背景画像
    private RectTransform _bg2;//背景画像2
    private RectTransform cutinHero;//カットインに表示する勇者のRect
    private Text t;//技名テキスト
    private fade tf;
    /// <summary>
    /// Width of one strip, used to place a wrapping strip directly behind the other.
    /// </summary>
    private float w;//背景画像のサイズ
    /// <summary>
    /// 0 until the name text is placed and its fade-in started, then 1, so that happens only once.
    /// </summary>
    private int tflg;//文字移動完了フラグ
    /// <summary>
    /// Seconds left before the name appears; Start sets it to 0.1.
    /// </summary>
    private float timer;//文字移動タイマー
    /// <summary>
    /// Indexed by General.SPAchar; entry 0 is empty, so index 0 shows no name, and indices outside
    /// 0 to 63 throw.
    /// </summary>
    string[] SPName = new string[64];//技名

    void Start () {
        timer = 0.1f;

        //カットインオブジェクトを取得
        _cutin = GameObject.Find("CutIn");

        //カットインシーン内の子オブジェクトを取得
        _bg1 = (RectTransform)_cutin.transform.FindChild("bg1");
        _bg2 = (RectTransform)_cutin.transform.FindChild("bg2");

        //必殺技を撃つ勇者と技名を表示するオブジェクト
        cutinHero= (RectTransform)_cutin.transform.FindChild("CutInHero");
        t = _cutin.transform.FindChild("TCanvas/Text").GetComponent<Text>();

        //背景画像のスプライト画像を取得
        Image img = _bg1.GetComponent<Image>();

        //フェードスクリプトを取得
        tf = t.GetComponent<fade>();
        // Keeps the name text waiting until OnCompleteHandler1 starts its fade-in.
        tf.fadeState = fade.FADE_STATE.WAIT;

        //背景画像のRectTransformのsizeDeltaから幅を取得
        w = img.GetComponent<RectTransform>().sizeDelta.x;

        // After a 0.2 s delay the hero slides to x 0 over 0.8 s; on arrival, OnCompleteHandlerHero
        // switches it to the attack pose.
        iTween.MoveTo(cutinHero.gameObject, iTween.Hash("x", 0f, "time", 0.8f, "delay", 0.2f, "oncomplete", "OnCompleteHandlerHero", "oncompletetarget", this.gameObject));

        Heros hero = cutinHero.GetComponent<Heros>();
        hero.herostate = Heros.Hero_State.Wait;
        hero.State_Wait(2);

        // Korean devices get the Korean names; every other system language gets the Japanese
        // table.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            SPName[0] = "";
            SPName[1] = "병사의 긍지";
            SPName[2] = "백스텀프";
            SPName[3] = "월하호접란";
            SPName[4] = "스타폴";
            SPName[5] = "사이클론러쉬";
            SPName[6] = "암흑일격";
            SPName[7] = "메드타이푼";
            SPName[8] = "풍신난무";
            SPName[9] = "진・무쌍검";
            SPName[10] = "그랜드버스터";
            SPName[11] = "대지의 분노";
            SPName[12] = "독침난사";
            SPName[13] = "용의 포효";
            SPName[14] = "수룡폭참";
            SPName[15] = "성검의 빛";
            SPName[16] = "오의・팔룡격";
            SPName[17] = "구두용섬";
            SPName[18] = "폭룡의 외침";
            SPName[19] = "붉은 눈동자";
            SPName[20] = "일도양단";
            SPName[21] = "암중기습";
            SPName[22] = "비검・번뇌참";
            SPName[23] = "블루라이트닝";
            SPName[24] = "소울이터";
            SPName[25] = "비기・염룡소환";
            SPName[26] = "영겁의 시련";
            SPName[27] = "큐리오시티";
            SPName[28] = "흑마법・사령소환";
            SPName[29] = "금지마법・킹드래곤";
            SPName[30] = "비술・팬드래곤";
            SPName[31] = "비검・사막무";
            SPName[32] = "귀참";
            SPName[33] = "염화";
            SPName[34] = "이터널봄버";
            SPName[35] = "수왕원무권";
            SPName[36] = "난격・신무월";
            SPName[37] = "딕셔너리워";
            SPName[38] = "수왕・진홍각";
            SPName[39] = "진공 츠바메가에시";
            SPName[40] = "마리오네트 크라임";
            SPName[41] = "파이브스타 킬링";
            SPName[42] = "검은 장막";
            SPName[43] = "플레임 아기토";
            SPName[44] = "메지컬 부스터";
            SPName[45] = "약초던지기";
            SPName[46] = "비연참";
            SPName[47] = "망자의 숨결";
            SPName[48] = "궁극마법・기가메테오";
            SPName[49] = "마탄의 사수";
            SPName[50] = "비술・파이널윈드";
            SPName[51] = "혼내줄께요";
            SPName[52] = "달빛베기";
            SPName[53] = "발키리 슬래쉬";
            SPName[54] = "기간트 스매쉬";
            SPName[55] = "템페스트 라이징";
            SPName[56] = "그랜다이져";
            SPName[57] = "최종마법・데스스퀘어";
            SPName[58] = "여전사의 검";
            SPName[59] = "천계의 분노";
            SPName[60] = "비검・일섬작렬";
            SPName[61] = "월아천위";
            SPName[62] = "저주・환상의 끝";
            SPName[63] = "어떤과학의 소전자포";
        }
        else
        {
            SPName[0] = "";
            SPName[1] = "衛兵の誇り";
            SPName[2] = "バックスタブ";
            SPName[3] = "月下胡蝶乱";
            SPName[4] = "エクスプロード・スター";
            SPName[5] = "エッジサイクロン";
            SPName[6] = "黒の斬撃";
            SPName[7] = "ヤークトタイフーン";
            SPName[8] = "風神乱舞";
            SPName[9] = "真・桜の舞";
            SPName[10] = "グランドバスター";
            SPName[11] = "大地の怒り";
            SPName[12] = "毒檄無双";
            SPName[13] = "龍の咆哮";
            SPName[14] = "水龍曝斬";
            SPName[15] = "聖剣の煌き";
            SPName[16] = "奥技・八又龍";
            SPName[17] = "九頭龍尖";
            SPName[18] = "燃えし龍の雄叫び";
            SPName[19] = "真紅の瞳";
            SPName[20] = "グラン・ソー";
            SPName[21] = "メラン・ダー";
            SPName[22] = "秘剣・葵の太刀";
            SPName[23] = "エグゾジャリバー";
            SPName[24] = "ソウルイーター";
            SPName[25] = "秘技・爆龍召喚";
            SPName[26] = "永久の煉獄";
            SPName[27] = "キュリオネス";
            SPName[28] = "魔技・死霊召喚";
            SPName[29] = "禁術・リィンドラゴン";
            SPName[30] = "秘術・バーンドラゴン";
            SPName[31] = "秘剣・砂塵の舞";
            SPName[32] = "鬼撫";
            SPName[33] = "陽炎";
            SPName[34] = "エターナルポムポム";
            SPName[35] = "獣王円舞拳";
            SPName[36] = "乱撃・神無月";
            SPName[37] = "ディクショナリィ・ウォー";
            SPName[38] = "獣王・紅の演武";
            SPName[39] = "真空燕返し";
            SPName[40] = "ライオネット・クライム";
            SPName[41] = "ファイブ・ステップ・キリング";
            SPName[42] = "黒の断章";
            SPName[43] = "ブレイムズ・アギト";
            SPName[44] = "マジカルブースター";
            SPName[45] = "超絶薬草投げ";
            SPName[46] = "飛燕斬";
            SPName[47] = "煉獄王の怒り";
            SPName[48] = "究極魔法・ギガメテオ";
            SPName[49] = "魔弾の射手";
            SPName[50] = "秘術・カラミティウィンド";
            SPName[51] = "おいろけあたっく";
            SPName[52] = "白坂月";
            SPName[53] = "戦乙女の嘆き";
            SPName[54] = "ギガントファング";
            SPName[55] = "テンペストライズ";
            SPName[56] = "グランダッシャー";
            SPName[57] = "最終魔法・ワーズスクエア";
            SPName[58] = "戦乙女の剣";
            SPName[59] = "天の神々の怒り";
            SPName[60] = "真剣・幻想世界の桜";
            SPName[61] = "月牙天衝";
            SPName[62] = "第十曲・夢幻の如く";
            SPName[63] = "エクソダスフォース・エクリプス ";
        }
        t.text = SPName[General.SPAchar];
    }

    void Update () {

        // Each strip moves 20 units right per frame, so the scroll speed follows the frame rate,
        // not Time.deltaTime.
        _bg1.Translate(Vector3.right * 20);
        _bg2.Translate(Vector3.right * 20);

        // Wrap example with w 900: bg1 reaches 830 while bg2 sits at -70, so bg1 jumps to -970,
        // directly left of bg2, and the pair keeps covering the view.
        if (830f <= _bg1.localPosition.x)
        {
             _bg1.localPosition = new Vector3(_bg2.localPosition.x - w, 0f);
        }
         if (830f <= _bg2.localPosition.x)
          {
             _bg2.localPosition = new Vector3(_bg1.localPosition.x -w, 0f);
         }


        // Once the text's fade script reports finish, the whole cut-in fades to alpha 0 over 0.5
        // s, and OnCompleteHandler2 then destroys it.
        if (tf.finish)
        {
            iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0.5f, "oncomplete", "OnCompleteHandler2", "oncompletetarget", this.gameObject));
        }
        // The countdown runs only until the name has been shown.
        if (tflg == 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                OnCompleteHandler1();
            }
        }
	}
    private void OnCompleteHandlerHero()
    {
        Heros hero = cutinHero.GetComponent<Heros>();
        hero.herostate = Heros.Hero_State.Attack1;
        hero.State_Attack1(2);
    }
    private void OnCompleteHandler1()
    {
        // Moves the name to its display position and starts its fade-in.
        t.transform.localPosition = new Vector3(340f, 145f);
        tf.fadeState = fade.FADE_STATE.FADE_IN;
        tflg = 1;
    }
    private void OnCompleteHandler2()
    {
        // Removes the cut-in object that carries this script, ending the effect.
        Destroy(this.gameObject);
    }
}
