/*
 * Moves the battle view between fields, numbered from 1 to General.DungeonMax, through horizontal
 * drags, a slider and the one-step and ten-step buttons. Each route changes General.NowDungeon
 * only while the battle at content/0 is not dead and not fighting, then calls DungeonChange to
 * rebuild the view. DungeonChange resets the buttons, the label, the battle state and the enemy,
 * and either sends the hero in or puts a Lock overlay with the unlock price on a field that is not
 * open yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class dungeonChange : MonoBehaviour {
	int Move = 0;
	/// <summary>
	/// These are static, so every instance shares one drag start point and one direction.
	/// </summary>
	static Vector3 startPos, direction, endPos;
	public static bool change = false;
	RectTransform heros;
	bool touch = false;
	int oldDungeon;
	int PageMax = 5;
	float _speed = 0.3f;

	// Use this for initialization
	void Start () {
		change = false;
		touch = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	//インスペクタで押下した瞬間のMousePositionを取得
	void OnMouseDown(){
		startPos = Input.mousePosition;
	}
	
	// ドラッグ中のMousePositionを取得
	void OnMouseDrag(){
		direction = Input.mousePosition - startPos;
		// A drag of more than 50 pixels to the right calls DungeonUP, which lowers the field
		// number, and a drag of more than 50 pixels to the left raises it. Move blocks further
		// changes until it is cleared.
		if (direction.x > 50 && Move == 0){
			Move=1;
			DungeonUP();
		}
		if (direction.x < -50 && Move == 0){
			Move=1;
			DungeonDOWN();
		}
	}
	
	// インスペクタを離した瞬間のMousePositionを取得
	void OnMouseUp(){
		touch = false;
		Move = 0;
	}

	public void Slider_Change(){
		battle battle = GameObject.Find("BattleCanvas/BattleScroll/content/0").GetComponent<battle>();
		if(battle.dead==0 && !battle.BattleFlg){
			// During a battle the slider is put back to the current field instead of changing it.
			General.NowDungeon=(int)GameObject.Find("Canvas/Slider_dungeon").GetComponent<Slider>().value;
			DungeonChange();
		}else{
			GameObject.Find("Canvas/Slider_dungeon").GetComponent<Slider>().value=General.NowDungeon;
		}
	}

	public void DungeonUP(){
		battle battle = GameObject.Find("BattleCanvas/BattleScroll/content/0").GetComponent<battle>();
		if(battle.dead==0 && !battle.BattleFlg){
			oldDungeon=General.NowDungeon-1;
			General.NowDungeon = General.NowDungeon - 1;
			// Clamped so the field never drops below 1; for example moving down from field 1
			// leaves it at 1.
			if(General.NowDungeon<1){
				General.NowDungeon=1;
			}

			GameObject fieldlock=GameObject.Find("BattleCanvas/BattleScroll/Lock");
			if(fieldlock!=null){
				Destroy(fieldlock);
			}
			DungeonChange();
		}
	}

	public void DungeonDOWN(){
		battle battle = GameObject.Find("BattleCanvas/BattleScroll/content/0").GetComponent<battle>();
		if(battle.dead==0 && !battle.BattleFlg){
			oldDungeon=General.NowDungeon-1;
			General.NowDungeon = General.NowDungeon + 1;
			if(General.NowDungeon>General.DungeonMax){
				General.NowDungeon=General.DungeonMax;
			}
			DungeonChange();
		}
	}

	public void DungeonDOWN10(){
		battle battle = GameObject.Find("BattleCanvas/BattleScroll/content/0").GetComponent<battle>();
		if(battle.dead!=0 || battle.BattleFlg){
			return;
		}
		int nok=0;
		// Steps ahead up to 10 fields and stops at the first one that is locked, where EnemyOpen
		// at index NowDungeon-1+i is 0. For example, from field 3 with field 5 locked, nok is 2,
		// so the field becomes 5. If none is found within range, nok ends at 10 and the result is
		// clamped to DungeonMax.
		for(int i=1;i<=10;i++){
			nok=i;
			if(General.NowDungeon+i<General.DungeonMax && General.EnemyOpen[General.NowDungeon-1+i]==0){
				//表示OK
				break;
			}
		}
		if(nok<0){
			nok=0;
		}
		General.NowDungeon = General.NowDungeon + nok;
		if(General.NowDungeon>General.DungeonMax){
			General.NowDungeon=General.DungeonMax;
		}
		DungeonChange();
	}

	public void DungeonUP10(){
		battle battle = GameObject.Find("BattleCanvas/BattleScroll/content/0").GetComponent<battle>();
		if(battle.dead==0 && !battle.BattleFlg){
			oldDungeon=General.NowDungeon-10;
			General.NowDungeon = General.NowDungeon - 10;
			if(General.NowDungeon<1){
				General.NowDungeon=1;
			}
			
			GameObject fieldlock=GameObject.Find("BattleCanvas/BattleScroll/Lock");
			if(fieldlock!=null){
				Destroy(fieldlock);
			}
			DungeonChange();
		}
	}

	public void DungeonChange(){
		Button dungeonup = GameObject.Find("BattleCanvas/DungeonChangeUP").GetComponent<Button>();
		Button dungeonup10 = GameObject.Find("BattleCanvas/DungeonChangeUP10").GetComponent<Button>();
		Button dungeondown = GameObject.Find("BattleCanvas/DungeonChangeDOWN").GetComponent<Button>();
		Button dungeondown10 = GameObject.Find("BattleCanvas/DungeonChangeDOWN10").GetComponent<Button>();
		dungeonup.interactable=true;
		dungeonup10.interactable=true;
		dungeondown.interactable=true;
		dungeondown10.interactable=true;
		// Clearing Move here lets a drag that is still in progress trigger another change.
		Move=0;
		GameObject fieldlock=GameObject.Find("BattleCanvas/BattleScroll/Lock");
		if(fieldlock!=null){
			Destroy(fieldlock);
		}
		battle battle = GameObject.Find("BattleCanvas/BattleScroll/content/0").GetComponent<battle>();
		string dim="";
		// The dimension suffix is shown only after at least one dimension change, for example
		// "Field 12 次元.2".
		if(General.Dimengeion>0){
			if (Application.systemLanguage == SystemLanguage.Korean) {
				dim=" 차원."+General.Dimengeion;
			}else{
				dim=" 次元."+General.Dimengeion;
			}
		}
		GameObject.Find("BattleCanvas/BattleScroll/content/0/Text").GetComponent<Text>().text = "Field " + General.NowDungeon+dim;

		battle.BattleFlg=false;
		battle.turn=0;
		// At the last field, both DungeonChangeUP buttons are disabled and the label reads FINAL.
		if(General.NowDungeon==General.DungeonMax){
			dungeonup.interactable=false;
			dungeonup10.interactable=false;
			GameObject.Find("BattleCanvas/BattleScroll/content/0/Text").GetComponent<Text>().text = "Field FINAL"+dim;
		}

		enemy enemy = GameObject.Find("BattleCanvas/BattleScroll/content/0/Enemy").GetComponent<enemy>();
		enemy.LoadEnemy();
		heros = GameObject.Find("MoveHero").GetComponent<RectTransform>();
		heros.localPosition  = new Vector3(-300,heros.localPosition.y);
		HeroMoving Hmove=heros.GetComponent<HeroMoving>();
		// EnemyOpen uses a zero-based index, and 1 means the field is open. A locked field instead
		// gets a Lock prefab showing the floor and its EnemyPrise price, the UP buttons are
		// disabled, and the hero is left waiting.
		if(General.EnemyOpen[General.NowDungeon-1]==1){
			Hmove.state = HeroMoving.Hero_State.MoveFromout;
		}else{
			GameObject item = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Lock"));
			item.transform.FindChild("TextFloor").GetComponent<Text>().text = "Field "+General.NowDungeon;
			item.transform.FindChild("TextGold").GetComponent<Text>().text = General.StringFormat(General.EnemyPrise[General.NowDungeon-1])+ " Gold";
			item.transform.FindChild("Gold").GetComponent<Text>().text = ""+General.EnemyPrise[General.NowDungeon-1];
			item.name = "Lock";
			item.transform.SetParent(GameObject.Find ("BattleCanvas/BattleScroll").transform, false);
			dungeonup.interactable=false;
			dungeonup10.interactable=false;
			Hmove.state = HeroMoving.Hero_State.Wait;
		}
	}

	void OnCompleteHandler() {
		
	}
}
