// Stand-in of the Unity engine (not Unity itself): objects, game objects, components and transforms,
// with only the members the game's scripts call. It keeps the values and calls the scripts' messages
// (Awake, Start, Update, SendMessage) as the engine would, so that the scripts run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string objectName = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && this == null; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static Object Instantiate(Object original) { return Clone(original, null); }
		/// <summary>
		/// The rotation argument is ignored, unlike Unity, which applies it to the copy; only the
		/// position is set.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position); }

		// 複製: 子と部品の値ごと (Unity と同じく、複製の中を指す参照は複製へ付け替える)
		static Object Clone(Object original, Vector3? position)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component).ToList())
				CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			GameObject.Enter(copy, SceneManager.Building);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, null);
			go.tag = src.tag;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = go.Attach(c.GetType());
			foreach (Transform child in src.transform)
				CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly) continue;
					bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					// Values that are neither engine objects, arrays, generic lists, strings nor
					// value types, such as instances of plain serializable classes, are left at
					// the copy's own default instead of being deep-copied as Unity does, and plain
					// class elements inside arrays and lists stay shared with the original.
					object v = f.GetValue(from);
					if (v is Object) f.SetValue(to, Remap((Object)v, map));
					else if (v is Array)
					{
						var a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object) a.SetValue(Remap((Object)a.GetValue(i), map), i);
						f.SetValue(to, a);
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						var l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) l.Add(e is Object ? Remap((Object)e, map) : e);
						f.SetValue(to, l);
					}
					else if (v == null || v is string || v.GetType().IsValueType) f.SetValue(to, v);
				}
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object r;
			return map.TryGetValue(o, out r) ? r : o;
		}

		// Destroy はフレームの終わりに行う (エンジンと同じ)
		public static void Destroy(Object obj)
		{
			if (obj != null) Frames.destroyQueue.Add(obj);
		}

		/// <summary>
		/// No OnDisable or OnDestroy message reaches the destroyed components, unlike Unity; a
		/// Transform passed on its own is left in place, without the error Unity logs.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject)
			{
				var go = (GameObject)obj;
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.SetParentRaw(null);
				if (go.scene != null) go.scene.roots.Remove(go);
				go.destroyed = true;
			}
			else if (obj is Component && !(obj is Transform))
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			go.transform.root.gameObject.MoveTo(SceneManager.Kept);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal SceneData scene;
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] Transform trans;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name) : this(name, null)
		{
			Enter(this, SceneManager.Building);
		}
		internal GameObject(string name, SceneData scene)
		{
			this.name = name;
			// Every object gets a RectTransform, where Unity gives a plain Transform unless a UI
			// component needs a RectTransform.
			trans = new RectTransform();
			trans.gameObject = this;
			components.Add(trans);
			this.scene = scene;
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		// 置き場所 (シーン、またはアセット = null) に入れ、動いていれば Awake を呼ぶ
		internal static void Enter(GameObject go, SceneData scene)
		{
			go.MoveTo(scene);
			Frames.Wake(go);
		}

		internal void MoveTo(SceneData target)
		{
			if (scene != null && trans.parent == null) scene.roots.Remove(this);
			if (target != null && trans.parent == null && !target.roots.Contains(this)) target.roots.Add(this);
			foreach (Transform t in trans.Walk()) t.gameObject.scene = target;
		}

		public void SetActive(bool value)
		{
			// Deactivating sends no OnDisable and activating no OnEnable, unlike Unity; turning an
			// object on only calls Awake on components that have not had it yet.
			activeSelf = value;
			if (value) Frames.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			Frames.Wake(this);
			return c;
		}

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			foreach (Transform t in trans.Walk())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			// Components of an inactive object still receive the message here, whereas Unity sends
			// no messages to inactive objects.
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour && !c.destroyed) found |= Frames.Call(c, methodName, value);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// 動いているシーンのゲームオブジェクト (深さ優先)
		internal static IEnumerable<GameObject> Live()
		{
			foreach (SceneData s in SceneManager.loaded.ToList())
				foreach (GameObject root in s.roots.ToList())
					foreach (Transform t in root.transform.Walk()) yield return t.gameObject;
		}

		// 名前、または "A/B/C" の道筋で、動いているオブジェクトを探す
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Live())
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Frames.Start(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Frames.Method(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		// 親の位置に自分の位置を足したもの (回転と拡大は持たない)
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			bool wasRoot = parentT == null;
			SetParentRaw(p);
			if (wasRoot && gameObject.scene != null) gameObject.scene.roots.Remove(gameObject);
			SceneData target = p == null ? (gameObject.scene ?? SceneManager.Building) : p.gameObject.scene;
			gameObject.MoveTo(target);
			if (worldPositionStays) position = world;
			Frames.Wake(gameObject);
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> list = parentT != null ? parentT.children : null;
			// On a root object this does nothing, unlike Unity, which reorders it among the
			// scene's root objects.
			if (list == null) return;
			list.Remove(this);
			list.Insert(Math.Min(index, list.Count), this);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public void Translate(Vector3 translation) { localPosition += translation; }

		internal IEnumerable<Transform> Walk()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform t in c.Walk()) yield return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
