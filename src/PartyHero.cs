/*
 * Handles pressing, holding and tapping a hero entry on a party-building screen. While the entry
 * is held, Update fires _onLongPress every _intervalAction seconds. Once the accumulated time
 * reaches LongTouchTime, it shows the hero's guild in the HeroDesc panel and scrolls the party
 * pages to the party that holds the hero. On release, a short press adds the hero to, or removes
 * it from, the party on page Party.PageCnt, keeping the Heros box on screen and the Party table's
 * p1–p5 slots in step. GuildCheck(1) queues a guild name in GuildNames, and the next Update shows
 * it through ViewGuildName, which then plays the guild bonus animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PartyHero : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent _onLongPress = new UnityEvent();
    public float _intervalAction = 0.2f;
    public bool _callEventFirstPress = false;
    /// <summary>
    /// True from a press accepted by OnPointerDown until OnPointerUp; Update only counts hold time
    /// while it is set.
    /// </summary>
    public bool _pressed { get; private set; }
    /// <summary>
    /// Hand-off between GuildCheck(int) and Update: a name left here is shown by ViewGuildName on
    /// the next frame, and the list is then cleared so the message appears only once.
    /// </summary>
    private List<string> GuildNames = new List<string>();
    private List<int> GuildCount = new List<int>();

    /// <summary>
    /// Hold time, in seconds since the press, at which _onLongPress next fires; it grows by
    /// _intervalAction per firing and is reset to 0 on release.
    /// </summary>
    private float _nextTime;
    private float _pressTime;
    /// <summary>
    /// Hold threshold compared against _nextTime; with the default 0.2 interval it is reached after
    /// about 25 firings, roughly five seconds of holding.
    /// </summary>
    private float LongTouchTime = 5.0f;
    private RectTransform prefab;
    private int GuildNumCount;
    /// <summary>
    /// Effect prefab placed under a hero in the Heros box as a child named "effect_up" to mark a
    /// guild bonus.
    /// </summary>
    public RectTransform Pup;
    private float _chargePower = 0f;
    /// <summary>
    /// Hold stage: 0 means counting, 1 means the threshold was just reached and the guild info
    /// should be shown, and 2 means it was already shown for this press.
    /// </summary>
    private int LongTouchFlg = 0;
    private bool btnChar = false;

    void Start()
    {
    }

    void Update()
    {
        if (LongTouchFlg == 0 && _pressed)
        {
            // Elapsed real time is measured against _nextTime instead of being reset, so a slow
            // frame catches up by one firing per frame rather than skipping firings.
            if (_nextTime < Time.realtimeSinceStartup - _pressTime)
            {
                _onLongPress.Invoke();
                _nextTime += _intervalAction;

                if(_nextTime >= LongTouchTime)
                {
                    LongTouchFlg = 1;
                }
            }
        }

        // Runs on a single frame only, because it ends by moving the stage to 2; OnPointerUp puts
        // it back to 0.
        if(LongTouchFlg == 1)
        {
            // The parent object's name must be the hero's 1-based id; General's arrays are indexed
            // by id-1.
            int id = int.Parse(this.gameObject.transform.parent.name);

            GameObject goHeroDesc = GameObject.Find("Canvas 1/HeroDesc");
            goHeroDesc.GetComponent<Image>().color = new Color(231f / 255f, 1f, 1f, 240f / 255f);
            goHeroDesc.transform.FindChild("Text").GetComponent<Text>().text = "所属ギルド [" + General.guildName[id-1] + "]";
            goHeroDesc.transform.FindChild("Text").GetComponent<Text>().color = new Color(0f, 0f, 0f, 255f);

            // PartyIn writes this Pt text and PartyOut empties it, so a non-empty value means the
            // hero has been placed in a party and there is a page to scroll to.
            if (this.gameObject.transform.parent.FindChild("Pt").GetComponent<Text>().text != string.Empty)
            {
                // The distance between the first two page objects gives the page pitch. Example:
                // x1=100 and x2=300 give distance -200, and for partyID 2 the target is x3 = 100 +
                // (-200 × 3) = -500.
                float x1 = GameObject.Find("Canvas/ScrollView/content/0").transform.position.x;
                float x2 = GameObject.Find("Canvas/ScrollView/content/1").transform.position.x;
                float distance = x1 - x2;
                float x3 = -(distance / 2) + distance * (General.partyID[id-1] + 1);
                
                GameObject goContent = GameObject.Find("Canvas/ScrollView/content");
                iTween.MoveTo(goContent, iTween.Hash("x", x3, "time", 0.5f,
                                                     "oncomplete", "OnCompleteHandler",
                                                     "oncompletetarget", this.gameObject) );
                // Keeps the current page index in step with the page being scrolled to, since
                // later taps act on Party.PageCnt.
                Party.PageCnt = General.partyID[id-1];
            }
    
            LongTouchFlg = 2;
        }

        // GuildNames is filled by GuildCheck(1) during a tap, so the message is shown on the frame
        // after the hero joins.
        if(GuildNames.Count > 0)
        {
            ViewGuildName();
            GuildNames.Clear();
        }
    }
    
    public void OnPointerDown(PointerEventData _eventData)
    {
        // Presses are ignored unless Party.onCondition is 0, so no hold or tap logic runs in any
        // other screen condition.
        if(Party.onCondition == 0)
        {
            _pressed = true;
            _pressTime = Time.realtimeSinceStartup;

            if (_callEventFirstPress)
            {
                _onLongPress.Invoke();
            }
        }
    }
    
    public void OnPointerUp(PointerEventData _eventData)
    {
        // Without a matching accepted press nothing is reset or toggled.
        if (!_pressed) return;
        _pressed = false;
        _chargePower = 0;
        LongTouchFlg = 0;
        int QuestFlg = 0;

        GameObject goHeroDesc = GameObject.Find("Canvas 1/HeroDesc");
        // Hides the description panel and its text by giving them zero alpha.
        goHeroDesc.GetComponent<Image>().color = new Color(231f, 255f, 255f, 0f);
        goHeroDesc.transform.FindChild("Text").GetComponent<Text>().color = new Color(0f, 0f, 0f, 0f);

        Text comment = GameObject.Find("Canvas/ScrollView/content/" + Party.PageCnt + "/MSG").GetComponent<Text>();

        // When the current page's MSG text equals either of these two strings, the tap below still
        // runs its lookups but neither adds nor removes a hero.
        if (comment.text == "クエスト出発中" || comment.text == "퀘스트진행중")
        {
            QuestFlg = 1;
        }

        // A release before the hold threshold counts as a tap; a long hold only shows the info
        // panel.
        if (_nextTime < LongTouchTime)
        {
            int JoinFlg = 0;
            int GroupID = 0;

            int id = int.Parse(this.gameObject.transform.parent.name);

            SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");

            int Ct = 0;
            // Makes sure the Party table has a row for the current page, because PartyIn later
            // only updates that row.
            DataTable data = sqlDB.ExecuteQuery("select count(id) as ct from Party where id=" + Party.PageCnt);

            foreach (DataRow row in data.Rows)
            {
                Ct = (int)row["ct"];
            }

            if (Ct == 0)
            {
                sqlDB.ExecuteQuery("insert into Party values(" + Party.PageCnt + ",'',0,0,0,0,0)");
            }

            string query = "select * from Party";
            DataTable dt = sqlDB.ExecuteQuery(query);

            int Carrent = 0;
            int Flg = 0;

            // Scans every party row; Flg becomes 1 if the hero sits in any slot, and GroupID keeps
            // the id of the last row that contains it.
            foreach (DataRow row in dt.Rows)
            {
                Carrent = (int)row["id"];

                if (id == (int)row["p1"])
                {
                    JoinFlg = 1;
                }
                if (id == (int)row["p2"])
                {
                    JoinFlg = 2;
                }
                if (id == (int)row["p3"])
                {
                    JoinFlg = 3;
                }
                if (id == (int)row["p4"])
                {
                    JoinFlg = 4;
                }
                if (id == (int)row["p5"])
                {
                    JoinFlg = 5;
                }

                // JoinFlg is cleared again so the next row is judged only on its own slots.
                if (JoinFlg >= 1)
                {
                    GroupID = Carrent;
                    Flg = 1;
                    JoinFlg = 0;
                }
            }

            // A hero in no party joins the current page; a hero in this page's party leaves it; a
            // hero in another page's party is left as it is.
            if (QuestFlg == 0)
            {
                if (Flg == 0)
                {
                    PartyIn();
                }
                else if (GroupID == Party.PageCnt)
                {
                    PartyOut(id);
                }
            }
        }

        // Clears the hold timer so the next press starts counting from zero.
        _nextTime = 0f;
    }

    /// <summary>
    /// Adds this hero to the current page's party, unless the Heros box already has
    /// Party.PartyNumMax children. It then rebuilds the page's slot row from the box.
    /// </summary>
    void PartyIn()
    {
        GameObject goBox = GameObject.Find("Canvas/ScrollView/content/" + Party.PageCnt + "/Heros");
        int BoxCt = goBox.transform.childCount;


        if (BoxCt < Party.PartyNumMax)
        {
            GameObject prefabAnim = (GameObject)Resources.Load("Prefab/pAnimHero");
            RectTransform RectPrefab = prefabAnim.GetComponent<RectTransform>();

            string name = this.gameObject.transform.parent.name;
            int id = int.Parse(name);

            // Records which page now holds the hero; Update reads this value to scroll to it.
            General.partyID[id - 1] = Party.PageCnt;


            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_equip");
            SpriteAnimation anim = RectPrefab.GetComponent<SpriteAnimation>();
            
            if(General.heros[id-1 , 0] == null)             General.HeroLoad(id-1);
            
            
            // The clip list is set on the loaded prefab before Instantiate, so the new instance
            // starts with the idle frames 0, 1, 2, 1 looping.
            anim.clips = new List<Sprite>();
            
            anim.clips.Add(General.heros[id-1 , 0]);
            anim.clips.Add(General.heros[id-1 , 1]);
            anim.clips.Add(General.heros[id-1 , 2]); 
            anim.clips.Add(General.heros[id-1 , 1]); 
            
            anim.isLoop = true;
            
            RectTransform rt = Instantiate(RectPrefab);
            // The negative x scale mirrors the sprite horizontally.
            rt.localScale = new Vector3(-103f,103f);
            
            rt.name = "" + id;
            rt.SetParent(goBox.transform , false);
            
            Text goPt = GameObject.Find("Canvas 1/ScrollView/Content/" + name + "/Pt").GetComponent<Text>();
            goPt.text = "使用中";

            // GetComponentsInChildren also returns the box itself and any nested objects, such as
            // effect_up. Their names fail int.Parse, are logged and skipped, so only hero ids
            // remain, in hierarchy order with the new hero last.
            Transform[] children = goBox.transform.GetComponentsInChildren<Transform>();

            List<int> heroIDs = new List<int>();
            foreach (Transform hero in children)
            {
                try
                {
                    heroIDs.Add(int.Parse(hero.name));
                }
                catch (System.Exception e)
                {
                    Debug.Log("error : " + e);
                }
            }


            // 足りないkeyに例外が起こらないように0をadd
            for (int _i = heroIDs.Count; _i < Party.PartyNumMax; _i++)
            {
                heroIDs.Add(0);
            }

            SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");

            // Indexes 0 through 4 are read, so this relies on the list having been padded to at
            // least five entries.
            string tail = "p1=" + heroIDs[0] + ",p2=" + heroIDs[1] + ",p3=" + heroIDs[2] + ",p4=" + heroIDs[3] + ",p5=" + heroIDs[4];
            tail = "update Party set " + tail + " where id=" + Party.PageCnt;
            sqlDB.ExecuteQuery(tail);
            // Argument 1 lets GuildCheck queue a guild message for the hero just added.
            GuildCheck(1);
        }
    }

    /// <summary>
    /// Removes hero num from the current page's box and party row. It then recounts that hero's
    /// guild among the remaining members and redraws the effect_up markers on that guild's heroes.
    /// </summary>
    public void PartyOut(int num)
    {
        GameObject hero = GameObject.Find("Canvas/ScrollView/content/" + Party.PageCnt + "/Heros/" + num);

        Destroy(hero);

        string query = "select * from Party where id=" + Party.PageCnt;
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        DataTable data = sqlDB.ExecuteQuery(query);

        List<int> heroIDs = new List<int>();

        // Reads the five slots of the current page's row in order p1 to p5.
        foreach (DataRow row in data.Rows)
        {
            heroIDs.Add((int)row["p1"]);
            heroIDs.Add((int)row["p2"]);
            heroIDs.Add((int)row["p3"]);
            heroIDs.Add((int)row["p4"]);
            heroIDs.Add((int)row["p5"]);
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("poyo");

        // Only the first matching slot is removed, and the loop stops right away because the list
        // is modified. Later heroes shift left: [3,7,9,0,0] without 7 becomes [3,9,0,0] and is
        // padded back to [3,9,0,0,0].
        foreach (int id in heroIDs)
        {
            if (id == num)
            {
                heroIDs.Remove(id);
                break;
            }
        }

        Text goPt = GameObject.Find("Canvas 1/ScrollView/Content/" + num + "/Pt").GetComponent<Text>();
        goPt.text = string.Empty;

        string sql = string.Empty;

        for (int _i = heroIDs.Count; _i < Party.PartyNumMax; _i++)
        {
            heroIDs.Add(0);
        }

        sql = "p1=" + heroIDs[0] + ",p2=" + heroIDs[1] + ",p3=" + heroIDs[2] + ",p4=" + heroIDs[3] + ",p5=" + heroIDs[4];
        sql = "update Party set " + sql + " where id=" + Party.PageCnt;
        sqlDB.ExecuteQuery(sql);

        // With argument 0, GuildCheck never adds to GuildNames, so leaving a party shows no guild
        // message.
        GuildCheck(0);

        // Builds an OR filter over the padded slot list, zeros included, for the count query
        // below.
        string ids = string.Empty;

        for (int _i = 0; _i < heroIDs.Count; _i++)
        {
            if (_i != heroIDs.Count - 1)
            {
                ids += "guild_hero_master.id=" + heroIDs[_i] + " Or ";
            }
            else
            {
                ids += "guild_hero_master.id=" + heroIDs[_i];
            }
        }

        // Looks up the guild of the hero that left, then lists every hero of that guild.
        sql = "select * from guild_hero_master where id=" + num;
        data = sqlDB.ExecuteQuery(sql);
        int guildid = 0;

        foreach (DataRow row in data.Rows)
        {
            guildid = (int)row["guildid"];
        }

        sql = "select * from guild_hero_master where guildid=" + guildid;
        data = sqlDB.ExecuteQuery(sql);

        heroIDs.Clear();

        foreach (DataRow row in data.Rows)
        {
            heroIDs.Add((int)row["id"]);
        }

        // Counts how many of the remaining party members belong to that guild; cnt stays 0 if none
        // do.
        sql = "select count(id) as ct , guildid from guild_hero_master where " + ids + " group by guildid HAVING (((guild_hero_master.guildid)=" + guildid + "))";
        data = sqlDB.ExecuteQuery(sql);

        int cnt = 0;

        foreach(DataRow row in data.Rows)
        {
            cnt = (int)row["ct"];
        }

        // Each of the guild's heroes still in the box loses its marker and gets a new one only
        // while at least two guild members remain.
        for (int _i = 0; _i < heroIDs.Count; _i++)
        {
            GameObject goBox = GameObject.Find("Canvas/ScrollView/content/" + Party.PageCnt + "/Heros/" + heroIDs[_i]);
            if (goBox != null)
            {
                Transform effect = goBox.transform.FindChild("effect_up");
                if (effect != null)
                    Destroy(effect.gameObject);
                
                if (goBox != null)
                {
                    if(cnt > 1)
                    {
                        Vector3 plus = new Vector3(-0.05f, -0.08f);
                        RectTransform PupInstance = Instantiate(Pup, plus, Quaternion.identity);
                        PupInstance.name = "effect_up";

                        PupInstance.SetParent(goBox.transform, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the current page's non-zero slots and treats the last one as the hero just added. When
    /// arg is 1 and that hero's guild appears more than once in the party, it queues the guild's
    /// name in GuildNames.
    /// </summary>
    public void GuildCheck(int arg)
    {

        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string sql = "select * from Party where id=" + Party.PageCnt;

        DataTable data = sqlDB.ExecuteQuery(sql);

        List<int> heroIDs = new List<int>();

        foreach (DataRow row in data.Rows)
        {
            if ((int)row["p1"] != 0 && row["p1"] != null)
                heroIDs.Add((int)row["p1"]);
            if ((int)row["p2"] != 0 && row["p2"] != null)
                heroIDs.Add((int)row["p2"]);
            if ((int)row["p3"] != 0 && row["p3"] != null)
                heroIDs.Add((int)row["p3"]);
            if ((int)row["p4"] != 0 && row["p4"] != null)
                heroIDs.Add((int)row["p4"]);
            if ((int)row["p5"] != 0 && row["p5"] != null)
                heroIDs.Add((int)row["p5"]);
        }

        if (heroIDs.Count > 0)
        {
            // The newest hero is the last non-zero slot, because PartyIn writes the box order with
            // the new hero at the end.
            int AddNum = heroIDs[heroIDs.Count - 1];
            string AddGuildName = string.Empty;
            sql = "SELECT guild_Name_master.name FROM guild_Name_master INNER JOIN guild_hero_master ON guild_Name_master.id = guild_hero_master.guildid WHERE guild_hero_master.id=" + AddNum;

            data = sqlDB.ExecuteQuery(sql);

            foreach (DataRow row in data.Rows)
            {
                AddGuildName = (string)row["name"];
            }

            string ids = string.Empty;

            for (int _i = 0; _i < heroIDs.Count; _i++)
            {
                if (_i != heroIDs.Count - 1)
                {
                    ids += "guild_hero_master.id=" + heroIDs[_i] + " Or ";
                }
                else
                {
                    ids += "guild_hero_master.id=" + heroIDs[_i];
                }
            }
            
            // Groups the party members by guild name to get each guild's member count.
            sql = "SELECT guild_Name_master.name, Count(guild_Name_master.name) AS cnt FROM guild_Name_master INNER JOIN guild_hero_master ON guild_Name_master.id = guild_hero_master.guildid WHERE " + ids + " GROUP BY guild_Name_master.name;";

            data = sqlDB.ExecuteQuery(sql);

            foreach (DataRow row in data.Rows)
            {
                int cnt = (int)row["cnt"];

                // Example: if the party holds two heroes from the same guild as the new hero, cnt
                // is 2 and that guild's name is queued.
                if (cnt > 1 && arg == 1 && (string)row["name"] == AddGuildName)
                    GuildNames.Add((string)row["name"]);
            }
            
            if (GuildNames.Count > 0)
            {
                if(GuildNames[GuildNames.Count-1] != AddGuildName)
                    GuildNames.Clear();
            }
        }
    }

    /// <summary>
    /// Replaces any open message panel with a new one showing the last queued guild name, then
    /// applies the bonus animation to the party.
    /// </summary>
    void ViewGuildName()
    {
        GameObject goBox = GameObject.Find("PanelCanvas/MsgPanel");
        if (goBox != null)
        {
            Destroy(goBox);
        }
        GameObject prefabPanel = (GameObject)Resources.Load("Prefab/MsgPanel");

        GameObject PanelCanvas = GameObject.Find("PanelCanvas");

        RectTransform RectPrefab = prefabPanel.GetComponent<RectTransform>();

        RectTransform PanelInstance = Instantiate(RectPrefab);
        PanelInstance.name = "MsgPanel";
        PanelInstance.localPosition = new Vector3(0, 480);
        PanelInstance.SetParent(PanelCanvas.transform, false);
        
        Text goMsg = PanelInstance.FindChild("Text").GetComponent<Text>();
        goMsg.text = GuildNames[GuildNames.Count - 1];

        // The parameterless overload below does the visual part of the guild bonus.
        GuildCheck();
    }
    
    /// <summary>
    /// Finds every guild with more than one member in the current page's party. Each of that
    /// guild's heroes in the Heros box gets a one-shot frame sequence and, if it has none, an
    /// effect_up marker.
    /// </summary>
    void GuildCheck()
    {
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string sql = "select * from Party where id=" + Party.PageCnt;
        
        DataTable data = sqlDB.ExecuteQuery(sql);
        
        List<int> heroIDs = new List<int>();
        
        foreach (DataRow row in data.Rows)
        {
            if ((int)row["p1"] != 0 && row["p1"] != null)
                heroIDs.Add((int)row["p1"]);
            if ((int)row["p2"] != 0 && row["p2"] != null)
                heroIDs.Add((int)row["p2"]);
            if ((int)row["p3"] != 0 && row["p3"] != null)
                heroIDs.Add((int)row["p3"]);
            if ((int)row["p4"] != 0 && row["p4"] != null)
                heroIDs.Add((int)row["p4"]);
            if ((int)row["p5"] != 0 && row["p5"] != null)
                heroIDs.Add((int)row["p5"]);
        }
        
        if (heroIDs.Count == 0)
        {
            return;
        }

        string ids = string.Empty;
        
        for(int _i = 0 ; _i < heroIDs.Count ; _i++)
        {            
            if (_i != heroIDs.Count - 1)
            {
                ids += "guild_hero_master.id=" + heroIDs[_i] + " Or ";
            }
            else
            {
                ids += "guild_hero_master.id=" + heroIDs[_i];
            }
        }
        
        // The HAVING clause keeps only guilds with at least two members in the party.
        sql = "SELECT guild_Name_master.name, guild_hero_master.guildid, Count(guild_Name_master.name) AS cnt FROM guild_Name_master INNER JOIN guild_hero_master ON guild_Name_master.id = guild_hero_master.guildid WHERE " + ids + " GROUP BY guild_Name_master.name, guild_hero_master.guildid HAVING (((Count(guild_Name_master.name))>1))";
        
        data = General.sqlDB.ExecuteQuery(sql);
        List<int> Guilds = new List<int>();

        foreach (DataRow row in data.Rows)
        {
            Guilds.Add((int)row["guildid"]);
        }

        // Lists all heroes of those guilds, including ones not in the party; the Find below skips
        // any that are not in the box.
        List<int> heroID = new List<int>();
        
        for (int _i = 0; _i < Guilds.Count; _i++)
        {
            sql = "select * from guild_hero_master where guildid=" + Guilds[_i];
            data = General.sqlDB.ExecuteQuery(sql);

            foreach (DataRow row in data.Rows)
            {
                heroID.Add((int)row["id"]);
            }
        }

        Vector3 plus = new Vector3(-0.05f, -0.08f);

        for (int _i = 0; _i < heroID.Count; _i++)
        {
            GameObject goHeroBox = GameObject.Find("Canvas/ScrollView/content/" + Party.PageCnt + "/Heros/" + heroID[_i]);
            if (goHeroBox != null)
            {
                // Loads the hero's sprites on demand, since frames 9 to 11 are read right after.
                if(General.heros[int.Parse(goHeroBox.name)-1 , 0] == null)
                {
                    General.HeroLoad(int.Parse(goHeroBox.name) - 1);
                }
                GameObject goEffect = GameObject.Find("Canvas/ScrollView/content/" + Party.PageCnt + "/Heros/" + heroID[_i] + "/effect_up");

                SpriteAnimation anim = goHeroBox.GetComponent<SpriteAnimation>();
                anim.clips = new List<Sprite>();
                
                // The sequence plays 9 and 10, then holds 11 for six frames, and does not loop.
                anim.clips.Add(General.heros[int.Parse(goHeroBox.name)-1 , 9]);
                anim.clips.Add(General.heros[int.Parse(goHeroBox.name)-1 , 10]);
                anim.clips.Add(General.heros[int.Parse(goHeroBox.name)-1 , 11]);
                anim.clips.Add(General.heros[int.Parse(goHeroBox.name)-1 , 11]);
                anim.clips.Add(General.heros[int.Parse(goHeroBox.name)-1 , 11]);
                anim.clips.Add(General.heros[int.Parse(goHeroBox.name)-1 , 11]);
                anim.clips.Add(General.heros[int.Parse(goHeroBox.name)-1 , 11]);
                anim.clips.Add(General.heros[int.Parse(goHeroBox.name)-1 , 11]);
                
                anim.isLoop = false;
    
                // Checking for an existing marker keeps repeated calls from stacking several
                // effects on one hero.
                if (goEffect == null)
                {
                    RectTransform PupInstance = Instantiate(Pup, plus, Quaternion.identity);
                    PupInstance.SetParent(goHeroBox.transform, false);
                    
                    PupInstance.name = "effect_up";
                }
            }
        }
    }

    /// <summary>
    /// Sets btnChar and adds to _chargePower through LongPress; OnPointerUp resets _chargePower to
    /// 0.
    /// </summary>
    public void HeroClick()
    {
        btnChar = true;
        LongPress();
    }

    public void LongPress()
    {
        _chargePower += 3.0f;
    }


}
