/*
 * Lists recruitable heroes, those with level 0 in the Hero table, as cards showing their stats,
 * guild, portrait and price. Each card is named by its hero id, which joinnewhero reads when the
 * join button on it is pressed. The button is disabled when the player's money is below that
 * hero's price.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Data;

public class joinhero : MonoBehaviour
{
    [SerializeField]
    private RectTransform prefab;
    // Use this for initialization
    void Start()
    {
        General.partyName.Clear();
        General.guildName.Clear();
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        string sqlQuery = "SELECT Hero.* FROM Hero where lv=0;";
        DataTable dt = sqlDB.ExecuteQuery(sqlQuery);
        foreach (DataRow dr in dt.Rows)
        {

            RectTransform newPrefab = Instantiate(prefab);
            int id = (int)dr["id"];
            newPrefab.SetParent(this.transform, false);
            newPrefab.gameObject.SetActive(true);
            newPrefab.name = string.Empty + id;

            string gName = General.getGuildName(id);

            // Hero ids are 1-based while the status array, portrait table and price table are
            // 0-based, hence id - 1 throughout.
            HeroStatusClass.HeroStatus hs = HeroStatusClass.Heros[id - 1];
            newPrefab.FindChild("StatusPanel/Atk").GetComponent<Text>().text = "攻:" + General.StringFormat(hs.Atk);
            newPrefab.FindChild("StatusPanel/def").GetComponent<Text>().text = "防:" + General.StringFormat(hs.Def);
            newPrefab.FindChild("StatusPanel/sch").GetComponent<Text>().text = "探:" + General.StringFormat(hs.Sch);

            newPrefab.FindChild("guild/guildname").GetComponent<Text>().text = gName;
            newPrefab.FindChild("Image").GetComponent<Image>().sprite = General.heros[id - 1, 0];
            System.Numerics.BigInteger pr = HeroListContent.HeroPrise(id - 1);
            newPrefab.FindChild("gold/gold").GetComponent<Text>().text = General.StringFormat(pr) + "G";
            // The card stays visible but can't be pressed; the price is checked again in
            // joinnewhero.join.
            if (General.Money < HeroListContent.HeroPrise(id - 1))
            {
                newPrefab.FindChild("Button").GetComponent<Button>().interactable = false;
            }
        }

    }
    // Update is called once per frame
    void Update()
    {
    }
}
