/*
 * Runs one battle enemy's life cycle as a small state machine in dflg: 0 means alive, 1 fading out
 * after death, 2 spawned and waiting to drop, 3 dropping. LoadEnemy reads the current dungeon's
 * stats and sprites from the shared General tables. Update checks hp each frame; at zero,
 * EnemyDead fades the sprite out and may drop a chest. Once the fade tween reports FinishFlg == 1,
 * newEnemy may advance the field, rolls for a rare enemy and resets hp and the HP bar. The bounce
 * tween's CompleteHandler then returns the cycle to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

public class enemy : MonoBehaviour
{
	public BigInteger hp;
	public BigInteger hpMax;
	public BigInteger atk;
	public BigInteger def;
	public BigInteger chest;
	public BigInteger rank;
	public int rare;
	/// <summary>
	/// Drives the life cycle: 0 alive, 1 fading out, 2 waiting to start the drop, 3 dropping;
	/// Update and CompleteHandler are what advance it.
	/// </summary>
	public int dflg;
	int chestflg;

	TweenAlphaSprite tweenAlpha;
	string nm;						//敵の名前
	float enemyY;
	float enemyX;
	float underY;
	int fieldid;
	/// <summary>
	/// The NowDungeon table row used for stats; LoadEnemy and newEnemy keep it inside the General
	/// tables.
	/// </summary>
	double _id;
	Image img;
	float PixelToUnit = 89f;

	// Use this for initialization
	void Start()
	{
		LoadEnemy();
	}

	/// <summary>
	/// Recomputes fieldid from General.NowDungeon and resets hp, attack, sprite and field
	/// background; newEnemy calls it again after the field changes.
	/// </summary>
	public void LoadEnemy()
	{
		fieldid = General.NowDungeon - 1;
		if (fieldid < 0)
		{
			fieldid = 0;
		}

		rare = 0;
		// Drops back by one step only, so this assumes NowDungeon exceeds the table size by at
		// most one.
		if (fieldid >= General.EnemyHP.Count)
		{
			fieldid--;
		}

		hpMax = General.EnemyHP[fieldid];
		GameObject _mon_rare = null;
		try
		{
			_mon_rare = GameObject.Find("BattleCanvas/BattleScroll/content/0/Enemy/rare");
		}
		catch
		{
		}
		if (_mon_rare != null)
		{
			Destroy(_mon_rare);
		}

		// Clears the boss label before the check below, so a non-boss field never keeps the text
		// from an earlier boss.
		GameObject.Find("BattleCanvas/BattleScroll/content/0/BOSS").GetComponent<Text>().text = System.String.Empty;

		//ボスチェック
		if (fieldid % 10 == 0 && fieldid > 0)
		{
			// Boss every tenth row except the first, e.g. NowDungeon 11 gives fieldid 10, so HP is
			// five times the table value.
			hpMax *= 5;
			GameObject.Find("BattleCanvas/BattleScroll/content/0/BOSS").GetComponent<Text>().text = "BOSS";
		}
		hp = hpMax;
		atk = General.EnemyAttack[fieldid];

		tweenAlpha = GetComponent<TweenAlphaSprite>();
		string _mon_src = General.EnemySpriteSrc[fieldid];
		Image img1 = gameObject.GetComponent<Image>();
		img1.sprite = Resources.Load<Sprite>(_mon_src);
		img1.SetNativeSize();

		// Backgrounds change every ten dungeons and wrap after 28, e.g. NowDungeon 295 gives 29,
		// then 1, then file "sprite/field/2".
		int fieldImageNum = General.NowDungeon / 10;
		if (fieldImageNum > 28)
		{
			fieldImageNum -= 28;
		}
		fieldImageNum++;

		gameObject.transform.parent.GetComponent<Image>().sprite = Resources.Load<Sprite>("sprite/field/" + fieldImageNum);
		if (General.NowDungeon >= 560)
		{
			gameObject.transform.parent.GetComponent<Image>().sprite = Resources.Load<Sprite>("sprite/field/catsle");
		}

		// Stores the resting position: newEnemy moves the sprite back to this x, and the drop
		// tween in Update aims for this y.
		enemyX = gameObject.transform.localPosition.x;
		enemyY = gameObject.transform.localPosition.y;
	}

	// Update is called once per frame
	void Update()
	{
		//敵がやられたとき
		if (hp <= 0 && dflg == 0)
		{
			EnemyDead();
		}

		//次の敵のための処理
		if (dflg == 1 && tweenAlpha.FinishFlg == 1)
		{
			newEnemy();
		}

		// Moving to 3 at once starts the drop tween only one time; CompleteHandler sets dflg back
		// to 0 when it lands.
		if (dflg == 2)
		{
			dflg = 3;
			gameObject.GetComponent<Image>().SetNativeSize();
			iTween.MoveTo(gameObject, iTween.Hash
				( "y", enemyY
				, "time", 0.5f
				, "isLocal", true
				, "easetype", iTween.EaseType.easeOutBounce
				, "oncomplete", "CompleteHandler"
				, "oncompletetarget", gameObject
				));
		}
	}



	/// <summary>
	/// Starts a one-second fade-out, removes any rare marker and rolls once for a treasure chest
	/// before handing control to newEnemy through dflg 1.
	/// </summary>
	void EnemyDead()
	{
		tweenAlpha.fromAlpha = 1.0f;
		tweenAlpha.toAlpha = 0.0f;
		tweenAlpha.duration = 1.0f;
		tweenAlpha.Play();
		rare = 0;
		GameObject _mon_rare = null;
		try
		{
			_mon_rare = GameObject.Find("BattleCanvas/BattleScroll/content/0/Enemy/rare");
		}
		catch
		{
		}
		if (_mon_rare != null)
		{
			Destroy(_mon_rare);
		}
		// The chest chance out of 1000 starts at 100 minus this field's rank, then grows with
		// TotalSch. Example: rank 20 and TotalSch 5000 give 80 + 20 = 100, so a 10% chance.
		int chest_num = 100 - General.EnemyRank[General.NowDungeon - 1];
		int c = UnityEngine.Random.Range(0, 1000);
		int totalsch = 0;
		try
		{
			totalsch = int.Parse("" + General.TotalSch);
		}
		catch (System.Exception)
		{
			// Any TotalSch that int cannot parse counts as the top tier and adds 40.
			totalsch = int.MaxValue;
		}
		if (totalsch < 100)
		{
			chest_num += 10;
		}
		else if (totalsch < 10000)
		{
			chest_num += 20;
		}
		else if (totalsch < 1000000)
		{
			chest_num += 25;
		}
		else if (totalsch < 100000000)
		{
			chest_num += 30;
		}
		else if (totalsch < 1000000000)
		{
			chest_num += 35;
		}
		else
		{
			chest_num += 40;
		}

		// Random.Range(0, 1000) gives 0 to 999, so the chest chance is chest_num in 1000.
		if (chest_num > c)
		{
			GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/chest"));
			go.transform.SetParent(GameObject.Find("BattleCanvas").transform, false);
		}

		dflg = 1;
		AudioManager.Instance.PlaySE("se_down");
	}

	/// <summary>
	/// Only acts when _EventScene is 2. It stops the hero, moves the field buttons to x 300, spawns
	/// the Event and MsgWindow prefabs, then stores step 3 under the "Event" key in PlayerPrefs.
	/// </summary>
	void EventScene()
	{
		//おったえベント☆
		if (General._EventScene == 2)
		{
			GameObject.Find("BattleCanvas/MoveHero").GetComponent<HeroMoving>().state = HeroMoving.Hero_State.Wait;
			GameObject.Find("BattleCanvas/DungeonChangeUP").transform.position = new Vector3(300, 0);
			GameObject.Find("BattleCanvas/DungeonChangeDOWN").transform.position = new Vector3(300, 0);

			GameObject eventObj = (GameObject)Instantiate(Resources.Load("Prefab/Event"));
			eventObj.name = "Event";
			eventObj.transform.SetParent(GameObject.Find("BattleCanvas/BattleScroll/content").transform, false);

			GameObject msgWindow = (GameObject)Instantiate(Resources.Load("Prefab/MsgWindow"));
			msgWindow.name = "MsgWindow";
			msgWindow.transform.SetParent(GameObject.Find("Canvas").transform, false);
			General._EventScene = 3;
			PlayerPrefs.SetInt("Event", General._EventScene);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Raises _x to the power _n by repeated multiplication, e.g. (3, 4) gives 81; any _n of zero
	/// or less returns 1.
	/// </summary>
	BigInteger enemy_pow(BigInteger _x, BigInteger _n)
	{
		BigInteger ret = new BigInteger("1");
		for (; 0 < _n; _n--)
		{
			ret *= _x;
		}
		return ret;
	}

	/// <summary>
	/// Prepares the next enemy after the death fade. It advances the field when the Toggle is on,
	/// rolls for rarity, resets HP and the HP bar, and puts the sprite at y 120 so Update can drop
	/// it into place.
	/// </summary>
	void newEnemy()
	{
		//フィールド変更判定
		if (GameObject.Find("BattleCanvas/BattleScroll/Toggle").GetComponent<Toggle>().isOn)
		{
			General.NowDungeon++;
            if (General.NowDungeon >= General.DungeonMax)
            {
                General.NowDungeon = General.DungeonMax;
            }
			fieldid++;
            if(fieldid >= General.DungeonMax)
            {
                fieldid = General.DungeonMax - 1;
            }
			//開放
			if (General.EnemyOpen[fieldid] == 0)
			{
				if (General.Money >= General.EnemyPrise[fieldid])
				{
					General.AddMoney(-General.EnemyPrise[fieldid]);
					General.EnemyOpen[fieldid] = 1;
					// The database row id is 1-based, matching NowDungeon rather than the 0-based
					// fieldid.
					string sql = "update enemyMasterN set open=1 where id=" + General.NowDungeon;

					//スイッチデータベースに接続
					SqliteDatabase sqliteDB = new SqliteDatabase("GameMaster.db");

					sqliteDB.ExecuteQuery(sql);
				}
				else
				{
					General.NowDungeon--;
					fieldid--;
				}
			}
			//次元へ・・・☆
			if (General._EventScene == 1 && General.NowDungeon == General.DungeonMax)
			{
				GameObject.Find("BattleCanvas/MoveHero").GetComponent<HeroMoving>().state = HeroMoving.Hero_State.Wait;
				GameObject.Find("BattleCanvas/DungeonChangeUP").GetComponent<Button>().interactable = false;
				GameObject.Find("BattleCanvas/DungeonChangeUP10").GetComponent<Button>().interactable = false;
				GameObject.Find("BattleCanvas/DungeonChangeDOWN").GetComponent<Button>().interactable = false;
				GameObject.Find("BattleCanvas/DungeonChangeDOWN10").GetComponent<Button>().interactable = false;

				GameObject eventObj = (GameObject)Instantiate(Resources.Load("Prefab/Event"));
				eventObj.name = "Event";
				eventObj.transform.SetParent(GameObject.Find("BattleCanvas/BattleScroll/content").transform, false);

				GameObject msgWindow = (GameObject)Instantiate(Resources.Load("Prefab/MsgWindow"));
				msgWindow.name = "MsgWindow";
				msgWindow.transform.SetParent(GameObject.Find("Canvas").transform, false);
				General._EventScene = 2;
				PlayerPrefs.SetInt("Event", General._EventScene);
				PlayerPrefs.Save();
			}

			// Must run after NowDungeon is final, because LoadEnemy takes fieldid and the sprites
			// from it.
			LoadEnemy();

			string dim = string.Empty;
			if (General.Dimengeion > 0)
			{
				if (Application.systemLanguage == SystemLanguage.Korean)
				{
					dim = " 차원." + General.Dimengeion;
				}
				else
				{
					dim = " 次元." + General.Dimengeion;
				}
			}
			if (General.NowDungeon == General.DungeonMax)
			{
				GameObject.Find("BattleCanvas/BattleScroll/content/0/Text").GetComponent<Text>().text = "Field Final";
			}
			else
			{
				GameObject.Find("BattleCanvas/BattleScroll/content/0/Text").GetComponent<Text>().text = "Field " + General.NowDungeon + dim;
			}
		}
		dflg = 2;
		int c = UnityEngine.Random.Range(0, 1000);
		int totalsch = 0;
		if (int.MaxValue <= General.TotalSch)
		{
			totalsch = int.MaxValue;
		}
		else
		{
			totalsch = int.Parse("" + General.TotalSch);
		}
		// The rare threshold grows with General.TotalSch. Since the test below is c <= threshold,
		// a threshold of 1 matches c 0 and 1, a chance of 2 in 1000.
		if (General.TotalSch <= 100)
		{
			totalsch = 1;
		}
		else if (General.TotalSch <= 10000)
		{
			totalsch = 5;
		}
		else if (General.TotalSch <= 1000000)
		{
			totalsch = 10;
		}
		else if (General.TotalSch <= 100000000)
		{
			totalsch = 15;
		}
		else if (General.TotalSch <= 10000000000)
		{
			totalsch = 25;
		}
		else if (General.TotalSch <= 100000000000)
		{
			totalsch = 40;
		}
		else
		{
			totalsch = 60;
		}
		if (c <= totalsch)
		{
			rare = 1;
			// Rare enemies get three times the table HP; the boss check below multiplies again, so
			// a rare boss has fifteen times the table value.
			hpMax = General.EnemyHP[fieldid] * 3;
			hp = hpMax;
			GameObject rareMark = (GameObject)Instantiate(Resources.Load("Prefab/Rare"));
			rareMark.name = "rare";
			rareMark.transform.SetParent(GameObject.Find("BattleCanvas/BattleScroll/content/0/Enemy").transform, false);
		}
		else
		{
			rare = 0;
			// HP is rebuilt from the table here, so the boss bonus that LoadEnemy already applied
			// is not counted twice.
			hpMax = General.EnemyHP[fieldid];
			hp = hpMax;
		}
		//ボスチェック
		if (fieldid % 10 == 0 && fieldid > 0)
		{
			hpMax *= 5;
			hp = hpMax;
		}


		tweenAlpha.fromAlpha = 0.0f;
		tweenAlpha.toAlpha = 1.0f;
		tweenAlpha.duration = 0.3f;
		tweenAlpha.Play();
		// Starts the sprite at y 120 so the drop tween started in Update falls to the stored
		// enemyY.
		gameObject.transform.localPosition = new Vector3(enemyX, 120f);
		//最大HP、HPをセット
		Slider sl_e = GameObject.Find("BattleCanvas/BattleScroll/content/0/hp_bar_e").GetComponent<Slider>();
		// Converts BigInteger to float through its string form, so very large HP values lose
		// precision on the bar.
		sl_e.maxValue = float.Parse("" + hpMax);
		sl_e.value = float.Parse("" + hp);

		AudioManager.Instance.PlaySE("poyo");
    }

	void CompleteHandler()
	{
		dflg = 0;
	}

}
