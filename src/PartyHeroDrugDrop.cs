/*
 * Lets the player drag a hero icon from the hero list onto a party frame, then saves and
 * redisplays that party. The icon's parent object name is the hero id. Update polls the mouse each
 * frame and routes to the down, drag and up handlers, and HeroClick starts the same kind of drag
 * from a button event. A drag creates a copy of the icon under Canvas. The drop handler reads the
 * target frame and hero from PartyFrameContent's static DragFrameId and DragHeroId, writes the
 * party table in GameMaster.db and recomputes the stats. It then runs the guild checks, which show
 * a guild name and put boost effects on members who share a guild.
 */
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;
using System.Collections.Generic;

public class PartyHeroDrugDrop : MonoBehaviour {
	/// <summary>
	/// True from a drag start until the next mouse release; OnMouseDrag does nothing while it is
	/// false, and OnMouseDown will not start a second drag while it is true.
	/// </summary>
	private bool isClicked;
	/// <summary>
	/// World position of the pointer at the previous drag step; OnMouseDrag moves the copy by the
	/// difference from this point, so the offset of the grab is kept.
	/// </summary>
	private Vector2 currentPoint;
	/// <summary>
	/// The copy that follows the pointer, non-null only between a drag start and the drop;
	/// OnMouseUp uses it to pick the one instance that handles the drop.
	/// </summary>
	private GameObject	DragObject;
	Vector3 BasePoint;
	/// <summary>
	/// Hero id, parsed from the parent's name in Start.
	/// </summary>
	int id;
	int inHero;

	/// <summary>
	/// Guild names found by GuildCheck(1); it is not emptied between drops unless its last entry
	/// differs from the current guild name, and ViewGuildName shows only the last entry.
	/// </summary>
	List<string> GuildNames = new List<string>();


	// Use this for initialization
	void Start () {
		// The parent's name must be a plain integer, or int.Parse throws and id keeps its default
		// of 0.
		id = int.Parse (gameObject.transform.parent.name);
	}

	// Update is called once per frame
	void Update () {
		//マウスイベント処理
		if (Input.GetMouseButtonDown (0))
			OnMouseDown ();
		// The three checks are independent, so a press can run both the down and drag handlers in
		// the same frame; every instance of this component sees every click and filters on its own
		// state.
		if (Input.GetMouseButton (0))
			OnMouseDrag ();
		if (Input.GetMouseButtonUp (0))
			OnMouseUp ();

		// Runs every frame: a hero already in any party (PartyInHeros holds hero ids) is hidden
		// and labelled as in use in Korean or Japanese; otherwise the icon is shown and the label
		// emptied.
		inHero = PartyListCreate.PartyInHeros.IndexOf (id);
		if (inHero >= 0) {
			gameObject.GetComponent<Image>().enabled = false;
			if (Application.systemLanguage == SystemLanguage.Korean) {
				gameObject.transform.parent.FindChild ("GuildID").GetComponent<Text> ().text = "사용중";
			} else {
				gameObject.transform.parent.FindChild ("GuildID").GetComponent<Text> ().text = "使用中";
			}
		} else {
			gameObject.GetComponent<Image>().enabled = true;
			gameObject.transform.parent.FindChild("GuildID").GetComponent<Text> ().text = string.Empty;
		}
	}

