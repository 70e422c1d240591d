// Stand-in of the Unity engine (not Unity itself): scenes, scene loading and the application.
// Scenes are not written: a load ends the current scene's objects (not those kept by DontDestroyOnLoad)
// and raises SceneManager.sceneLoaded, where the host's side makes the objects of that scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	internal class SceneData
	{
		public string name;
		public List<GameObject> roots = new List<GameObject>();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		internal SceneManagement.LoadSceneMode mode;
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static LogCallback logMessageReceived;
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idle-rpg");
		internal static bool quitting;
		/// <summary>
		/// systemLanguage and platform are plain fields preset to Japanese and Android here, which
		/// callers can overwrite, while Unity's are read-only and report the device the game runs
		/// on.
		/// </summary>
		public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
		public static RuntimePlatform platform = RuntimePlatform.Android;

		// 保存先 (テストごとに変えられる)。変えると PlayerPrefs はそこから読み直す
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			// Unity's persistentDataPath has no setter; this one can be pointed at another folder.
			set { dataPath = value; PlayerPrefs.Reload(); }
		}

		// 終了: すべてのスクリプトに OnApplicationQuit を送り、フレームを止める
		public static void Quit()
		{
			foreach (MonoBehaviour b in Frames.Behaviours().ToList()) Frames.Call(b, "OnApplicationQuit", null);
			quitting = true;
		}

		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal SceneData data;
		public string name { get { return data == null ? null : data.name; } }
	}

	public static class SceneManager
	{
		internal static SceneData Kept = new SceneData { name = "DontDestroyOnLoad" };
		internal static List<SceneData> loaded = new List<SceneData> { Kept };
		internal static SceneData active, building;
		internal static bool loading;
		static List<AsyncOperation> pending = new List<AsyncOperation>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		// 新しいオブジェクトが入るシーン
		internal static SceneData Building
		{
			get
			{
				if (building != null) return building;
				if (active == null) Open("", LoadSceneMode.Single);
				return active;
			}
		}

		public static Scene GetActiveScene() { return new Scene { data = active }; }

		// 読み込みは次のフレームの始めに行う (エンジンと同じ)
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			pending.Add(new AsyncOperation { scene = sceneName, mode = mode, progress = 0.9f });
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation { scene = sceneName, mode = mode };
			pending.Add(op);
			return op;
		}

		// フレームごと: 非同期の読み込みは 0.9 まで進み、allowSceneActivation で切り替わる
		internal static void Advance()
		{
			foreach (AsyncOperation op in pending.ToList())
			{
				if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.1f); continue; }
				if (!op.allowSceneActivation) continue;
				pending.Remove(op);
				Open(op.scene, op.mode);
				op.progress = 1;
				op.isDone = true;
			}
		}

		static void Open(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData s in loaded.Where(s => s != Kept).ToList())
					foreach (GameObject go in s.roots.ToList()) Object.DestroyNow(go);
				loaded.Clear();
				loaded.Add(Kept);
			}
			// A name that is not in Frames.SceneNames still opens, as an empty scene under that
			// name, whereas Unity logs an error and loads nothing for a scene missing from the
			// build.
			var scene = new SceneData { name = Frames.SceneNames.FirstOrDefault(n => string.Equals(n, sceneName, StringComparison.OrdinalIgnoreCase)) ?? sceneName };
			loaded.Insert(loaded.IndexOf(Kept), scene);
			if (mode == LoadSceneMode.Single) active = scene;
			// ホスト側がこのシーンのオブジェクトを作る。Awake はそのあと
			building = scene;
			loading = true;
			try
			{
				if (sceneLoaded != null) sceneLoaded(new Scene { data = scene }, mode);
			}
			finally
			{
				loading = false;
				building = null;
			}
			foreach (GameObject go in scene.roots.ToList()) Frames.Wake(go);
		}

		// 前の世界のオブジェクトは壊す (シングルトンが古いものを掴んだままにならないように)
		internal static void Clear()
		{
			foreach (SceneData s in loaded)
				foreach (GameObject go in s.roots.ToList()) Object.DestroyNow(go);
			loaded.Clear();
			Kept.roots.Clear();
			loaded.Add(Kept);
			pending.Clear();
			sceneLoaded = null;
			active = building = null;
			loading = false;
		}
	}
}
