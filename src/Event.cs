/*
 * Runs a click-through dialogue for a story event, picking the script row from General._EventScene
 * and the language from the system setting. Start hides the menu icons, fills the message table,
 * shows the first line, sets the enemy portrait and parks the hero group in a waiting state, then
 * raises General.Event_Run. Update advances one line per tap on the message window until it
 * reaches the "end" entry, and then DestroyMessage tears the event down. For scene 3,
 * DestroyMessage spawns a fresh event and message window and switches the scene to 4, so the
 * king's dialogue follows at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Event : MonoBehaviour {
	/// <summary>
	/// Column index of the line on screen within the current scene's row. Start resets it to 0, and
	/// each tap on the message window advances it.
	/// </summary>
	int ct;
	/// <summary>
	/// The row is General._EventScene minus one, so scene 3 reads row 2. Rows 0 to 2 end with "end"
	/// at column 7 and row 3 at column 9; columns after the sentinel are never read.
	/// </summary>
	string[,] msg=new string[4,10];

	void Start () {

		// The menu icons stay hidden for the whole dialogue, and DestroyMessage enables them
		// again.
		GameObject.Find ("MenuIcons").GetComponent<Canvas> ().enabled = false;

		// Only a Korean system language gets the Korean rows. Every other language falls through
		// to the Japanese rows.
		if (Application.systemLanguage == SystemLanguage.Korean) {
			msg [0, 0] = "용사여! 잘 와 주었노라!";
			msg [0, 1] = "자네를 부른 것은 다름이 아니라,";
			msg [0, 2] = "세상의 끝에 있다는 전설의 『■■■■■■■■』를 가져오길 바란다!";
			msg [0, 3] = "『■■■■■■■■』가 무엇인지는 아무도 아는 사람이 없다!";
			msg [0, 4] = "그러나 너라면 반드시 『■■■■■■■■』를 찾을 수 있으리라!";
			msg [0, 5] = "그러면 용사여! 이제 모험을 떠나라!";
			msg [0, 6] = "『■■■■■■■■』를 손에 넣고 무사히 돌아오거라!";
			msg [0, 7] = "end";

			msg [1, 0] = "엥？이런 곳까지 인간이 오다니 신기한 일이네?";
			msg [1, 1] = "뭐?『■■■■■■■■』? 그거라면 내가 갖고 있기는 하지만…";
			msg [1, 2] = "음… 제법 만드는게 귀찮아서, 그냥 주기는 좀 그렇고....";
			msg [1, 3] = "……";
			msg [1, 4] = "이러면 어떨까?!";
			msg [1, 5] = "마침 심심하기도 하니, 나를 이기면『■■■■■■■■』를 줄께 ㅎ ";
			msg [1, 6] = "자, 승부다!!";
			msg [1, 7] = "end";

			msg [2, 0] = "우앙 제법 강하네. 내가 진 건 정말 오랜만이야!";
			msg [2, 1] = "고럼 약속대로, 『■■■■■■■■』를......";
			msg [2, 2] = "……";
			msg [2, 3] = "미안. 하나 남은걸 요번에 계란이란 교환한걸 깜박했네;;;;";
			msg [2, 4] = "미안하다니깐! 화내지마… 정말 고의가 아니라고! ㅠㅠ";
			msg [2, 5] = "대신에 『▲▲▲▲▲▲▲▲▲』를 줄께!";
			msg [2, 6] = "이것도 제법 귀한거라니깐! 사양말구 받어 받어! ^^";
			msg [2, 7] = "end";

			msg [3, 0] = "";
			msg [3, 1] = "오오! 잘 돌아왔도다! 어서 『■■■■■■■■』를 보여다오!";
			msg [3, 2] = "……뭐라? 『■■■■■■■■』는 계란과 교환되었다고???";
			msg [3, 3] = "대신에 『▲▲▲▲▲▲▲▲▲』를 받았다고???";
			msg [3, 4] = "이럴 수가....";
			msg [3, 5] = "할 수 없지...이것도 일단은 받아두도록 하자. 수고했노라 용사여.";
			msg [3, 6] = "그러나! 『■■■■■■■■』를 얻지 못하였으니 미션 클리어라고는 할 수 없다.";
			msg [3, 7] = "용사여! 다시 모험을 떠나, 신비한 『■■■■■■■■』를 이번에는 꼭 손에 넣거라!";
			msg [3, 8] = "알겠느냐! 찾아낼 때까진 돌아오지 말도록!!!";
			msg [3, 9] = "end";
		}else{
			msg [0, 0] = "勇者よ、よくぞ来た！";
			msg [0, 1] = "お主に来てもらったのは他でもない。";
			msg [0, 2] = "世界の果てにあるという、伝説の『■■■■■■■■』を手に入れてきて欲しいのだ！";
			msg [0, 3] = "『■■■■■■■■』が何なのか、どんなモノなのかはわかっていない！";
			msg [0, 4] = "しかし、お主ならきっと『■■■■■■■■』を探し出してくれると信じておる！";
			msg [0, 5] = "さあ、行くのだ勇者よ！";
			msg [0, 6] = "■■■■■■■■を手にし、無事に戻ってくるのだ！";
			msg [0, 7] = "end";

			msg [1, 0] = "なーにー？\nこんなところまで人が来るなんて珍しいわね？";
			msg [1, 1] = "え？\u3000■■■■■■■■？\u3000それなら確かにアタシが持ってるけど……";
			msg [1, 2] = "アレ、けっこー作るの面倒だし、簡単にくれてやるわけにはいかないわねー……";
			msg [1, 3] = "……";
			msg [1, 4] = "じゃあ、こうしましょう！";
			msg [1, 5] = "いま丁度ヒマだし、アタシに勝ったら、■■■■■■■■をあげるわ。";
			msg [1, 6] = "いざ、勝負！";
			msg [1, 7] = "end";

			msg [2, 0] = "けっこー強いのね。アタシが負けるなんて久しぶりだわ！";
			msg [2, 1] = "んじゃ、約束どおり、■■■■■■■■を……";
			msg [2, 2] = "……";
			msg [2, 3] = "ごめん。こないだ最後の一個をタマゴと交換しちゃったんだった。";
			msg [2, 4] = "ごめんってば。怒らないでよ。ほんとこのとおりだから！";
			msg [2, 5] = "かわりに、『▲▲▲▲▲▲▲▲▲』あげるから！";
			msg [2, 6] = "これだってなかなか珍しいのよ！\u3000じゃ、じゃあね！";
			msg [2, 7] = "end";

			msg [3, 0] = "";
			msg [3, 1] = "おお、よくぞ戻った！\u3000では早速『■■■■■■■■』を見せてくれ！";
			msg [3, 2] = "……なんじゃと？\u3000■■■■■■■■はタマゴと交換したじゃと？";
			msg [3, 3] = "かわりに『▲▲▲▲▲▲▲▲▲』を貰ってきたとな？";
			msg [3, 4] = "ふむ……";
			msg [3, 5] = "これはこれで貰っておく。よくやった。褒めてつかわそう。";
			msg [3, 6] = "じゃが、■■■■■■■■を探し出すというミッションをクリアしたとは言えん。";
			msg [3, 7] = "勇者たちよ、さらに旅をして、なんとしても■■■■■■■■を手に入れてくるのじゃ！";
			msg [3, 8] = "よいな！ 見つかるまで帰ってくるでないぞ！";
			msg [3, 9] = "end";
		}

		// The first line appears without a tap, so taps are only needed from the second line on.
		ct = 0;
		ShowMessage ();

		Debug.Log ("scene" + General._EventScene);
		// Scenes 2 and 3 use the same enemy sprite and scene 4 uses the king. For scene 1 the
		// Enemy child keeps the sprite it already has, and SetNativeSize resizes the image to the
		// loaded sprite's pixel size.
		if (General._EventScene == 2) {
			gameObject.transform.FindChild ("Enemy").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("sprite/enemy/mon_290r");
			gameObject.transform.FindChild ("Enemy").GetComponent<Image> ().SetNativeSize ();
		}
		if (General._EventScene == 3) {
			gameObject.transform.FindChild ("Enemy").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("sprite/enemy/mon_290r");
			gameObject.transform.FindChild ("Enemy").GetComponent<Image> ().SetNativeSize ();
		}
		if (General._EventScene == 4) {
			gameObject.transform.FindChild ("Enemy").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("sprite/char/king");
			gameObject.transform.FindChild ("Enemy").GetComponent<Image> ().SetNativeSize ();
		}

		// The hero group is moved to x = -300 and given MoveFromout, and each child hero is put
		// into Wait.
		RectTransform heroMoving =GameObject.Find ("BattleCanvas/MoveHero").GetComponent<RectTransform> ();
		heroMoving.localPosition = new Vector3 (-300,heroMoving.localPosition.y);
		heroMoving.GetComponent<HeroMoving> ().state = HeroMoving.Hero_State.MoveFromout;
		foreach (Transform t in heroMoving) {
			Heros hs=t.GetComponent<Heros> ();
			hs.herostate=Heros.Hero_State.Wait;
			hs.State_Wait (0);
		}
		// Raised while the dialogue runs and lowered again in DestroyMessage.
		General.Event_Run=true;

	}


	void Update () {
		/////tap
		if (Input.GetMouseButtonDown (0)) {
			// The tap's screen position becomes a world point that is hit-tested against 2D
			// colliders, and only a collider whose object is named MsgWindow advances the
			// dialogue.
			Vector3 v = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Collider2D hit = Physics2D.OverlapPoint (v);
			if (hit != null) {
				GameObject gobj = hit.transform.gameObject;
				if (gobj.name == "MsgWindow") {
					// ct is advanced before the lookup, so the "end" sentinel is never displayed.
					// In scene 1 the seventh tap makes ct 7, reads "end" and closes the event.
					ct++;
					if (msg [General._EventScene - 1, ct] == "end") {
						DestroyMessage();
					} else {
						ShowMessage ();
					}
				}
			}
		}
	}

	void ShowMessage() {
		Debug.Log (msg[General._EventScene-1,ct]);
		GameObject.Find ("Canvas/MsgWindow/Text").GetComponent<Text> ().text = msg[General._EventScene-1,ct];
	}

	void DestroyMessage() {
		// The event and message window objects are destroyed, the hero group is reset to x = -300
		// and Event_Run is cleared.
		GameObject.Find ("MenuIcons").GetComponent<Canvas> ().enabled = true;

			Destroy (GameObject.Find ("BattleCanvas/BattleScroll/content/Event"));
		Destroy (GameObject.Find ("Canvas/MsgWindow"));
		RectTransform heroMoving =GameObject.Find ("BattleCanvas/MoveHero").GetComponent<RectTransform> ();
		// This Move state does not last, because later in this method the state is set to
		// MoveFromout, or to Wait for scene 3.
		heroMoving.GetComponent<HeroMoving>().state=HeroMoving.Hero_State.Move;
		heroMoving.localPosition = new Vector3 (-300,heroMoving.localPosition.y);
		General.Event_Run = false;

		// Scene 1 returns to the "main" scene. Scene 4 stores the "dimengeonMove" flag, increments
		// General.Dimengeion, saves both to PlayerPrefs and then loads "Loading".
		if (General._EventScene == 1) {
			FadeManager.Instance.LoadLevel("main",0.1f);
		}
		if (General._EventScene == 4) {
			PlayerPrefs.SetInt("dimengeonMove", 1);
			General.Dimengeion++;
			Debug.Log("dimengeon->"+General.Dimengeion);
			PlayerPrefs.SetInt("Dimengeion",General.Dimengeion);
			PlayerPrefs.Save();
			FadeManager.Instance.LoadLevel("Loading",0.5f);
		}

		// By default the heroes resume moving and all four dungeon-change buttons become usable
		// again.
		GameObject.Find ("BattleCanvas/MoveHero").GetComponent<HeroMoving> ().state = HeroMoving.Hero_State.MoveFromout;
		GameObject.Find ("BattleCanvas/DungeonChangeDOWN").GetComponent<Button> ().interactable = true;
		GameObject.Find ("BattleCanvas/DungeonChangeDOWN10").GetComponent<Button> ().interactable = true;
		GameObject.Find ("BattleCanvas/DungeonChangeUP").GetComponent<Button> ().interactable = true;
		GameObject.Find ("BattleCanvas/DungeonChangeUP10").GetComponent<Button> ().interactable = true;
		// Scene 3 chains into scene 4: it undoes the defaults above, then spawns new Event and
		// MsgWindow prefabs under the same parents and names. _EventScene becomes 4 before the new
		// Event's Start runs, so that Start picks row 3 and the king sprite, and the value is
		// saved under "Event".
		if (General._EventScene == 3) {
		GameObject.Find ("BattleCanvas/MoveHero").GetComponent<HeroMoving> ().state = HeroMoving.Hero_State.Wait;
		GameObject.Find ("BattleCanvas/DungeonChangeDOWN").GetComponent<Button> ().interactable = false;
		GameObject.Find ("BattleCanvas/DungeonChangeDOWN10").GetComponent<Button> ().interactable = false;
		GameObject.Find ("BattleCanvas/DungeonChangeUP").GetComponent<Button> ().interactable = false;
		GameObject.Find ("BattleCanvas/DungeonChangeUP10").GetComponent<Button> ().interactable = false;
			GameObject eventObj = Instantiate(Resources.Load("Prefab/Event")) as GameObject;
			eventObj.name="Event";
			eventObj.transform.SetParent(GameObject.Find("BattleCanvas/BattleScroll/content").transform, false);
				GameObject msgwindow = Instantiate(Resources.Load("Prefab/MsgWindow")) as GameObject;
				msgwindow.name="MsgWindow";
				msgwindow.transform.SetParent(GameObject.Find("Canvas").transform, false);
			General._EventScene=4;
			PlayerPrefs.SetInt("Event", General._EventScene);
			PlayerPrefs.Save ();
		}

	}
}