	/// <summary>
	/// Starts a drag without the collider and party checks that OnMouseDown makes, so it can also
	/// start one for a hero already in a party; otherwise the steps are the same, including
	/// disabling the list's ScrollRect so the list does not scroll during the drag.
	/// </summary>
	public void HeroClick() {
		//効果音の再生
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("poyo");

		// Maps the mouse into world space at the icon's depth: the icon's screen z is reused so
		// ScreenToWorldPoint lands on the icon's plane.
		Vector3 BasePosition = Camera.main.WorldToScreenPoint( gameObject.transform.position );
		Vector3 ObjectPosition = Camera.main.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, BasePosition.z )	);
		Vector2 posWorld = new Vector2( ObjectPosition.x, ObjectPosition.y );

		// Both static drop targets start at -1, so a release before anything sets them skips the
		// party update.
		PartyFrameContent.DragFrameId = -1;
		PartyFrameContent.DragHeroId = -1;

		DragObject = Instantiate (Resources.Load ("Prefab/DragHero") as GameObject);
		// The sprite table is indexed from zero while hero ids start at 1, so hero 1 uses row 0;
		// column 0 is the sprite used for the copy.
		DragObject.GetComponent<Image> ().sprite = General.heros [int.Parse (gameObject.transform.parent.name) - 1, 0];
		DragObject.transform.SetParent (GameObject.Find ("Canvas").transform, false);
		DragObject.name = gameObject.transform.parent.name;
		DragObject.transform.localScale = new Vector2 (3, 3);

		currentPoint = posWorld;//当たった最初の位置情報を保存しておく
		isClicked = true;//objectがクリックされたのを保存しておく

		// Places the copy right under the pointer, so the first drag step moves it by the
		// pointer's motion only.
		DragObject.transform.position = currentPoint;

		GameObject.Find ("HeroCanvas/Scroll").GetComponent<ScrollRect> ().enabled = false;
		BasePoint = gameObject.transform.position;
	}

	/// <summary>
	/// OnMouseDown
	/// </summary>
	void OnMouseDown(){
		Vector3 BasePosition = Camera.main.WorldToScreenPoint( gameObject.transform.position );
		Vector3 ObjectPosition = Camera.main.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, BasePosition.z )	);
		Vector2 posWorld = new Vector2( ObjectPosition.x, ObjectPosition.y );

		Collider2D collider2D = Physics2D.OverlapPoint(posWorld);
		// Starts only when some 2D collider is under the pointer and this instance has no drag in
		// progress.
		if( collider2D && isClicked == false){
			RaycastHit2D hit2d = Physics2D.Raycast(posWorld, -Vector2.up );
			// A downward ray from the point must hit an object with this object's name, and
			// DragObject must be null; the name test is how each instance decides that the click
			// is on its own icon.
			if(hit2d && hit2d.collider.gameObject.name == gameObject.name && DragObject == null) {
				int inParty = 0;
				// Heroes already in any party cannot be dragged again; the loop sets a flag on the
				// first match.
				for(int i = 0; i < PartyListCreate.PartyInHeros.Count; i++){
					if(int.Parse(gameObject.transform.parent.name) == PartyListCreate.PartyInHeros[i]){
						inParty = 1;
						break;
					}
				}
				if(inParty == 0){
					//効果音の再生
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("poyo");

					PartyFrameContent.DragFrameId = -1;
					PartyFrameContent.DragHeroId = -1;

					DragObject = Instantiate (Resources.Load ("Prefab/DragHero") as GameObject);
					DragObject.GetComponent<Image> ().sprite = General.heros [int.Parse (gameObject.transform.parent.name) - 1, 0];
					DragObject.transform.SetParent (GameObject.Find ("Canvas").transform, false);
					DragObject.name = gameObject.transform.parent.name;
					DragObject.transform.localScale = new Vector2 (3, 3);

					currentPoint = posWorld;//当たった最初の位置情報を保存しておく
					isClicked = true;//objectがクリックされたのを保存しておく

					DragObject.transform.position = currentPoint;
					GameObject.Find ("HeroCanvas/Scroll").GetComponent<ScrollRect> ().enabled = false;
					BasePoint = gameObject.transform.position;
				}
			}
		}
	}//OnMouseDown





	/// <summary>
	/// OnMouseDrag
	/// </summary>
	void OnMouseDrag(){
		// Nothing to move unless this instance started a drag.
		if( !isClicked )	return;			

		//掴んだオブジェクトの現在位置を算出
		Vector3 screenDragObject = Camera.main.WorldToScreenPoint( DragObject.transform.position );
		// Uses the copy's own screen depth so the pointer maps onto its plane as it moves.
		Vector3 DragPosition = Camera.main.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, screenDragObject.z ) );
		Vector2 posWorld = new Vector2( DragPosition.x, DragPosition.y );

		//現在位置から前回にDragした位置を引いた位置にオブジェクトを移動させる（マウスオーバーしてクリックした位置を維持する）
		DragObject.transform.position = new Vector2( DragObject.transform.position.x + ( posWorld.x - currentPoint.x ), DragObject.transform.position.y + ( posWorld.y - currentPoint.y ) ) ;

		//移動を終えたらマウスの座標を保存
		currentPoint = posWorld;
	}//OnMouseDrag


	/// <summary>
	/// OnMouseUp
	/// </summary>
	void OnMouseUp(){
		// Every instance re-enables the hero list's ScrollRect on any release, whether or not it
		// was dragging.
		if (GameObject.Find ("HeroCanvas/Scroll").GetComponent<ScrollRect> ().enabled == false) {
			GameObject.Find ("HeroCanvas/Scroll").GetComponent<ScrollRect> ().enabled = true;
		}
		if (DragObject != null) {
			// DragHeroId must be a positive hero id and DragFrameId a frame index of zero or more;
			// both are set to -1 at drag start and nothing in this class changes them, so a
			// release outside a frame only cleans up.
			if (PartyFrameContent.DragHeroId > 0 && PartyFrameContent.DragFrameId >= 0) {
				//クエスト中チェック
				string check = string.Empty;
				int canselCheck = 0;
				// The frame's MSG label is the only quest check: when it shows the in-progress
				// text for the current language, the party is left unchanged.
				check = GameObject.Find("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/MSG").GetComponent<Text>().text;
				if (Application.systemLanguage == SystemLanguage.Korean) {
					if (check != "퀘스트진행중") {
						canselCheck = 1;
					}
				} else {
					if (check != "クエスト出発中") {
						canselCheck = 1;
					}
				}
				if (canselCheck == 1) {
					SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
					string sql = "select * from party where id=" + PartyFrameContent.DragFrameId;
					DataTable dataTable = sqlDB.ExecuteQuery (sql);
					List<int> Lists = new List<int> ();
					foreach (DataRow dr in dataTable.Rows) {
						// Collects the filled slots p1 up to PartyNumMax; a zero marks an empty
						// slot.
						for (int i = 1; i <= Party.PartyNumMax; i++) {
							int hero = (int)dr ["p" + i];
							if (hero > 0) {
								Lists.Add (hero);
							}
						}
					}
					// A full party is left as it is; otherwise the hero goes into slot Count+1,
					// which assumes filled slots are packed from p1. For example, with members in
					// p1 and p2 the new hero goes to p3.
					if (Lists.Count + 1 > Party.PartyNumMax) {
						//もしすでに５人いたら処理をしない
					} else {
						//効果音の再生
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_equip");
						sql = "update party set p" + (Lists.Count + 1) + "=" + PartyFrameContent.DragHeroId + " where id=" + PartyFrameContent.DragFrameId;
						sqlDB.ExecuteQuery (sql);
						PartyFrameContent party = GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId).GetComponent <PartyFrameContent> ();
						// Reloads the frame's member display after the write and records the hero
						// as used, so Update hides its icon from the next frame on.
						party.PartyMemberLoad ();
						PartyListCreate.PartyInHeros.Add (PartyFrameContent.DragHeroId);
						Lists.Add (PartyFrameContent.DragHeroId);
					}
					// GuildCheck(1) reads the saved party again and keeps the guild name of the
					// last filled slot if two or more members share that guild; ViewGuildName then
					// shows it and refreshes the effects.
					GuildCheck (1);
					if (GuildNames.Count > 0) {
						ViewGuildName ();
					}
					BigInteger atk = 0;
					BigInteger def = 0;
					BigInteger sch = 0;
					// General.GetStatus fills the static General.atk, def and sch for one hero, so
					// each value must be read before the next call.
					for (int i = 0; i < Lists.Count; i++) {
						General.GetStatus (Lists [i]);
						atk += General.atk;
						def += General.def;
						sch += General.sch;
					}

					int bonus = General.GuildBonus (PartyFrameContent.DragFrameId);
					// The guild bonus is a percentage: atk 250 with bonus 120 gives 250*120/100 =
					// 300. Multiplying before dividing keeps precision, and BigInteger division
					// drops any fraction.
					atk = atk * bonus / 100;
					def = def * bonus / 100;
					sch = sch * bonus / 100;

					if (Application.systemLanguage == SystemLanguage.Korean) {
						GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/StatusInfo/Atk").GetComponent<Text> ().text = "공:" + General.StringFormat (atk);
						GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/StatusInfo/def").GetComponent<Text> ().text = "방:" + General.StringFormat (def);
						GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/StatusInfo/sch").GetComponent<Text> ().text = "탐:" + General.StringFormat (sch);
					} else {
						GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/StatusInfo/Atk").GetComponent<Text> ().text = "攻:" + General.StringFormat (atk);
						GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/StatusInfo/def").GetComponent<Text> ().text = "防:" + General.StringFormat (def);
						GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/StatusInfo/sch").GetComponent<Text> ().text = "探:" + General.StringFormat (sch);
					}
					// Enables the quest button when the party has at least one member, counting
					// the hero just added; nothing here disables it.
					if (GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/QuestGoButton") != null && Lists.Count > 0) {
						GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/QuestGoButton").GetComponent<Button> ().interactable = true;
					}
				}
			}
			//Canvasオブジェクトを取得
			GameObject Canvas = GameObject.Find ("Canvas");
			// Destroys every child of Canvas, which removes the drag copy together with anything
			// else under that object.
			foreach (Transform child in Canvas.transform) {
				Destroy (child.gameObject);
			}
			// Resets the tint of the frame that was the drop target.
			if (PartyFrameContent.DragFrameId >= 0) {
				GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/BG/Frame").GetComponent<Image> ().color = new Color (255f, 255f, 255f);
			}
			PartyFrameContent.DragFrameId = -1;
			PartyFrameContent.DragHeroId = -1;
			DragObject = null;
			// During the full tutorial, a finished drop advances the tutorial step.
			if (General.tutorial_style == "all" && General.tutorial_num > 0) {
				GameObject.Find ("Tutorial_Canvas/Image").GetComponent<tutorial_desc> ().CompleteHandler_finish ();
			}
		}
		// Cleared on every release so the next press can start a new drag.
		isClicked = false;	//クリックを解除
	}//OnMouseUp

	/// <summary>
	/// Finds the guild of the party's last filled slot and adds its name to GuildNames when more
	/// than one party member belongs to it, but only when arg is 1. It reads the party in
	/// DragFrameId, so it must run before OnMouseUp resets that id.
	/// </summary>
	public void GuildCheck(int arg) {
		SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
		string sql = "select * from Party where id=" + PartyFrameContent.DragFrameId;
		DataTable dataTable = sqlDB.ExecuteQuery (sql);
		List<int> tmpids = new List<int> ();
		foreach (DataRow dr in dataTable.Rows) {
			if ((int)dr ["p1"] != 0 && dr ["p1"] != null) { tmpids.Add ((int)dr ["p1"]); }
			if ((int)dr ["p2"] != 0 && dr ["p2"] != null) { tmpids.Add ((int)dr ["p2"]); }
			if ((int)dr ["p3"] != 0 && dr ["p3"] != null) { tmpids.Add ((int)dr ["p3"]); }
			if ((int)dr ["p4"] != 0 && dr ["p4"] != null) { tmpids.Add ((int)dr ["p4"]); }
			if ((int)dr ["p5"] != 0 && dr ["p5"] != null) { tmpids.Add ((int)dr ["p5"]); }
		}

		//メッセージエリア
		if (tmpids.Count > 0) {
			// With slots packed from p1, the last entry is the most recently added hero; if that
			// hero has no guild, guildName stays empty and no name is added.
			int id = tmpids [tmpids.Count - 1];
			string guildName = string.Empty;
			sql = "SELECT guild_Name_master.name FROM guild_Name_master INNER JOIN guild_hero_master ON guild_Name_master.id = guild_hero_master.guildid WHERE guild_hero_master.id=" + id;
			dataTable = sqlDB.ExecuteQuery (sql);
			foreach (DataRow dr in dataTable.Rows) {
				// If several rows come back, the last returned name is kept.
				guildName = (string)dr ["name"];
			}

			string w = string.Empty;
			// Builds an OR filter over all member ids; members 4 and 9 give
			// "guild_hero_master.id=4 Or guild_hero_master.id=9".
			for (int i = 0; i < tmpids.Count; i++) {
				if (i != (tmpids.Count - 1)) {
					w += "guild_hero_master.id=" + tmpids [i] + " Or ";
				} else {
					w += "guild_hero_master.id=" + tmpids [i];
				}
			}
			// Counts the party members in each guild name.
			sql = "SELECT guild_Name_master.name, Count(guild_Name_master.name) AS cnt FROM guild_Name_master INNER JOIN guild_hero_master ON guild_Name_master.id = guild_hero_master.guildid WHERE " + w + " GROUP BY guild_Name_master.name;";
			dataTable = sqlDB.ExecuteQuery (sql);
			foreach (DataRow dr in dataTable.Rows) {
				int cnt = (int)dr ["cnt"];
				if (cnt > 1 && arg == 1 && (string)dr ["name"] == guildName) {
					GuildNames.Add ((string)dr ["name"]);
				}
			}
			// Keeps the list only while its newest entry is the current guild name.
			if (GuildNames.Count > 0 && GuildNames [GuildNames.Count - 1] != guildName) {
				GuildNames.Clear ();
			}
		}
	}

	/// <summary>
	/// Replaces any earlier message panel with a new copy of the MsgPanel prefab at (0, 300) under
	/// PanelCanvas, shows the last guild name and then refreshes the effects; GuildNames must have
	/// an entry, which the caller checks.
	/// </summary>
	void ViewGuildName() {
		GameObject prevMsg = GameObject.Find ("PanelCanvas/MsgPanel");
		if (prevMsg != null) {
			Destroy (prevMsg);
		}
		//Panelをオブジェクト化して読み込む
		GameObject panel = (GameObject)Resources.Load ("Prefab/MsgPanel");
		GameObject parent = GameObject.Find ("PanelCanvas");
		RectTransform panelT = panel.GetComponent<RectTransform> ();
		RectTransform panelR = Instantiate (panelT);
		panelR.name = "MsgPanel";
		panelR.localPosition = new Vector3 (0, 300);
		panelR.SetParent (parent.transform, false);
		Text MsgText = panelR.FindChild("Text").GetComponent<Text>();
		MsgText.text = GuildNames [GuildNames.Count - 1];

		// The overload without arguments redraws the boost effects for the frame that was dropped
		// on.
		GuildCheck ();
		
	}

	/// <summary>
	/// Redraws the guild boost effects for the party in DragFrameId: it clears every slot's
	/// effects, finds guilds that at least two party members share, and marks each party member of
	/// those guilds.
	/// </summary>
	void GuildCheck() {
		//エフェクトをすべて削除する
		for (int i = 1; i <= Party.PartyNumMax; i++) {
			// Each slot's Image/effects object is looked up by path and all its children are
			// destroyed.
			GameObject heroObj = GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/Heros/" + i + "/Image/effects");
			foreach (Transform child in heroObj.transform) {
				Destroy (child.gameObject);
			}
		}

		string sql = "select * from Party where id=" + PartyFrameContent.DragFrameId;
		SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
		DataTable dataTable = sqlDB.ExecuteQuery (sql);
		List<int> Ids = new List<int> ();
		foreach (DataRow dr in dataTable.Rows) {
			if ((int)dr ["p1"] != 0 && dr ["p1"] != null) { Ids.Add ((int)dr ["p1"]); }
			if ((int)dr ["p2"] != 0 && dr ["p2"] != null) { Ids.Add ((int)dr ["p2"]); }
			if ((int)dr ["p3"] != 0 && dr ["p3"] != null) { Ids.Add ((int)dr ["p3"]); }
			if ((int)dr ["p4"] != 0 && dr ["p4"] != null) { Ids.Add ((int)dr ["p4"]); }
			if ((int)dr ["p5"] != 0 && dr ["p5"] != null) { Ids.Add ((int)dr ["p5"]); }
		}
		// An empty party keeps its effects cleared and stops here.
		if (Ids.Count == 0) {
			return;
		}
		string w = string.Empty;
		for (int i = 0; i < Ids.Count; i++) {
			if (i != (Ids.Count - 1)) {
				w += "guild_hero_master.id=" + Ids [i] + " Or ";
			} else {
				w += "guild_hero_master.id=" + Ids [i];
			}
		}
		// HAVING count > 1 keeps only guilds that two or more party members share.
		sql = "SELECT guild_Name_master.name, guild_hero_master.guildid, Count(guild_Name_master.name) AS cnt FROM guild_Name_master INNER JOIN guild_hero_master ON guild_Name_master.id = guild_hero_master.guildid WHERE " + w + " GROUP BY guild_Name_master.name, guild_hero_master.guildid HAVING (((Count(guild_Name_master.name))>1))";
		dataTable = General.sqlDB.ExecuteQuery(sql);
		List<int> guildids = new List<int> ();
		foreach (DataRow dr in dataTable.Rows) {
			guildids.Add((int)dr["guildid"]);
		}
		List<int> GuildInHeros = new List<int> ();
		for (int i = 0; i < guildids.Count; i++) {
			// Takes every hero of each such guild from the master table, in the party or not; the
			// slot search below keeps only party members.
			sql = "select * from guild_hero_master where guildid=" + guildids [i];
			dataTable = General.sqlDB.ExecuteQuery (sql);
			foreach (DataRow dr in dataTable.Rows) {
				GuildInHeros.Add((int)dr["id"]);
			}
		}
		// Spawn position; the localPosition set after parenting replaces it.
		Vector3 pos = new Vector3 (-0.05f, -0.08f);
			
		for (int i = 0; i < GuildInHeros.Count; i++) {
			GameObject heroChara = null;
			int pos_cnt = 0;
			for (int j = 1; j <= Party.PartyNumMax; j++) {
				// Each slot's id text holds the hero id shown there and must parse as an integer;
				// the first matching slot wins.
				int id = int.Parse (GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/Heros/" + j + "/Image/id").GetComponent<Text> ().text);
				if (id == GuildInHeros [i]) {
					heroChara = GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/Heros/" + j + "/Image/effects");
					pos_cnt = j;
					break;
				}
			}
			if (heroChara != null) {
				GameObject obj = GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/Heros/" + pos_cnt + "/Image/effect_up");
				GameObject hero = GameObject.Find ("PartyCanvas/Scroll/content/" + PartyFrameContent.DragFrameId + "/Heros/" + pos_cnt);
				// Every party member of a shared guild gets state 1 on its slot's
				// PartyHeroAnimation.
				hero.GetComponent<PartyHeroAnimation>().state = 1;
				// Adds one effect_up per slot, scaled to 60 under the effects object.
				if (obj == null) {
					var res = Resources.Load<RectTransform> ("Prefab/effect_up");
					var effect_up = Instantiate (res, pos, Quaternion.identity);
					effect_up.SetParent (heroChara.transform, false);
					effect_up.localScale = new Vector3 (60.0f, 60.0f);
					effect_up.localPosition = new Vector3 (-9, -9);
					effect_up.name = "effect_up";
				}
			}
		}
	}
		
}
