// Stand-in of the Unity engine (not Unity itself): log, saved preferences, input, screen, camera,
// 2D colliders, resources, sound sources and the Android bridge, with only the members the scripts call.
// Nothing is drawn or played aloud: each part keeps its values (what is playing, what was pressed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum SystemLanguage { Japanese, Korean }
	public enum RuntimePlatform { Android, WindowsEditor }
	public enum KeyCode { Escape }
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public enum LogType { Error, Warning, Log, Exception }

	// 記録は標準エラーへ (標準出力はホスト側のもの)。Application.logMessageReceived にも渡す
	public static class Debug
	{
		public static void Log(object message) { Write("" + message, "", LogType.Log); }
		public static void LogWarning(object message) { Write("" + message, "", LogType.Warning); }
		public static void LogError(object message) { Write("" + message, "", LogType.Error); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }

		static void Write(string message, string stackTrace, LogType type)
		{
			Console.Error.WriteLine(type == LogType.Log ? message : type + ": " + message + "\n" + stackTrace);
			if (Application.logMessageReceived != null) Application.logMessageReceived(message, stackTrace, type);
		}
	}

	// persistentDataPath の PlayerPrefs.json に保存する
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}
		internal static void Reload() { store = null; }

		public static int GetInt(string key, int defaultValue = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Data.ints[key] = value; }
		public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Data.strings[key] = value; }
		/// <summary>
		/// Preferences reach the file only when Save is called, whereas Unity also writes them to
		/// disk when the application quits.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
	}

	// 指やマウスの状態はホスト側が置く。Down と Up はフレームの間の変わり目
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool held, was;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), wasKeys = new HashSet<KeyCode>();

		public static void SetMouseButton(bool down) { held = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

		/// <summary>
		/// Only button 0 is tracked, so any other button always reads as released, unlike Unity;
		/// Down and Up only change when the host calls EndFrame once per frame.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !was; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && was; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !wasKeys.Contains(key); }

		internal static void EndFrame() { was = held; wasKeys = new HashSet<KeyCode>(keys); }
		internal static void Clear() { held = was = false; keys.Clear(); wasKeys.Clear(); mousePosition = new Vector3(); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields with a fixed starting size that the host may set, unlike Unity's
		/// read-only properties, which report the real window.
		/// </summary>
		public static int width = 1080, height = 1920;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait, autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortraitUpsideDown;
	}

	// 画面の点と世界の点は同じ (描画はしない)
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault();
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		/// <summary>
		/// Both conversions return the point unchanged, unlike Unity, which projects through the
		/// camera; orthographicSize and rect play no part.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class Collider2D : Behaviour
	{
		internal virtual bool Contains(Vector2 p) { return false; }
		internal virtual float Enter(Vector2 origin, Vector2 direction) { return -1; }
	}

	// 位置を中心とし、size の箱 (拡大は見ない)
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		Vector2 Min { get { return (Vector2)transform.position - size * 0.5f; } }
		Vector2 Max { get { return (Vector2)transform.position + size * 0.5f; } }

		internal override bool Contains(Vector2 p)
		{
			return p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y;
		}

		// 光線が箱に入る距離。当たらなければ -1
		internal override float Enter(Vector2 o, Vector2 d)
		{
			float near = 0, far = float.MaxValue;
			float[] org = { o.x, o.y }, dir = { d.x, d.y }, lo = { Min.x, Min.y }, hi = { Max.x, Max.y };
			for (int i = 0; i < 2; i++)
			{
				if (dir[i] == 0) { if (org[i] < lo[i] || org[i] > hi[i]) return -1; continue; }
				float t1 = (lo[i] - org[i]) / dir[i], t2 = (hi[i] - org[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		static IEnumerable<Collider2D> Colliders()
		{
			return GameObject.Live().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);
		}

		public static Collider2D[] OverlapPointAll(Vector2 point) { return Colliders().Where(c => c.Contains(point)).ToArray(); }

		// 重なっていれば、階層の後ろ (上に描かれるもの) を返す
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPointAll(point).LastOrDefault(); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D best = null;
			float bestT = float.MaxValue;
			foreach (Collider2D c in Colliders())
			{
				float t = c.Enter(origin, direction);
				if (t >= 0 && t < bestT) { best = c; bestT = t; }
			}
			return new RaycastHit2D { collider = best };
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	// 再生中のものを覚えるだけ (音は出さない)
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	// ホスト側が path に置いたもの (プレハブ)。置かれていない絵と音は、名前だけの空のもの
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Add(string path, Object asset)
		{
			if (asset is GameObject) ((GameObject)asset).MoveTo(null);
			assets[path] = asset;
		}

		public static Object Load(string path) { return Load<Object>(path); }
		public static T Load<T>(string path) where T : Object
		{
			Object o;
			// A missing sprite or clip gives a new, empty asset carrying the last part of the path
			// as its name, where Unity's Resources.Load gives null; a missing asset of any other
			// type gives null, as in Unity.
			if (!assets.TryGetValue(path, out o))
			{
				string file = path.Substring(path.LastIndexOf('/') + 1);
				if (typeof(T) == typeof(Sprite)) assets[path] = o = new Sprite(file);
				else if (typeof(T) == typeof(AudioClip)) assets[path] = o = new AudioClip(file);
				else return null;
			}
			if (o is GameObject && typeof(Component).IsAssignableFrom(typeof(T))) return ((GameObject)o).GetComponent<T>();
			return o as T;
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	// 端末の Java を呼ぶ橋: ここでは呼んだことを記録するだけ
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public static List<string> calls = new List<string>();
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args)
		{
			string call = className + "." + methodName + "(" + string.Join(", ", args) + ")";
			calls.Add(call);
			Debug.Log("AndroidJavaObject " + call);
		}
		// 端末の Java の参照を手放す (ここには手放す参照がない)
		public void Dispose() { }
	}
}
