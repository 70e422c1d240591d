/*
 * Shows the sibling InputField when the rename button is pressed. On finish it hides the field
 * again, copies its text into the sibling HeroName label and writes it to the Hero row of
 * General.SelectedHero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeroNameChange : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }

    public void btnHeroNameChange_Click()
    {
        gameObject.transform.parent.Find("InputField").GetComponent<InputField>().gameObject.SetActive(true);
    }
    public void btnHeroNameChange_Finish()
    {
        gameObject.transform.parent.Find("InputField").GetComponent<InputField>().gameObject.SetActive(false);
        string t = gameObject.transform.parent.Find("InputField").GetComponent<InputField>().text;
        gameObject.transform.parent.FindChild("HeroName").GetComponent<Text>().text = t;
        //DB更新
        string sql = "update Hero set heroName='" + t.Replace("'", "''") + "' where id=" + General.SelectedHero;
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
        sqlDB.ExecuteQuery(sql);
    }
}
