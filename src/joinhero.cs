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
        SqliteDatabase sql = new SqliteDatabase("GameMaster.db");
        string sqlQuery = "SELECT Hero.* FROM Hero where lv=0;";
        DataTable dt = sql.ExecuteQuery(sqlQuery);
        foreach (DataRow dr in dt.Rows)
        {

            RectTransform newPrefab = Instantiate(prefab);
            int id = (int)dr["id"];
            newPrefab.transform.SetParent(this.transform, false);
            newPrefab.gameObject.SetActive(true);
            newPrefab.name = string.Empty + id;

            string gName = General.getGuildName(id);

            HeroStatusClass.HeroStatus hs = HeroStatusClass.Heros[id - 1];
            newPrefab.transform.FindChild("StatusPanel/Atk").GetComponent<Text>().text = "攻:" + General.StringFormat(hs.Atk);
            newPrefab.transform.FindChild("StatusPanel/def").GetComponent<Text>().text = "防:" + General.StringFormat(hs.Def);
            newPrefab.transform.FindChild("StatusPanel/sch").GetComponent<Text>().text = "探:" + General.StringFormat(hs.Sch);

            newPrefab.transform.FindChild("guild/guildname").GetComponent<Text>().text = gName;
            newPrefab.transform.FindChild("Image").GetComponent<Image>().sprite = General.heros[id - 1, 0];
            System.Numerics.BigInteger pr = HeroListContent.HeroPrise(id - 1);
            newPrefab.transform.FindChild("gold/gold").GetComponent<Text>().text = General.StringFormat(pr) + "G";
            if (General.Money < HeroListContent.HeroPrise(id - 1))
            {
                newPrefab.transform.FindChild("Button").GetComponent<Button>().interactable = false;
            }
            newPrefab.name = string.Empty + id;
        }

    }
    // Update is called once per frame
    void Update()
    {
    }
}
