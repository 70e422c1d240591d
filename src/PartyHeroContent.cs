/*
 * Builds the list of owned heroes (lv above 0) when the object wakes, one card per hero under this
 * object. Each card shows the sprite, level, localized stats and guild name. First it fills
 * PartyListCreate.PartyInHeros from every party's slots, so heroes already in a party show as in
 * use and have their sprite hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyHeroContent : MonoBehaviour {

    public RectTransform Hero;
    float ct = 0f;
    
	void Awake () {

        // Cleared first, so the list reflects only the Party table as read here.
        PartyListCreate.PartyInHeros.Clear();

        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string sql = "select * from party";
        DataTable data = sqlDB.ExecuteQuery(sql);

        foreach (DataRow row in data.Rows)
        {
            // Reads slots p1 up to pPartyNumMax; 0 means an empty slot.
            for (int _i = 1; _i <= Party.PartyNumMax; _i++)
            {
                int hid = (int)row["p" + _i];

                if(hid > 0)
                {
                    PartyListCreate.PartyInHeros.Add(hid);
                }
            }
        }

        sql = "select * from hero where lv>0";
        data = sqlDB.ExecuteQuery(sql);

        int heroID = 0;

        foreach (DataRow row in data.Rows)
        {
            RectTransform instance = Instantiate(Hero);
            heroID = (int)row["id"];
            // The card is named after the hero id.
            instance.name = string.Empty + heroID;

            if (General.heros[heroID - 1, 0] == null)
            {
                General.HeroLoad(heroID - 1);
            }

            instance.FindChild("PartyDragSprite").GetComponent<Image>().sprite = General.heros[heroID - 1, 0];
            // The sprite child is renamed to "Hero" + id, and the in-use check below finds it by
            // that name.
            instance.FindChild("PartyDragSprite").gameObject.name = "Hero" + heroID;
            
            instance.SetParent(this.gameObject.transform);
            
            instance.FindChild("Lv").GetComponent<Text>().text = "Lv:" + (int)row["Lv"];

            // Reset after SetParent, since reparenting can change the card's scale.
            instance.localScale = new Vector3(1f , 1f , 1f);

            // Stats come from HeroStatusClass.Heros at index id-1, the same 1-based-to-0-based
            // mapping used for the sprites.
            HeroStatusClass.HeroStatus status = HeroStatusClass.Heros[heroID-1];
                        
            instance.gameObject.SetActive(true);

            // The labels are Korean when the system language is Korean; every other language gets
            // the Japanese labels.
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                instance.FindChild("StatusPanel/Atk").GetComponent<Text>().text = "공:" + General.StringFormat(status.Atk);
                instance.FindChild("StatusPanel/def").GetComponent<Text>().text = "방:" + General.StringFormat(status.Def);
                instance.FindChild("StatusPanel/sch").GetComponent<Text>().text = "탐:" + General.StringFormat(status.Sch);
            }
            else
            {
                instance.FindChild("StatusPanel/Atk").GetComponent<Text>().text = "攻:" + General.StringFormat(status.Atk);
                instance.FindChild("StatusPanel/def").GetComponent<Text>().text = "防:" + General.StringFormat(status.Def);
                instance.FindChild("StatusPanel/sch").GetComponent<Text>().text = "探:" + General.StringFormat(status.Sch);
            }
            
            // A hero found in any party has its sprite hidden and the GuildID text set to the
            // in-use label; otherwise the sprite shows and the text is cleared.
            if (PartyListCreate.PartyInHeros.IndexOf(heroID) >= 0)
            {
                instance.FindChild("Hero"+heroID).GetComponent<Image>().enabled = false;
                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    instance.FindChild("GuildID").GetComponent<Text>().text = "사용중";
                }
                else
                {
                    instance.FindChild("GuildID").GetComponent<Text>().text = "使用中";
                }
            }
            else
            {
                instance.FindChild("Hero"+heroID).GetComponent<Image>().enabled = true;

                instance.FindChild("GuildID").GetComponent<Text>().text = string.Empty;
            }

            instance.FindChild("GuildNamePanel/GuildName").GetComponent<Text>().text = General.getGuildName(heroID);
            
        }
	}
}
