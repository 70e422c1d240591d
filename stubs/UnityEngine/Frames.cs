// Stand-in of the Unity engine (not Unity itself): the frame loop, time and coroutines.
// Frames is not a Unity member: it is the host's handle to run frames of a given length
// (Unity's player does this itself), to start anew, and to pass on the application's pause.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Frames
	{
		internal static List<Object> destroyQueue = new List<Object>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// ビルドに入っているシーンの名前 (Unity のビルド設定)。別の大文字小文字で読んでも、この名前になる
		public static string[] SceneNames = new string[0];

		// 世界を空にする (シーン、アセット、時間、入力)
		public static void Reset()
		{
			SceneManager.Clear();
			Resources.assets.Clear();
			routines.Clear();
			destroyQueue.Clear();
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Clear();
			Application.quitting = false;
		}

		// seconds 秒ぶんのフレームを frame 秒ずつ回す
		public static void Run(float seconds, float frame = 1 / 30f)
		{
			for (float t = 0; t < seconds - frame / 2; t += frame) Step(frame);
		}

		// 終了した (Application.Quit) あとは何もしない
		public static void Step(float dt)
		{
			if (Application.quitting) return;
			// Real time advances by the frame length the host passes in, not by a real clock as
			// Unity's does.
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			SceneManager.Advance();
			// Start は最初の Update の前に
			for (int pass = 0; pass < 10; pass++)
			{
				var fresh = Behaviours().Where(b => !b.started).ToList();
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour b in fresh)
					if (!b.started && Running(b)) { b.started = true; Call(b, "Start", null); }
			}
			// Only Start, Update and coroutines run in a frame here: unlike Unity's player loop,
			// no LateUpdate, FixedUpdate, OnEnable or OnDisable message is ever sent.
			foreach (MonoBehaviour b in Behaviours().ToList())
				if (b.started && Running(b)) Call(b, "Update", null);
			Resume(false);
			Resume(true);
			foreach (Object o in destroyQueue.ToList()) Object.DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
		}

		// OnApplicationPause をすべてに送る (端末のホームボタン)
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours().ToList()) Call(b, "OnApplicationPause", paused);
		}

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in GameObject.Live())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) yield return (MonoBehaviour)c;
		}

		static bool Running(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		// 動いているシーンに入った、動いているオブジェクトの部品に Awake を呼ぶ
		internal static void Wake(GameObject go)
		{
			if (go.scene == null || SceneManager.loading || !go.activeInHierarchy) return;
			foreach (Transform t in go.transform.Walk())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components.ToList())
				{
					var b = c as MonoBehaviour;
					if (b != null && !b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake", null); }
				}
			}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		// スクリプトのメソッドを名前で呼ぶ (引数は 0 か 1 個)
		internal static bool Call(Component c, string name, object value)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				// エンジンと同じく、スクリプトの例外は記録して次へ進む
				Debug.LogException(e.InnerException);
				return true;
			}
			// Any message that returns an enumerator is started as a coroutine here, whereas Unity
			// runs only some messages, such as Start, as coroutines.
			if (result is IEnumerator && c is MonoBehaviour) Start((MonoBehaviour)c, (IEnumerator)result);
			return true;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(e);
			if (r.Step()) routines.Add(r);
			return r.handle;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.Stop(); routines.Remove(r); continue; }
				if (r.Ready(endOfFrame) && !r.Step()) routines.Remove(r);
			}
		}

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine();
			object wait;
			float until;

			public bool Ready(bool endOfFrame)
			{
				if (wait is WaitForEndOfFrame) return endOfFrame;
				if (endOfFrame) return false;
				if (wait is WaitForSeconds) return Time.time >= until;
				if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
				if (wait is Coroutine) return ((Coroutine)wait).done;
				return true;
			}

			// 次の yield まで進める。終われば false
			public bool Step()
			{
				while (stack.Count > 0)
				{
					bool more;
					try { more = stack.Peek().MoveNext(); }
					catch (Exception e) { Debug.LogException(e); more = false; stack.Clear(); break; }
					if (!more) { stack.Pop(); continue; }
					object y = stack.Peek().Current;
					if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
					wait = y;
					if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
					return true;
				}
				handle.done = true;
				return false;
			}

			public void Stop() { handle.done = true; }
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}
}
