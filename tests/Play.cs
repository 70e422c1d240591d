// The tests' side of the host: a fresh world on the engine stand-in, a save folder of its own for each test,
// the start (Loading -> backgroundLoad -> main) and a way to reach another scene as the game does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>
	/// Snapshot taken on the first Fresh of every non-const, non-readonly static field in the
	/// global-namespace, non-generic types of the game assembly. Every later Fresh restores the
	/// fields from it.
	/// </summary>
	static System.Collections.Generic.Dictionary<FieldInfo, object> initial;

	// 新しい世界と保存先 (GameMaster.db はここに新しく作られる)。スクリプトの static は最初の値に戻す
	public static void Fresh()
	{
		Frames.Reset();
		if (initial == null)
			initial = typeof(General).Assembly.GetTypes().Where(t => t.Namespace == null && !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
		// Copies are restored, so a test that changes an array or list in place cannot alter the
		// snapshot.
		foreach (var field in initial) field.Key.SetValue(null, Copy(field.Value));
		// A new GUID folder per call means no database or saved data carries over from earlier
		// tests.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "idle-rpg-test", Guid.NewGuid().ToString("N"));
		Application.systemLanguage = SystemLanguage.Japanese;
		Application.platform = RuntimePlatform.Android;
		// Fixed seed so random draws repeat from run to run; tests can reseed, as QuestTests does
		// with 3.
		UnityEngine.Random.InitState(1);
		Frames.SceneNames = Scenes.InBuild;
		// Builders other than the three startup scenes are dropped, so scenes set up by one test
		// do not reach the next.
		foreach (string s in Scenes.Builders.Keys.Except(new[] { "Loading", "backgroundLoad", "main" }).ToList()) Scenes.Builders.Remove(s);
		Scenes.Prefabs();
		SceneManager.sceneLoaded += Scenes.Build;
		Errors.Clear();
		Ignored.Clear();
		// Assigning with = replaces the handler from any earlier Fresh instead of adding to it.
		Application.logMessageReceived = (message, stack, type) =>
		{
			// An exception is kept unless its stack contains an Ignored entry, e.g.
			// "itemliste_item.Update".
			if (type == LogType.Exception && !Ignored.Any(i => stack.Contains(i))) Errors.Add(message + "\n" + stack);
		};
	}

	// 元のスクリプトがそのとおりに投げるもの (エンジンは記録して続ける)
	public static System.Collections.Generic.List<string> Ignored = new System.Collections.Generic.List<string>();

	// スクリプトが投げて、エンジンが記録した例外
	public static System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();

	/// <summary>
	/// Arrays are shallow-cloned, and other IList values are rebuilt as a new list of the same type
	/// with the same elements. Any other value, including other reference objects, is returned as
	/// is and therefore shared.
	/// </summary>
	static object Copy(object v)
	{
		if (v is Array) return ((Array)v).Clone();
		if (!(v is System.Collections.IList)) return v;
		var list = (System.Collections.IList)Activator.CreateInstance(v.GetType());
		foreach (object e in (System.Collections.IList)v) list.Add(e);
		return list;
	}

	public static DataTable Sql(string sql) { return new SqliteDatabase("GameMaster.db").ExecuteQuery(sql); }
	/// <summary>
	/// Runs the query twice and casts the first column of the first row to int, so the query must
	/// return at least one row.
	/// </summary>
	public static int Int(string sql) { return (int)Sql(sql).Rows[0][Sql(sql).Columns[0]]; }

	// 起動してメインの戦闘まで
	public static void Start()
	{
		SceneManager.LoadScene("Loading");
		Until(() => Scene() == "main");
	}

	public static string Scene() { return SceneManager.GetActiveScene().name; }

	// ゲームと同じく FadeManager で scene へ (build があればそれがそのシーンを作る)
	public static void Open(string scene, Action build = null)
	{
		// The builder is stored before loading, so it is in place when the scene loads.
		if (build != null) Scenes.Builders[scene] = build;
		FadeManager.Instance.LoadLevel(scene, 0);
		Arrive(scene);
	}

	// scene に着いて、その Start が済むまで
	public static void Arrive(string scene)
	{
		Until(() => Scene() == scene);
		// One more frame after arrival so the new scene's Start methods have run.
		Frames.Step(1 / 30f);
	}

	// 条件が立つまでフレームを回す (最大 seconds 秒)
	public static void Until(Func<bool> done, float seconds = 30)
	{
		// Steps 1/30 s at a time until done or seconds pass; the default of 30 s is at most 900
		// frames.
		for (float t = 0; t < seconds && !done(); t += 1 / 30f) Frames.Step(1 / 30f);
		// Errors are checked even when the condition has been met, so any recorded exception fails
		// the caller.
		Assert.Empty(Errors);
		Assert.True(done(), "timed out");
	}

	public static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
	public static string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }
}
