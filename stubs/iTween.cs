// Replacement of the iTween kit: MoveTo, ScaleTo and FadeTo tween an object over the frames as a component
// of it; at the end, oncomplete is sent to oncompletetarget (the tweened object when not given) with
// oncompleteparams. A tween of the same kind with the same arguments as a running one is dropped; one
// with other arguments replaces it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only two of iTween's many ease types exist here.
	/// </summary>
	public enum EaseType { easeOutExpo, easeOutBounce }

	string kind;
	Hashtable args;
	Vector3 from, to;
	float alphaFrom, delay, elapsed, time = 1;
	bool local, begun;
	EaseType ease = EaseType.easeOutExpo;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		// With an odd count the last argument is dropped here, while iTween logs an error and
		// returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) table[((string)args[i]).ToLower()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween running in target.components.OfType<iTween>().Where(t => t.kind == kind).ToList())
		{
			if (Same(running.args, args)) return;
			DestroyNow(running);
		}
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("islocal")) tween.local = (bool)args["islocal"];
		if (args.ContainsKey("easetype")) tween.ease = (EaseType)args["easetype"];
	}

	static bool Same(Hashtable a, Hashtable b)
	{
		return a.Count == b.Count && a.Keys.Cast<object>().All(k => b.ContainsKey(k) && Equals(a[k], b[k]));
	}

	void Update()
	{
		if (!begun)
		{
			delay -= Time.deltaTime;
			if (delay > 0) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time <= 0 ? 1 : Math.Min(1, elapsed / time);
		Apply(Ease(p));
		if (p < 1) return;
		DestroyNow(this);
		if (args.ContainsKey("oncomplete"))
		{
			var target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}

	// 始まりの値は遅れが明けたときに読む
	void Begin()
	{
		begun = true;
		if (kind == "fade")
		{
			Graphic g = gameObject.GetComponentsInChildren<Graphic>().FirstOrDefault();
			alphaFrom = g == null ? 1 : g.color.a;
			return;
		}
		from = kind == "scale" ? transform.localScale : local ? transform.localPosition : transform.position;
		to = new Vector3(Value("x", from.x), Value("y", from.y), Value("z", from.z));
	}

	float Value(string key, float current)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;
	}

	void Apply(float e)
	{
		if (kind == "fade")
		{
			float a = alphaFrom + (Value("alpha", 0) - alphaFrom) * e;
			foreach (Graphic g in gameObject.GetComponentsInChildren<Graphic>()) g.color.a = a;
			return;
		}
		Vector3 v = from + (to - from) * e;
		if (kind == "scale") transform.localScale = v;
		else if (local) transform.localPosition = v;
		else transform.position = v;
	}

	float Ease(float t)
	{
		if (ease == EaseType.easeOutExpo) return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
