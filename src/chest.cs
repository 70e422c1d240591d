/*
 * Places a chest that rolls a random equipment item from the GameMaster.db SQLite database when it
 * starts, then runs a small animation driven by the chestopen counter. The stages go in order: the
 * chest bounces into place, the open sprite is swapped in, the item rises with a "got" message,
 * there is a short pause, then the chest and item fade out and the chest is destroyed. iTween and
 * TweenAlphaSpriteSP callbacks move the counter forward, and Update acts on it. The roll also
 * saves the item as a new row or sells it for gold, and reports achievements through General.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;

public class chest : MonoBehaviour {
	/// <summary>
	/// Animation stage: 0 = bouncing in, 1 = opened, 2 = item rising, 3 = pausing, 4 = fading, 5 =
	/// finished; Update acts only on 1, 3 and 4.
	/// </summary>
	int chestopen;
	float waittime;
	string item_name;
	string item_sprite;
	GameObject item;

	void Start () {
		chestopen=0;
		// Length of the pause, in seconds, between the item finishing its rise and the fade
		// starting.
		waittime=0.5f;
		item = this.gameObject.transform.FindChild("item").gameObject;
		//アイテム作成処理
		while(true){
			item_name=chestgetitem();
			if(item_name!=string.Empty){
				break;
			}
		}
		if(item_name.Length>0){
			//アイテム処理終了
			//移動処理開始
			iTween.MoveTo(this.gameObject,iTween.Hash("y",120f,"time",0.5f,"oncomplete", "OnCompleteHandler", "oncompletetarget",this.gameObject,"easetype",iTween.EaseType.easeOutBounce));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(chestopen==1){
			chestopen=2;
			GetItem();
		}
		if(chestopen==3){
			// With waittime 0.5 and about 60 frames per second, this stage lasts roughly 30 frames
			// before the fade begins.
			waittime-=Time.deltaTime;
			if(waittime<=0){
				chestopen=4;
			}
		}
		// Stage 4 stays set until finish runs, so for as long as the fade lasts, both tweens are
		// set up and Play is called every frame.
		if(chestopen==4){
			//フェード処理開始
			TweenAlphaSpriteSP tw1 = this.GetComponent<TweenAlphaSpriteSP>();
			tw1.fromAlpha = 1.0f;
			tw1.toAlpha = 0.0f;
			tw1.duration = 0.3f;
			tw1.eventReceiver = this.gameObject;
			// Both fades report to finish on this object, and whichever reports first destroys the
			// chest together with its child item.
			tw1.callWhenFinished = "finish";
			tw1.Play ();
			TweenAlphaSpriteSP tw2 = item.GetComponent<TweenAlphaSpriteSP>();
			tw2.fromAlpha = 1.0f;
			tw2.toAlpha = 0.0f;
			tw2.duration = 0.3f;
			tw2.eventReceiver = this.gameObject;
			tw2.callWhenFinished = "finish";
			tw2.Play ();
		}
	}
	void OnCompleteHandler2()
	{
		chestopen = 3;

	}
	//移動完了メソッド
	void OnCompleteHandler()
	{
		Image img_comp = this.gameObject.GetComponent<Image>();
		Sprite spr_comp = Resources.Load<Sprite>("sprite/game/box_red_open");
		img_comp.sprite  = spr_comp;
		// Stage 1 is picked up on the next Update, which moves to stage 2 before calling GetItem,
		// so GetItem runs only once.
		chestopen=1;
	}
	//宝箱→アイテム移動処理
	void GetItem(){
		//添付画像移動
		iTween.MoveTo(item,iTween.Hash("y",0.2,"time",0.5f,"islocal",true,"oncomplete", "OnCompleteHandler2", "oncompletetarget",this.gameObject));
		TweenAlphaSpriteSP tw2 = item.GetComponent<TweenAlphaSpriteSP>();
		tw2.Play ();
		GameObject msg = (GameObject)Resources.Load("Prefab/MsgPanel");
		GameObject objHome = GameObject.Find ("Canvas");
		RectTransform panel  = msg.GetComponent<RectTransform>();
		RectTransform msgpanel = Instantiate(panel);
		msgpanel.name = "MsgPanel";
		msgpanel.SetParent(objHome.transform, false);
		msgpanel.localPosition = new UnityEngine.Vector3(-200f, -0.5f);
		Text msgtxt = msgpanel.FindChild ("Text").GetComponent<Text> ();
		// item_name already contains the level and any sold tag from chestgetitem, so only the
		// particle that follows it is localised.
		if (Application.systemLanguage == SystemLanguage.Korean) {
			msgtxt.text = item_name + "을 손에 넣었다!";
		} else {
			msgtxt.text = item_name + " を 手に入れた！";
		}
	}
	//ボックスが消えた余韻をもたせる
	void finish(){
		chestopen=5;
		// Destroying the chest also removes the item, because the item is a child found under it
		// in Start.
		Destroy(this.gameObject);
	}
	//アイテム作成処理
	string chestgetitem(){
		try{
			SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
			
			int prize_id=0;
			int prize_lv=1;
			string weapon_type=string.Empty;
			string name=string.Empty;
			int point=0;
			int type=0;
			int rank=0;
			int skillid=0;
			int skilllv=0;
			
			//item作成処理
			int r = Random.Range(0, 1000);
			int prankrate=0;
			int totalsch=0;
			try{
				// If TotalSch cannot be parsed into an int, it is treated as int.MaxValue and
				// falls into the top bracket, which adds 300.
				totalsch=int.Parse(string.Empty+General.TotalSch);
			}catch(System.Exception ex){
				totalsch=int.MaxValue;
			}
			if(totalsch<100){
				r+=50;
			}else if(totalsch<10000){
				r+=100;
			}else if(totalsch<1000000){
				r+=150;
			}else if(totalsch<100000000){
				r+=200;
			}else if(totalsch<1000000000){
				r+=250;
			}else{
				r+=300;
			}
			// EnemyRank is read at NowDungeon-1, so field numbers start at 1. Tracing the example:
			// r 920 with enemy rank 15 lands in the ≤950 band, giving item rank 2.
			int enemyrank = General.EnemyRank[General.NowDungeon-1];
			if(enemyrank<=10){
				if(r <= 700){prankrate=0;}
				else if(r <= 880) {prankrate=1;}
				else if(r <= 980) {prankrate=2;}
				else {prankrate=3;}
			}else if(enemyrank<=20){
				if(r <= 600){prankrate=0;}
				else if(r <= 850) {prankrate=1;}
				else if(r <= 950) {prankrate=2;}
				else if(r <= 990) {prankrate=3;}
				else {prankrate=4;}
			}else if(enemyrank<=30){
				if(r <= 500){prankrate=2;}
				else if(r <= 780) {prankrate=3;}
				else if(r <= 900) {prankrate=4;}
				else if(r <= 960) {prankrate=5;}
				else if(r <= 990) {prankrate=6;}
				else {prankrate=7;}
			}else if(enemyrank<=40){
				if(r <= 550){prankrate=3;}
				else if(r <= 780) {prankrate=4;}
				else if(r <= 885) {prankrate=5;}
				else if(r <= 945) {prankrate=6;}
				else if(r <= 980) {prankrate=7;}
				else if(r <= 995) {prankrate=8;}
				else {prankrate=9;}
			}else{
				if(r <= 550){prankrate=4;}
				else if(r <= 780) {prankrate=5;}
				else if(r <= 885) {prankrate=6;}
				else if(r <= 945) {prankrate=7;}
				else if(r <= 980) {prankrate=8;}
				else if(r <= 995) {prankrate=9;}
				else {prankrate=10;}
			}
			
			//0:helm,1:armor,2:shield,3:shoes,4:globe,5:accesory,6:weapon
			string iType;
			// r is reused here as the item type from 1 to 7, and this value is later written to
			// the item row as its type.
			r = Random.Range (0, 7)+1;
			switch(r){
			case 1:
				iType="helm";
				break;
			case 2:
				iType="armor";
				break;
			case 3:
				iType="shield";
				break;
			case 4:
				iType="shoes";
				break;
			case 5:
				iType="globe";
				break;
			case 6:
				iType="accesory";
				break;
			case 7:
				iType="weapon";
				break;
			default:
				iType="weapon";
				break;
			}
			weapon_type=iType;
			
			List<int> arr = new List<int>();
			string wk=string.Empty;
			int cnt=0;
			// For type 6 the id query has no rank filter, so every row of that table can be
			// chosen.
			if(r==6){
				wk="select id from "+iType;
			}else{
				wk="select id from "+iType+" where rank="+prankrate;
			}
			DataTable dataTable = sqlDB.ExecuteQuery(wk);
			foreach (DataRow dataRow in dataTable.Rows)
			{
				arr.Add((int)dataRow["id"]);
				cnt++;
			}
			// If no row matched, arr[pid] throws, the catch only logs it, and wk still holds the
			// id query, which is run again below.
			int pid = Random.Range(0, cnt);
			try{
				wk="select * from "+iType+" where id="+arr[pid];
			}catch(System.Exception ex){
				Debug.Log(ex);
			}
			int newSkillLv=0;
			int newSkillId=0;
			
			// The random skill is rolled only for type 6; every other type keeps skill id 0 and
			// level 0.
			if(r==6){
				int pp=0;
				switch(prankrate){
				case 0:
					pp=1;
					break;
				case 1:
					pp=1;
					break;
				case 2:
					pp=1;
					break;
				case 3:
					pp=2;
					break;
				case 4:
					pp=2;
					break;
				case 5:
					pp=3;
					break;
				case 6:
					pp=3;
					break;
				case 7:
					pp=4;
					break;
				case 8:
					pp=4;
					break;
				case 9:
					pp=5;
					break;
				case 10:
					pp=5;
					break;
				}
				// a is 1–12. 10–12 map to fixed skills 46–48, and lower values are scaled by pp
				// from the item rank; for example rank 5 gives pp 3, so a = 4 gives skill 12.
				int a=Random.Range(1, 13);
				if(a>=10){
					switch(a){
					case 10:
						newSkillId=46;
						break;
					case 11:
						newSkillId=47;
						break;
					case 12:
						newSkillId=48;
						break;
					}
				}else{
					newSkillId=a*pp;
				}
				// li is 0–29999, so level 20 has a 10 in 30000 chance, and rolls from 15000
				// upward, half of all rolls, give level 1.
				int li = Random.Range(0, 30000);
				if(li<10){
					newSkillLv=20;
				}else if(li<30){
					newSkillLv=19;
				}else if(li<70){
					newSkillLv=18;
				}else if(li<160){
					newSkillLv=17;
				}else if(li<300){
					newSkillLv=16;
				}else if(li<500){
					newSkillLv=15;
				}else if(li<750){
					newSkillLv=14;
				}else if(li<1050){
					newSkillLv=13;
				}else if(li<1500){
					newSkillLv=12;
				}else if(li<2000){
					newSkillLv=11;
				}else if(li<2600){
					newSkillLv=10;
				}else if(li<3300){
					newSkillLv=9;
				}else if(li<4000){
					newSkillLv=8;
				}else if(li<4800){
					newSkillLv=7;
				}else if(li<5800){
					newSkillLv=6;
				}else if(li<7400){
					newSkillLv=5;
				}else if(li<9200){
					newSkillLv=4;
				}else if(li<11200){
					newSkillLv=3;
				}else if(li<15000){
					newSkillLv=2;
				}else{
					newSkillLv=1;
				}
			}
			
			// The selected row supplies the sprite path (src without ".png" under the type
			// folder), the name, and defence, or attack for weapons, as point, which is not used
			// after this.
			dataTable = sqlDB.ExecuteQuery(wk);
			foreach (DataRow dataRow in dataTable.Rows)
			{
				prize_id=(int)dataRow["id"];
				string tmpsrc=(string)dataRow["src"];
				tmpsrc=tmpsrc.Replace(".png", string.Empty);
				item_sprite = weapon_type+"/"+tmpsrc;
				name = (string)dataRow["name"];
				if(iType!="weapon"){
					point = (int)dataRow["defence"];
				}else{
					point = (int)dataRow["attack"];
				}
				rank = (int)dataRow["rank"];
				type=r;
				skillid=newSkillId;
				skilllv=newSkillLv;
			}
			// The new item id is the current max plus one; when the table is empty or max(id) is
			// not an int, the cast throws and igid falls back to 0.
			wk="select max(id) as id from item";
			DataTable dataTableid = sqlDB.ExecuteQuery(wk);
			int igid =0;
			try{
				foreach(DataRow dataRow in dataTableid.Rows){
					igid=(int)dataRow["id"];
				}
			}catch(System.Exception ex){
				Debug.Log(ex);
				igid=0;
			}
			//累計ゴールド
			string autosellpriceTxt=string.Empty;
			// With auto-sell on and rank at most AutoSellRank-1, a non-accessory is sold instead
			// of saved; for example rank 2 gives (2+1)*50+100 = 250 gold. Accessories are always
			// inserted.
			if(General.AutoSellFlg==1){
				if(General.AutoSellRank-1>=rank){
					if(weapon_type!="accesory"){
						General.AddMoney((rank+1)*50+100);
						if (Application.systemLanguage == SystemLanguage.Korean) {
							autosellpriceTxt="(판매)";
						} else {
							autosellpriceTxt="(売却)";
						}
					}else{
						igid++;
						wk = "insert into item (id,type,typeid,lv,plus,skillid,skilllv,equip)";
						wk = wk+" values("+igid+","+type+",";
						wk = wk+" "+prize_id+",1,0,"+skillid+","+skilllv+",0)";
						sqlDB.ExecuteQuery(wk);
					}
				}else{
					igid++;
					wk = "insert into item (id,type,typeid,lv,plus,skillid,skilllv,equip)";
					wk = wk+" values("+igid+","+type+",";
					wk = wk+" "+prize_id+",1,0,"+skillid+","+skilllv+",0)";
					sqlDB.ExecuteQuery(wk);
				}
			}else{
				igid++;
				wk = "insert into item (id,type,typeid,lv,plus,skillid,skilllv,equip)";
				wk = wk+" values("+igid+","+type+",";
				wk = wk+" "+prize_id+",1,0,"+skillid+","+skilllv+",0)";
				sqlDB.ExecuteQuery(wk);
			}
			
			int achievementid=General.GetItemAchievement(type,prize_id);
			if(achievementid>0){
				General.achievement(achievementid);
			}
			
			// prize_lv is always 1, so the text reads like "name Lv1" with the sold tag added when
			// the item was sold.
			return name+" Lv"+prize_lv+autosellpriceTxt;
		}catch(System.Exception ex){
			Debug.Log("error:"+ex);
			return string.Empty;
		}
	}
}
