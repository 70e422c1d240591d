// The example: starts the game on the engine stand-in as Unity would (scene Loading, then backgroundLoad,
// then main), runs frames for the seconds given on the command line and prints what the game computes:
// the loading percent, then the field, the enemy's HP, Gold and Exp. It ends as the player closes the game
// (Application.Quit), so the game saves and the next run goes on from there.
//   dotnet run --project example -- 60
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;
		Frames.SceneNames = Scenes.InBuild;
		Scenes.Prefabs();
		SceneManager.sceneLoaded += Scenes.Build;
		SceneManager.LoadScene("Loading");
		Console.WriteLine("save: " + Application.persistentDataPath);

		string last = null;
		for (float t = 0; t < seconds; t += 1 / 30f)
		{
			Frames.Step(1 / 30f);
			string line = Status();
			if (line != null && line != last) Console.WriteLine(t.ToString("F1", CultureInfo.InvariantCulture) + "s  " + line);
			last = line ?? last;
		}
		// プレイヤーが閉じたときと同じく終わる (destroy.OnApplicationQuit が保存する)
		Application.Quit();
	}

	static string Status()
	{
		GameObject loading = GameObject.Find("Canvas/TextTimer");
		if (loading != null) return "loading " + loading.GetComponent<Text>().text;
		GameObject enemyObj = GameObject.Find("BattleCanvas/BattleScroll/content/0/Enemy");
		if (enemyObj == null) return null;
		enemy e = enemyObj.GetComponent<enemy>();
		return "Field " + General.NowDungeon + "  enemy HP " + e.hp + "/" + e.hpMax
			+ "  Gold " + General.StringFormat(General.Money) + "  Exp " + General.StringFormat(General.Exp)
			+ "  heroes HP " + General.HitPoint + "/" + General.TotalDef;
	}
}
