/*
 * Runs the turn-based fight between the hero party and the enemy in battle row "0", plus the death
 * countdown after a loss. Update is the clock: while BattleFlg is set it waits battleSpeed
 * seconds, then calls HeroAttack on even turns or EnemyAttack on odd turns. atkflg blocks further
 * attacks until the spawned "battleEffect" child finishes its animation, which advances turn. Hero
 * hits run as coroutines (normalatk or spatk) that apply damage after a delay; a kill stops the
 * battle, records it in General and the database, and pays gold and experience. Enemy hits lower
 * General.HitPoint, and reaching zero switches Update into the dead sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using BigInteger = System.Numerics.BigInteger;

public class battle : MonoBehaviour {

	/// <summary>
	/// Battle row "0", found in Start; every enemy lookup and label goes through it, so Start must
	/// run before Update.
	/// </summary>
	GameObject g;
	Text hp;
	Text atk;
	Text rank;
	string nm;
	public bool BattleFlg;
	public int turn;
	/// <summary>
	/// True from the start of an attack until its effect animation finishes, so Update cannot
	/// launch a second attack meanwhile.
	/// </summary>
	bool atkflg;
	/// <summary>
	/// 0 while fighting, 1 while the death countdown runs; Update branches on it.
	/// </summary>
	public int dead;
	/// <summary>
	/// Stage of the death sequence: 0 sets up, 1 counts down, 2 revives.
	/// </summary>
	int dead_status;
	public float dead_count;

	/// <summary>
	/// Seconds between attacks; battleCounter accumulates frame time against it, so starting the
	/// counter at 0.5 lets the first attack fire at once.
	/// </summary>
	private float battleSpeed=0.5f;
	public float battleCounter=0.5f;

	int spagoflg;

	/// <summary>
	/// Setting spatk_test makes the next Update run one special attack for character spchar_test,
	/// then clears the flag.
	/// </summary>
	public int spchar_test;
	public bool spatk_test;

	public static int spfinish=0;

	/// <summary>
	/// Labels the row with the field number, with a dimension suffix only when Dimengeion is above
	/// zero, and locks the upward dungeon buttons on the last dungeon.
	/// </summary>
	void Start(){
		dead=0;
		g = GameObject.Find ("BattleCanvas/BattleScroll/content/0");
		hp = g.transform.FindChild ("enemyHP").GetComponent<Text> ();
		atk = g.transform.FindChild ("enemyAtk").GetComponent<Text> ();
		string JD="";
		if (General.Dimengeion > 0) {
			if (Application.systemLanguage == SystemLanguage.Korean) {
				JD = " 차원."+General.Dimengeion;
			} else {
				JD = " 次元."+General.Dimengeion;
			}
		}
		string fieldText = "Field " + General.NowDungeon + JD;
		g.transform.FindChild ("Text").GetComponent<Text> ().text = fieldText;
		// The final dungeon replaces the field number with "FINAL" and disables both upward change
		// buttons.
		if (General.NowDungeon == General.DungeonMax) {
			GameObject.Find ("BattleCanvas/DungeonChangeUP").GetComponent<Button> ().interactable = false;
			GameObject.Find ("BattleCanvas/DungeonChangeUP10").GetComponent<Button> ().interactable = false;
			GameObject.Find ("BattleCanvas/BattleScroll/content/0/Text").GetComponent<Text> ().text = "Field FINAL" + JD;
		} else {
			GameObject.Find ("BattleCanvas/DungeonChangeUP").GetComponent<Button> ().interactable = true;
			GameObject.Find ("BattleCanvas/DungeonChangeUP10").GetComponent<Button> ().interactable = true;
		}
		turn = 0;
		BattleFlg = false;
		atkflg = false;

		//物語のはじまり (一度だけ。読み終わるとメインを読み直す)
		if (General._EventScene == 0) {
			Object mae = Resources.Load ("Prefab/Event");
			GameObject e = Instantiate (mae) as GameObject;
			e.name = "Event";
			e.transform.SetParent (GameObject.Find ("BattleCanvas/BattleScroll/content").transform, false);

			Object ms = Resources.Load ("Prefab/MsgWindow");
			GameObject m = Instantiate (ms) as GameObject;
			m.name = "MsgWindow";
			m.transform.SetParent (GameObject.Find ("Canvas").transform, false);
			General._EventScene = 1;
			PlayerPrefs.SetInt ("Event", General._EventScene);
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Shows the cut-in for character spc without dealing damage; General.SPAchar is set before the
	/// prefab is created.
	/// </summary>
	private void spa_test(int spc){
		GameObject spamae = (GameObject)Resources.Load ("Prefab/CutIn");
		General.SPAchar = spc;
		GameObject spa = GameObject.Instantiate (spamae);
		spa.name = "CutIn";
		spa.transform.SetParent (GameObject.Find ("BattleCanvas").transform, false);
	}
	
	void Update (){
		if (spatk_test) {
			spatk_test = false;
			StartCoroutine ("spatk", spchar_test);
		}
		// HP text is refreshed every frame while alive, so it always shows the latest
		// General.HitPoint.
		if (dead == 0) {
			g.transform.FindChild("HeroDef").GetComponent<Text>().text = "HP:" + General.HitPoint;
			if (BattleFlg) {
				battleCounter += Time.deltaTime;
				if (battleCounter >= battleSpeed && atkflg == false) {
					atkflg = true;
					// Turn parity picks the attacker: hero on 0, 2, 4, enemy on 1, 3, 5.
					if (turn % 2 == 0) {
						HeroAttack ();
					} else {
						EnemyAttack ();
					}
				}
			}
			// The effect only exists after an attack; when its animation ends the turn passes and
			// the timer restarts. Any exception raised here is ignored.
			try{
				if (this.gameObject.transform.FindChild ("battleEffect") != null) {
					RectTransform BE = this.gameObject.transform.FindChild ("battleEffect").GetComponent<RectTransform> ();
					SpriteAnimation SPA = BE.GetComponent<SpriteAnimation> ();
					if (SPA.isFinish) {
						atkflg = false;
						turn++;
						battleCounter = 0f;
						Destroy (BE.gameObject);
					}
				}
			}catch{}
		}
		else if (dead == 1) {
			// Setup runs once: removes a leftover effect, picks a 5 second countdown if
			// TweetDeadCount is above zero, otherwise 10, and adds the "counter" text.
			if (dead_status == 0) {
				if (this.gameObject.transform.FindChild ("battleEffect") != null) {
					RectTransform BEdead = this.gameObject.transform.FindChild ("battleEffect").GetComponent<RectTransform> ();
					Destroy (BEdead.gameObject);
				}
				if (General.TweetDeadCount > 0) {
					dead_count = 5;
				} else {
					dead_count = 10;
				}
				dead_status = 1;
				Object deadtxt = Resources.Load ("Prefab/DeadText");
				GameObject dt = Instantiate (deadtxt) as GameObject;
				dt.transform.SetParent (this.gameObject.transform, false);
				dt.name = "counter";
			}
			if (dead_status == 1) {
				// Shown with one decimal, e.g. 9.7; stage 2 starts the frame it reaches zero or
				// below.
				dead_count = dead_count - Time.deltaTime;
				Text txt = this.gameObject.transform.FindChild ("counter").GetComponent<Text> ();
				txt.text = dead_count.ToString ("f1");
				if (dead_count <= 0) {
					dead_status = 2;
				}
			}
			// Revival refills the hero bar to TotalDef, removes the counter and hands the hero to
			// HeroMoving in its Die state.
			if (dead_status == 2) {
				dead = 0;
				GameObject.Find("BattleCanvas/BattleScroll/content/0/hp_bar_h").GetComponent<Slider>().value = float.Parse (""+General.TotalDef);
				Text txt = this.gameObject.transform.FindChild ("counter").GetComponent<Text> ();
				Destroy (txt.gameObject);
				RectTransform hero = GameObject.Find ("MoveHero").GetComponent<RectTransform> ();
				hero.GetComponent<HeroMoving> ().state = HeroMoving.Hero_State.Die;
			}
		}
	}

	/// <summary>
	/// Chooses a special attack or a normal slash; both play the same sound.
	/// </summary>
	void HeroAttack(){
		//SPAttack
		int spagi = 0;
		int spaid = 0;
		SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
		// Each slot rolls 0 to 49 and triggers when the roll is below SPARate[p], so a rate of 5
		// is a 10% chance per slot; the first slot that hits wins and later slots are not rolled.
		for (var p = 0; p < General.SPARate.Count; p++) {
			int sparand = Random.Range (0, 50);
			if (sparand < General.SPARate [p]) {
				spagi = 1;
				spaid = General.SPAid [p];
				break;
			}
		}
		if (spagi == 0) {
			StartCoroutine ("normalatk");
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_slash");
		} else {
			// Clears spfinish and records the chosen character in General.SPAchar before the
			// special attack starts.
			spagoflg=1;
			spfinish=0;
			General.SPAchar = spaid;
			StartCoroutine ("spatk",spaid);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_slash");
		}
	}

	/// <summary>
	/// Sets the enemy's HP to zero and runs a normal attack, so the hit ends the fight and pays
	/// out.
	/// </summary>
	public void Atk_Test(){
		g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp = new BigInteger ("0");
		StartCoroutine ("normalatk");
	}

	/// <summary>
	/// Spawns the slash effect and plays the party's attack pose, then deals damage half a second
	/// later.
	/// </summary>
	IEnumerator normalatk(){
		Object _effect = Resources.Load ("Prefab/HeroAttack_Normal");
		GameObject e = Instantiate (_effect) as GameObject;
		e.name = "battleEffect";
		// Position and scale are set before SetParent with worldPositionStays false, so they stay
		// as local values under this object; the negative x scale mirrors the effect.
		e.transform.localPosition = new Vector3 (117.4f, -3);
		e.transform.localScale = new Vector3 (-60, 60);
		e.transform.SetParent (this.gameObject.transform, false);
		RectTransform hero = GameObject.Find ("MoveHero").GetComponent<RectTransform> ();
		foreach (Transform _c in hero) {
			Heros _hero = _c.GetComponent<Heros> ();
			_hero.herostate = Heros.Hero_State.Attack1;
			_hero.State_Attack1 (0);
		}
		yield return new WaitForSeconds (0.5f);
		// Tap power is a percentage bonus: TotalAtk 200 with TapPower 50 gives 200*150/100 = 300
		// damage.
		BigInteger atk = General.TotalAtk*(General.TapPower+100)/100;
		g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp =g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp - atk;
		Slider _slider = GameObject.Find ("BattleCanvas/BattleScroll/content/0/hp_bar_e").GetComponent<Slider> ();
		_slider.maxValue = float.Parse (""+g.transform.FindChild ("Enemy").GetComponent<enemy> ().hpMax);
		_slider.value = float.Parse (""+g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp);
		// A kill ends the battle at once and resets the turn and timer, so the next battle starts
		// with the hero.
		if (g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp <= 0) {
			atkflg = false;
			BattleFlg = false;
			turn = 0;
			battleCounter = 0;
			// The kill count for the current dungeon is incremented first, and the update stores
			// that new count in the database.
			General.EnemyDown[General.NowDungeon-1] = General.EnemyDown[General.NowDungeon-1] + 1;
			string sql = "update enemyMasterN set DOWN="+General.EnemyDown[General.NowDungeon-1]+" where id="+General.NowDungeon;
			SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
			sqlDB.ExecuteQuery (sql);

			// Uses the count after this kill: EnemyPay 100 and EnemyDown 5 give 105 gold and
			// 100/10 + 5 + 100/10 = 25 exp.
			BigInteger getGold = new BigInteger (""+(General.EnemyPay [General.NowDungeon-1]+General.EnemyDown[General.NowDungeon-1]));
			BigInteger getExp = new BigInteger (""+(General.EnemyPay [General.NowDungeon-1]/10 + General.EnemyDown[General.NowDungeon-1] + (General.EnemyPay [General.NowDungeon-1]/10)));
			// Each dimension adds 5%: dimension 2 gives 110, so 105 gold becomes 115 and 25 exp
			// becomes 27, with BigInteger division rounding down.
			if (General.Dimengeion > 0) {
				int bai = 100 + General.Dimengeion * 5;
				getGold = getGold * bai / 100;
				getExp = getExp * bai / 100;
			}
			// Rare enemies triple both rewards, and the popup shows the tripled figures.
			if (g.transform.FindChild ("Enemy").GetComponent<enemy> ().rare == 1) {
				General.AddMoney (getGold*3);
				General.AddExp (getExp*3);
				Object getTxt = Resources.Load ("Prefab/getText");
				GameObject txt = Instantiate (getTxt) as GameObject;
				txt.GetComponent<Text> ().text = "+" + General.StringFormat(getGold*3) + " Gold\n+" + General.StringFormat(getExp*3) + " Exp";
				txt.transform.SetParent (GameObject.Find ("BattleCanvas/BattleScroll/content/0").transform, false);
			} else {
				General.AddMoney (getGold);
				General.AddExp (getExp);
				Object getTxt = Resources.Load ("Prefab/getText");
				GameObject txt = Instantiate (getTxt) as GameObject;
				txt.GetComponent<Text> ().text = "+" + General.StringFormat(getGold) + " Gold\n+" + General.StringFormat(getExp) + " Exp";
				txt.transform.SetParent (GameObject.Find ("BattleCanvas/BattleScroll/content/0").transform, false);
			}
			hero.GetComponent<HeroMoving> ().state = HeroMoving.Hero_State.Win;
			foreach (Transform _c in hero) {
				Heros _hero = _c.GetComponent<Heros> ();
				_hero.herostate = Heros.Hero_State.Win;
				_hero.State_Win (0);
			}
			if (General._EventScene == 2) {
				EventScene ();
			}
		}
	}

	/// <summary>
	/// Runs only at stage 2 of the story: parks the hero, moves the dungeon buttons to (300, 0) and
	/// opens the event and message window, then saves stage 3 so it runs once.
	/// </summary>
	void EventScene(){
		if (General._EventScene == 2) {
			GameObject.Find ("BattleCanvas/MoveHero").GetComponent<HeroMoving> ().state = HeroMoving.Hero_State.Wait;
			GameObject.Find ("BattleCanvas/DungeonChangeUP").transform.position = new Vector3 (300, 0);
			GameObject.Find ("BattleCanvas/DungeonChangeDOWN").transform.position = new Vector3 (300, 0);
			Object mae = Resources.Load ("Prefab/Event");
			GameObject e = Instantiate (mae) as GameObject;
			e.name = "Event";
			e.transform.SetParent (GameObject.Find ("BattleCanvas/BattleScroll/content").transform, false);

			Object ms = Resources.Load ("Prefab/MsgWindow");
			GameObject m = Instantiate (ms) as GameObject;
			m.name = "MsgWindow";
			m.transform.SetParent (GameObject.Find ("Canvas").transform, false);
			General._EventScene = 3;
			PlayerPrefs.SetInt ("Event", General._EventScene);
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Special attack: a 2.5 second cut-in (or 0.5 seconds when Spattack_Skip is set), then the SP
	/// effect, then five times the normal damage.
	/// </summary>
	IEnumerator spatk(int spachar){
		General.SPAchar = spachar;
		if (General.Spattack_Skip == 0) {
			GameObject spamae = (GameObject)Resources.Load ("Prefab/CutIn");
			GameObject spa = GameObject.Instantiate (spamae);
			spa.name = "CutIn";
			spa.transform.SetParent (GameObject.Find ("BattleCanvas").transform, false);
			yield return new WaitForSeconds (2.5f);
		} else {
			yield return new WaitForSeconds (0.5f);
		}
		RectTransform hero = GameObject.Find ("MoveHero").GetComponent<RectTransform> ();
		Object _effect = Resources.Load ("Prefab/HeroAttack_SP");
		GameObject e = Instantiate (_effect) as GameObject;
		e.name = "battleEffect";
		e.transform.localPosition = new Vector3 (117.4f, -3, 0);
		e.transform.localScale = new Vector3 (-60, 60);
		e.transform.SetParent (this.gameObject.transform, false);
		foreach (Transform _c in hero) {
			Heros _hero = _c.GetComponent<Heros> ();
			_hero.herostate = Heros.Hero_State.Attack1;
			_hero.State_Attack1 (0);
		}
		yield return new WaitForSeconds (0.5f);
		// Same base damage as normalatk, e.g. 300, then multiplied by 5 for 1500.
		BigInteger atk = General.TotalAtk*(General.TapPower+100)/100;
		g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp = g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp - atk*5;
		Slider _slider = GameObject.Find ("BattleCanvas/BattleScroll/content/0/hp_bar_e").GetComponent<Slider> ();
		_slider.maxValue = float.Parse (""+g.transform.FindChild ("Enemy").GetComponent<enemy> ().hpMax);
		_slider.value = float.Parse (""+g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp);
		if (g.transform.FindChild ("Enemy").GetComponent<enemy> ().hp <= 0) {
			atkflg = false;
			BattleFlg = false;
			turn = 0;
			battleCounter = 0;
			General.EnemyDown[General.NowDungeon-1]= General.EnemyDown[General.NowDungeon-1]+1;

			// The database increments DOWN by one instead of writing the in-memory count.
			string sql = "update enemyMasterN set DOWN=DOWN+1 where id="+General.NowDungeon;
			SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
			sqlDB.ExecuteQuery (sql);

			BigInteger getGold = new BigInteger (""+(General.EnemyPay [General.NowDungeon - 1] + General.EnemyDown [General.NowDungeon - 1]));
			BigInteger getExp = new BigInteger (""+(General.EnemyPay [General.NowDungeon - 1] / 10 + General.EnemyDown [General.NowDungeon - 1] + (General.EnemyPay [General.NowDungeon - 1] / 10)));
			if (General.Dimengeion > 0) {
				int bai = 100 + General.Dimengeion * 5;
				getGold = getGold * bai / 100;
				getExp = getExp * bai / 100;
			}
			// Reward multipliers: rare enemies pay 6x with the cut-in or 4x when skipped; normal
			// enemies pay 3x or 2x.
			if (g.transform.FindChild ("Enemy").GetComponent<enemy> ().rare == 1) {
				if (General.Spattack_Skip == 0) {
					General.AddMoney (getGold*6);
					General.AddExp (getExp*6);
					Object getTxt = Resources.Load ("Prefab/getText");
					GameObject txt = Instantiate (getTxt) as GameObject;
					txt.GetComponent<Text> ().text = "+" + General.StringFormat(getGold*6) + " Gold\n+" + General.StringFormat(getExp*6) + " Exp";
					txt.transform.SetParent (GameObject.Find ("BattleCanvas/BattleScroll/content/0").transform, false);
				} else {
					General.AddMoney (getGold*4);
					General.AddExp (getExp*4);
					Object getTxt = Resources.Load ("Prefab/getText");
					GameObject txt = Instantiate (getTxt) as GameObject;
					txt.GetComponent<Text> ().text = "+" + General.StringFormat(getGold*4) + " Gold\n+" + General.StringFormat(getExp*4) + " Exp";
					txt.transform.SetParent (GameObject.Find ("BattleCanvas/BattleScroll/content/0").transform, false);
				}
			} else {
				if (General.Spattack_Skip == 0) {
					General.AddMoney (getGold*3);
					General.AddExp (getExp*3);
					Object getTxt = Resources.Load ("Prefab/getText");
					GameObject txt = Instantiate (getTxt) as GameObject;
					txt.GetComponent<Text> ().text = "+" + General.StringFormat(getGold*3) + " Gold\n+" + General.StringFormat(getExp*3) + " Exp";
					txt.transform.SetParent (GameObject.Find ("BattleCanvas/BattleScroll/content/0").transform, false);
				} else {
					General.AddMoney (getGold*2);
					General.AddExp (getExp*2);
					Object getTxt = Resources.Load ("Prefab/getText");
					GameObject txt = Instantiate (getTxt) as GameObject;
					txt.GetComponent<Text> ().text = "+" + General.StringFormat(getGold*2) + " Gold\n+" + General.StringFormat(getExp*2) + " Exp";
					txt.transform.SetParent (GameObject.Find ("BattleCanvas/BattleScroll/content/0").transform, false);
				}
			}
			hero.GetComponent<HeroMoving> ().state = HeroMoving.Hero_State.Win;
			foreach (Transform _c in hero) {
				Heros _hero = _c.GetComponent<Heros> ();
				_hero.herostate = Heros.Hero_State.Win;
				_hero.State_Win (0);
			}
			if (General._EventScene == 2) {
				EventScene ();
			}
		}
	}

	/// <summary>
	/// Applies the enemy's attack value straight to General.HitPoint; the hero bar uses TotalDef as
	/// its maximum.
	/// </summary>
	void EnemyAttack(){
		Object _effect = Resources.Load ("Prefab/EnemyAttack");
		GameObject e = Instantiate (_effect) as GameObject;
		e.name = "battleEffect";
		e.transform.localPosition = new Vector3 (99f, -24f);
		e.transform.localScale = new Vector3 (60, 60);
		e.transform.SetParent (this.gameObject.transform, false);
		RectTransform hero = GameObject.Find ("MoveHero").GetComponent<RectTransform> ();

		General.HitPoint=General.HitPoint-g.transform.FindChild ("Enemy").GetComponent<enemy> ().atk;
		Slider _slider = GameObject.Find ("BattleCanvas/BattleScroll/content/0/hp_bar_h").GetComponent<Slider> ();
		_slider.maxValue = float.Parse (""+General.TotalDef);
		_slider.value = float.Parse (""+General.HitPoint);

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_damage");

		// Zero or below starts the dead sequence at stage 0 and stops the battle; Update's setup
		// stage then replaces the 10 second countdown set here.
		if (General.HitPoint <= 0) {
			atkflg = false;
			dead = 1;
			dead_status = 0;
			BattleFlg = false;
			turn = 0;
			dead_count = 10;
			battleCounter = 0;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_down");

			foreach (Transform _c in hero) {
				Heros _hero = _c.GetComponent<Heros> ();
				_hero.herostate = Heros.Hero_State.Die;
				_hero.State_Dead (0);
			}
		} else {
			// A surviving party plays its damage pose instead.
			foreach (Transform _c in hero) {
				Heros _hero = _c.GetComponent<Heros> ();
				_hero.herostate = Heros.Hero_State.Damage;
				_hero.State_Damage (0);
			}
		}
	}
}
