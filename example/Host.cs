// The host's hand: what Unity's editor and scene files do for a scene (make its objects, attach the scripts,
// fill the fields set in the inspector, put prefabs under Resources). Not part of the game.
using System;
using System.Reflection;
using UnityEngine;

public static class Host
{
	// path の各段を (なければ) 作り、最後のものに部品を付ける。root がなければシーンの一番上から
	public static GameObject Make(GameObject root, string path, params Type[] parts)
	{
		Transform t = root == null ? null : root.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = t == null ? Top(name) : t.Find(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				if (t != null) next.SetParent(t, false);
			}
			t = next;
		}
		foreach (Type p in parts) if (t.gameObject.GetComponent(p) == null) t.gameObject.AddComponent(p);
		return t.gameObject;
	}

	public static GameObject Make(string path, params Type[] parts) { return Make(null, path, parts); }

	public static T Make<T>(GameObject root, string path) where T : Component { return (T)Make(root, path, typeof(T)).GetComponent(typeof(T)); }

	static Transform Top(string name)
	{
		GameObject go = GameObject.Find("/" + name);
		return go == null ? null : go.transform;
	}

	// Resources に置くプレハブ (シーンの外なので Awake は呼ばれない)
	public static GameObject Prefab(string path, params Type[] parts)
	{
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Add(path, go);
		foreach (Type p in parts) go.AddComponent(p);
		return go;
	}

	// インスペクタで入れる値 (private の SerializeField も)
	public static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException(field);
	}

	// 止まるまで clips を回すアニメーション (攻撃の演出など)
	public static void Clips(GameObject go, int count, bool loop)
	{
		var anim = go.GetComponent<SpriteAnimation>();
		for (int i = 0; i < count; i++) anim.clips.Add(Resources.Load<Sprite>("sprite/effect/" + go.name + "_" + i));
		anim.isLoop = loop;
	}
}
