// iTween replacement: a small working stand-in for the iTween tweening library, written from what
// the game's scripts call. Each tween is a component on its object, so it ends with the object;
// punches and shakes end where they began. Own code, not the library's.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInExpo, easeOutQuad, easeOutExpo, easeOutElastic, spring }

	string kind;
	Vector3 start, target, amount;
	float time, delay, elapsed;
	EaseType ease;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, "punchscale", amount, time, 0, EaseType.linear, null); }
	public static void ShakeScale(GameObject target, Vector3 amount, float time) { Launch(target, "shakescale", amount, time, 0, EaseType.linear, null); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, "shakeposition", amount, time, 0, EaseType.linear, null); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shakeposition", args, "amount"); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, "moveto", position, time, 0, EaseType.easeOutExpo, null); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "moveto", args, "position"); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scaleto", scale, time, 0, EaseType.easeOutExpo, null); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scaleto", args, "scale"); }

	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) t.Finish(false);
	}

	// One frame's step from current toward target.
	public static float FloatUpdate(float current, float target, float speed) { return current + (target - current) * speed * Time.deltaTime; }
	public static Vector2 Vector2Update(Vector2 current, Vector2 target, float speed) { return current + (target - current) * speed * Time.deltaTime; }
	public static Vector3 Vector3Update(Vector3 current, Vector3 target, float speed) { return current + (target - current) * speed * Time.deltaTime; }

	/// <summary>
	/// Reads only the value key, easetype, time, delay and oncomplete, so iTween's other keys, such
	/// as speed, islocal, looptype or oncompletetarget, are ignored. An ease given as a string,
	/// which iTween accepts, fails the cast to EaseType here.
	/// </summary>
	static void Launch(GameObject target, string kind, Hashtable args, string valueKey)
	{
		object e = args["easetype"] ?? args["easeType"];
		Launch(target, kind, (Vector3)args[valueKey], args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1,
			args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0, e == null ? EaseType.easeOutExpo : (EaseType)e, (string)args["oncomplete"]);
	}

	static void Launch(GameObject target, string kind, Vector3 value, float time, float delay, EaseType ease, string oncomplete)
	{
		if (target == null) return;
		foreach (var old in target.GetComponents<iTween>()) if (old.kind == kind) old.Finish(false);
		var t = target.AddComponent<iTween>();
		t.kind = kind; t.time = time; t.delay = delay; t.ease = ease; t.oncomplete = oncomplete;
		if (kind == "moveto" || kind == "scaleto") t.target = value; else t.amount = value;
		if (delay <= 0) t.Begin();
	}

	bool begun;
	void Begin()
	{
		begun = true;
		start = kind == "moveto" || kind == "shakeposition" ? transform.position : transform.localScale;
	}

	void Set(Vector3 v) { if (kind == "moveto" || kind == "shakeposition") transform.position = v; else transform.localScale = v; }

	static float Curve(EaseType e, float t)
	{
		switch (e)
		{
			case EaseType.easeInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
			case EaseType.easeOutQuad: return -t * (t - 2);
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			case EaseType.easeOutElastic: return t <= 0 || t >= 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * (2 * Mathf.PI) / 0.3f) + 1;
			case EaseType.spring: return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1 - t, 2.2f) + t) * (1 + 1.2f * (1 - t));
			default: return t;
		}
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
		float p = time <= 0 ? 1 : Mathf.Min(elapsed / time, 1);
		float decay = 1 - p;
		switch (kind)
		{
			case "punchscale": Set(start + amount * (Mathf.Sin(p * Mathf.PI * 4) * decay)); break;
			case "shakescale":
			case "shakeposition":
				Set(start + new Vector3(amount.x * UnityEngine.Random.Range(-1f, 1f), amount.y * UnityEngine.Random.Range(-1f, 1f), amount.z * UnityEngine.Random.Range(-1f, 1f)) * decay);
				break;
			default: Set(start + (target - start) * Curve(ease, p)); break;
		}
		if (p >= 1) Finish(true);
	}

	bool finished;
	void Finish(bool complete)
	{
		if (finished) return;
		finished = true;
		if (begun && (kind == "punchscale" || kind == "shakescale" || kind == "shakeposition")) Set(start);
		else if (complete) Set(target);
		Destroy(this);
		if (complete && !string.IsNullOrEmpty(oncomplete)) gameObject.SendMessage(oncomplete);
	}
}
