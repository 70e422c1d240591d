/*
 * Backs the miscellaneous menu. Most buttons play the confirm sound and fade to another scene.
 * btnReset asks for confirmation and then wipes saved progress in GameMaster.db and PlayerPrefs.
 * AllHeroEquipRelease asks, then unequips every hero. Start hides the equipment release button on
 * Korean devices.
 */
using UnityEngine;
using System.Numerics;

public class ETCMenu : MonoBehaviour
{
    void Start()
    {
        //【韓国語】装備一括解除ボタンを非表示
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            GameObject.Find("Canvas/GameObject/btnAllHeroEquipRelease").SetActive(false);
        }
    }

	void Update () {
	}
    //装備一覧
    public void ETC_ItemList()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        // The view type is a static field, so it is still set when the ItemList scene loads.
        General.ItemListViewType = 3;
        FadeManager.Instance.LoadLevel("ItemList", 0.1f);
    }
    //実績一覧
    public void Achievement()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        FadeManager.Instance.LoadLevel("achievement", 0.1f);
    }
    //ヘルプ
    public void Help()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        FadeManager.Instance.LoadLevel("help", 0.1f);
    }
    //図鑑
    public void Library()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        FadeManager.Instance.LoadLevel("library", 0.1f);
    }
    //オプション
    public void OPTION()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        FadeManager.Instance.LoadLevel("option", 0.1f);
    }
    //シリアル画面へ
    public void serial()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        FadeManager.Instance.LoadLevel("serial", 0.1f);
    }
    //アイテム図鑑へ
    public void itemLibrary()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        FadeManager.Instance.LoadLevel("itemLibrary", 0.1f);
    }
    //リセット押し
    public void btnReset()
    {
        // The Korean and Japanese branches differ only in wording; in both, the reset runs only
        // when the dialog passes true.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            DialogManager.Instance.SetLabel("예", "아니오", "닫기");
            DialogManager.Instance.ShowSelectDialog("게임의 진행 상황을 재설정합니다. \n이 작업은 할 수 없습니다. 하시겠습니까?"
                                                    , delegate (bool result)
                                                    {
                                                        if (result)
                                                        {
                                                            resetdata();
                                                        }
                                                    });
        }
        else
        {
            DialogManager.Instance.SetLabel("はい", "いいえ", "閉じる");
            DialogManager.Instance.ShowSelectDialog("ゲームの進行状況をすべてリセットします。\nこの操作は戻せません。よろしいですか？"
                                                    , delegate (bool result)
                                                    {
                                                        if (result)
                                                        {
                                                            resetdata();
                                                        }
                                                    });
        }
    }
    //ステ質問
    public void status()
    {

    }
    /// <summary>
    /// Clears progress in the database first, then resets money, exp and stored preferences. Enemy
    /// defeat and open flags are cleared, and only enemy 1 is reopened. Owned items are deleted,
    /// and parties and quest dispatches are emptied.
    /// </summary>
    private void resetdata()
    {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");

        //Database設定
        SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");

        //読込文
        string sql = "";
        sql = "update enemyMasterN set DOWN=0,OPEN=0";
        sqlDB.ExecuteQuery(sql);

        sql = "update enemyMasterN set OPEN=1 where id=1";
        sqlDB.ExecuteQuery(sql);

        // Every equipment table's Get flag is set back to 0, returning each piece to unobtained.
        sql = "update accesory set Get=0";
        sqlDB.ExecuteQuery(sql);
        sql = "update armor set Get=0";
        sqlDB.ExecuteQuery(sql);
        sql = "update globe set Get=0";
        sqlDB.ExecuteQuery(sql);
        sql = "update helm set Get=0";
        sqlDB.ExecuteQuery(sql);
        sql = "update shield set Get=0";
        sqlDB.ExecuteQuery(sql);
        sql = "update shoes set Get=0";
        sqlDB.ExecuteQuery(sql);
        sql = "update weapon set Get=0";
        sqlDB.ExecuteQuery(sql);
        sql = "update accesory set Get=0";
        sqlDB.ExecuteQuery(sql);
        // Dropping Hero and copying it from Hero_master restores every hero's starting values in
        // one step.
        sql = "drop table Hero";
        sqlDB.ExecuteQuery(sql);
        sql = "create table Hero as select * from Hero_master";
        sqlDB.ExecuteQuery(sql);
        sql = "update hero_skill set lv=0";
        sqlDB.ExecuteQuery(sql);
        sql = "delete from item";
        sqlDB.ExecuteQuery(sql);
        sql = "update Party set name='',p1=0,p2=0,p3=0,p4=0,p5=0";
        sqlDB.ExecuteQuery(sql);
        sql = "update Quest set Go=0,GoParty=0,Return=''";
        sqlDB.ExecuteQuery(sql);

        // The reset values go into PlayerPrefs before General.LoadPrefs and General.LoadMaster are
        // called.
        BigInteger Mon = new BigInteger("0");
        BigInteger Ex = new BigInteger("0");
        General.Money = Mon;
        General.Exp = Ex;

        PlayerPrefs.SetString("Money", "" + Mon);
        PlayerPrefs.SetString("Exp", "" + Ex);
        General.NowDungeon = 1;
        TrainChange.TrainHero = 1;
        PlayerPrefs.SetInt("NowDungeon", 1);
        PlayerPrefs.SetInt("TrainHero", 1);
        PlayerPrefs.SetInt("Event", 0);
        PlayerPrefs.SetInt("PartyDescription", 1);
        PlayerPrefs.SetInt("Dimengeion", 0);
        General.LoadPrefs();
        General.LoadMaster();
        // Sound, push and skip settings are assigned after the reload calls, then PlayerPrefs.Save
        // writes the prefs to disk.
        General.BGM = 1;
        General.SE = 1;
        General.Push = 1;
        General.Spattack_Skip = 0;
        PlayerPrefs.Save();
        // Money and Exp are zeroed again after the reload calls.
        General.Money = 0;
        General.Exp = 0;
    }

	//【韓国語】x最強装備解除ボタン
	public void AllHeroEquipRelease(){

		// Only Japanese text is used here; Start hides this button on Korean devices.
		DialogManager.Instance.SetLabel("はい", "いいえ", "閉じる");
		DialogManager.Instance.ShowSelectDialog("すべての勇者の装備を外します。\n最強装備ボタンの不具合時などにお使いください。\n「はい」をタップすると実行します。"
			, delegate (bool result)
			{
				if (result)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
					EquipRelease();

				}
			});

	}

	/// <summary>
	/// Clears both sides of equipment: the equip flag on every item and all seven slot columns on
	/// every hero, leaving no item marked as equipped.
	/// </summary>
	private void EquipRelease(){

		//Database設定
		SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");

		//読込文
		string sql = "";
		sql = "update item set equip=0";
		sqlDB.ExecuteQuery(sql);

		sql = "update Hero set Weapon=0,Armor=0,Shield=0,Globe=0,Shoes=0,Accesory=0,Helm=0";
		sqlDB.ExecuteQuery(sql);

	}

}
