// The host's side of the scenes Loading, backgroundLoad and main (scenes are not written): on each load it
// makes the objects the scripts look up, and it puts the prefabs they load under Resources.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	// シーン名ごとの作り手 (テストが足せる)
	public static Dictionary<string, Action> Builders = new Dictionary<string, Action>
	{
		{ "Loading", Loading },
		{ "backgroundLoad", Background },
		{ "main", MainScene },
	};

	// ビルド設定のシーン (スクリプトが読む名前)
	public static readonly string[] InBuild = { "Loading", "backgroundLoad", "main", "quest", "QuestConfirm", "QuestComplite", "party",
		"hero", "HeroStatus", "ItemList", "itemLibrary", "upgrade", "ETC", "achievement", "help", "library", "option", "serial", "sell_all_dialog" };

	/// <summary>
	/// Program hooks this to SceneManager.sceneLoaded. A scene with no entry in Builders, such as
	/// quest, loads with nothing made by the host, and the load mode is ignored, so an additive
	/// load of a listed scene also runs its builder.
	/// </summary>
	public static void Build(Scene scene, LoadSceneMode mode)
	{
		Action build;
		if (Builders.TryGetValue(scene.name, out build)) build();
	}

	static void Loading()
	{
		Host.Make("Canvas/TextTimer", typeof(Text));
		// Host.Make finds an existing top object by name, so this call puts Slider under the same
		// Canvas made by the line above.
		Host.Make("Canvas/Slider", typeof(Slider));
		Host.Make("Loading", typeof(Loading));
	}

	// シーンをまたいで残るものと、読み込み
	static void Background()
	{
		// The first AudioSource is added here, so AudioManager.Awake takes it as the music source
		// and adds a second one for effects; Host.Make adds parts in the order given.
		Host.Make("AudioManager", typeof(AudioSource), typeof(AudioManager));
		Host.Make("FadeManager", typeof(FadeManager));
		Host.Make("DialogManager", typeof(DialogManager));
		// Load is made last, so the three managers above already exist when its object is added.
		Host.Make("Load", typeof(Load));
	}

	static void MainScene()
	{
		Host.Make("Main Camera", typeof(Camera), typeof(camera)).tag = "MainCamera";
		Host.Make("MenuIcons", typeof(Canvas));
		// The inner call makes or finds the top Canvas, and the outer one adds Slider_dungeon
		// under it and returns its Slider. The range 1 to 561 matches the starting
		// General.DungeonMax, and value takes NowDungeon as it stands when main loads.
		Slider dungeon = Host.Make<Slider>(Host.Make("Canvas", typeof(Canvas)), "Slider_dungeon");
		dungeon.minValue = 1;
		dungeon.maxValue = 561;
		dungeon.value = General.NowDungeon;

		GameObject battleCanvas = Host.Make("BattleCanvas", typeof(Canvas));
		// Returns the dungeonChange component so the four buttons below can bind its methods.
		dungeonChange change = Host.Make<dungeonChange>(battleCanvas, "BattleScroll");
		Host.Make<Button>(battleCanvas, "DungeonChangeUP").onClick.AddListener(change.DungeonUP);
		Host.Make<Button>(battleCanvas, "DungeonChangeUP10").onClick.AddListener(change.DungeonUP10);
		Host.Make<Button>(battleCanvas, "DungeonChangeDOWN").onClick.AddListener(change.DungeonDOWN);
		Host.Make<Button>(battleCanvas, "DungeonChangeDOWN10").onClick.AddListener(change.DungeonDOWN10);
		Host.Make(battleCanvas, "BattleScroll/Toggle", typeof(Toggle));
		// content/0 is the path Program.Status reads the enemy from; the texts, bars and Enemy are
		// made as children of this battle object.
		GameObject field = Host.Make(battleCanvas, "BattleScroll/content/0", typeof(Image), typeof(battle));
		foreach (string t in new[] { "Text", "enemyHP", "enemyAtk", "HeroDef", "BOSS" }) Host.Make(field, t, typeof(Text));
		Host.Make(field, "hp_bar_h", typeof(Slider));
		Host.Make(field, "hp_bar_e", typeof(Slider));
		Host.Make(field, "Enemy", typeof(Image), typeof(TweenAlphaSprite), typeof(enemy)).transform.localPosition = new Vector3(100, 120);

		// メインパーティの勇者 (名前はヒーローID - 1)
		GameObject heros = Host.Make(battleCanvas, "MoveHero", typeof(HeroMoving));
		heros.transform.localPosition = new Vector3(-147.4f, 0);
		// General.SPAid must be filled by General.LoadMaster before main loads, and an empty list
		// makes no heroes; for SPAid {3, 7} the children are named 2 and 6.
		foreach (int id in General.SPAid) Host.Make(heros, "" + (id - 1), typeof(Image), typeof(SpriteAnimation), typeof(Heros));
		// 画面をタップすると進む
		Host.Make<Button>(battleCanvas, "TapArea").onClick.AddListener(() => heros.GetComponent<HeroMoving>().Move());

		// 終了とホームボタンで保存、戻るキーで終了を聞く
		Host.Make("destroy", typeof(destroy));
		// txtGold and txtExp are the paths General.AddMoney and AddExp look up to refresh the
		// shown totals.
		GameObject score = Host.Make("Score", typeof(Score));
		Host.Make(score, "txtGold", typeof(Text));
		Host.Make(score, "txtExp", typeof(Text));
	}

	// Resources/Prefab の中身
	public static void Prefabs()
	{
		// Each prefab gets three frames, sprite/effect/<name>_0 to _2, and plays once without
		// looping.
		foreach (string e in new[] { "HeroAttack_Normal", "HeroAttack_SP", "EnemyAttack" })
			Host.Clips(Host.Prefab("Prefab/" + e, typeof(Image), typeof(SpriteAnimation)), 3, false);
		Host.Clips(Host.Prefab("Prefab/effect_LvUP", typeof(Image), typeof(SpriteAnimation), typeof(LvUpAnimation)), 3, false);
		Host.Prefab("Prefab/getText", typeof(Text));
		Host.Prefab("Prefab/DeadText", typeof(Text));
		Host.Prefab("Prefab/effect_up", typeof(Image));

		GameObject cutIn = Host.Prefab("Prefab/CutIn", typeof(CutIn));
		Host.Make(cutIn, "bg1", typeof(Image));
		Host.Make(cutIn, "bg2", typeof(Image));
		Host.Make(cutIn, "CutInHero", typeof(Image), typeof(SpriteAnimation), typeof(Heros));
		Host.Make(cutIn, "TCanvas/Text", typeof(Text), typeof(fade));

		GameObject box = Host.Prefab("Prefab/chest", typeof(Image), typeof(TweenAlphaSpriteSP), typeof(chest));
		Host.Make(box, "item", typeof(Image), typeof(TweenAlphaSpriteSP));

		Host.Make(Host.Prefab("Prefab/MsgPanel", typeof(Image), typeof(PartyMsgPanel)), "Text", typeof(Text));
		// Rare is the only prefab here whose frames loop, four of them.
		Host.Clips(Host.Prefab("Prefab/Rare", typeof(Image), typeof(SpriteAnimation), typeof(RareKira)), 4, true);
		GameObject fieldLock = Host.Prefab("Prefab/Lock", typeof(Image));
		foreach (string t in new[] { "TextFloor", "TextGold", "Gold" }) Host.Make(fieldLock, t, typeof(Text));

		Host.Make(Host.Prefab("Prefab/Event", typeof(Event)), "Enemy", typeof(Image));
		// The collider size is set once on the prefab.
		GameObject window = Host.Prefab("Prefab/MsgWindow", typeof(Image), typeof(BoxCollider2D));
		window.GetComponent<BoxCollider2D>().size = new Vector2(340, 120);
		Host.Make(window, "Text", typeof(Text));

		GameObject dialog = Host.Prefab("Prefab/SelectDialog", typeof(Image));
		Host.Make(dialog, "Message", typeof(Text));
		// Each of Yes, No and Close gets a child Text, the names DialogManager.ShowSelectDialog
		// looks up.
		foreach (string b in new[] { "Yes", "No", "Close" }) Host.Make(Host.Make(dialog, b, typeof(Button)), "Text", typeof(Text));
	}
}
