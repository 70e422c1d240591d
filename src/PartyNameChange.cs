/*
 * Renames a party from its list entry. One button reveals the sibling InputField; finishing the
 * edit copies the typed text to the PartyName label and writes it to the Party row whose id is the
 * parent object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyNameChange : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //パーティ名のボタンが押された時の設定
    public void BeginPartyNameChange()
    {//処理を呼んでいるObjの親のPartyNumObject
        //InputFiledの表示にする
        this.gameObject.transform.parent.Find("InputField").GetComponent<InputField>().gameObject.SetActive(true);
    }

    public void EndPartyNameChange()
    {//処理を呼んでいるObjの親のPartyNumObject

        SingletonMonoBehaviour <AudioManager>.Instance.PlaySE("se_equip");

        //InputFiledの非表示にする
        this.gameObject.transform.parent.Find("InputField").GetComponent<InputField>().gameObject.SetActive(false);

        string n = this.gameObject.transform.parent.Find("InputField").GetComponent<InputField>().text;

        // The parent must be named by the party id, for example "2"; int.Parse throws otherwise.
        int num = int.Parse(this.gameObject.transform.parent.name);
        this.gameObject.transform.parent.FindChild("PartyName").GetComponent<Text>().text = n;



        //パーティ名をDBに保存する処理記述で
        string sql = "update Party set name='" + n.Replace("'", "''") + "' where id=" + num;
        // Single quotes are doubled inside the SQL literal, so a name containing an apostrophe is
        // stored as typed. An empty name is saved empty and later shows the default label.
        var handle = new SqliteDatabase("GameMaster.db");
        handle.ExecuteQuery(sql);


        this.gameObject.transform.parent.Find("PartyName").GetComponent<Text>().gameObject.SetActive(true);
        this.gameObject.transform.parent.Find("PartyNameChangeButton").GetComponent<Button>().gameObject.SetActive(true);


    }
}
