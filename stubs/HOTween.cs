// HOTween replacement: a small working stand-in for the HOTween tweening library, written from what
// the game's scripts call. HOTween.To runs a float or Vector3 property or field of its target to the
// given value along an easing, then calls OnComplete. Own code, not the library's.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInBack, EaseInExpo, EaseOutQuad }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal Action onComplete;
		public TweenParms Prop(string name, object endValue) { props.Add(new KeyValuePair<string, object>(name, endValue)); return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms OnComplete(Action callback) { onComplete = callback; return this; }
	}

	public class Tweener
	{
		internal object target;
		internal float duration, elapsed;
		internal TweenParms parms;
		internal object[] from;
		internal MemberInfo[] members;
		public bool isComplete { get; internal set; }
		public void Kill() { HOTween.running.Remove(this); }
	}

	public static class HOTween
	{
		internal static readonly List<Tweener> running = new List<Tweener>();
		static HOTween()
		{
			Host.FrameEnd += () => { foreach (var t in running.ToArray()) Advance(t); };
			Host.SceneUnloaded += () => running.Clear();
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			var t = new Tweener { target = target, duration = duration, parms = parms };
			t.members = new MemberInfo[parms.props.Count];
			t.from = new object[parms.props.Count];
			for (int i = 0; i < t.members.Length; i++)
			{
				string name = parms.props[i].Key;
				t.members[i] = (MemberInfo)target.GetType().GetProperty(name) ?? target.GetType().GetField(name);
				t.from[i] = Get(target, t.members[i]);
			}
			running.Add(t);
			return t;
		}

		static object Get(object o, MemberInfo m) { var p = m as PropertyInfo; return p != null ? p.GetValue(o, null) : ((FieldInfo)m).GetValue(o); }
		static void Set(object o, MemberInfo m, object v) { var p = m as PropertyInfo; if (p != null) p.SetValue(o, v, null); else ((FieldInfo)m).SetValue(o, v); }

		static float Curve(EaseType e, float t)
		{
			switch (e)
			{
				case EaseType.EaseInBack: return t * t * (2.70158f * t - 1.70158f);
				case EaseType.EaseInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
				case EaseType.EaseOutQuad: return -t * (t - 2);
				default: return t;
			}
		}

		static void Advance(Tweener t)
		{
			var owner = t.target as UnityEngine.Object;
			if (t.target is UnityEngine.Object && owner == null) { t.Kill(); return; }
			t.elapsed += Time.deltaTime;
			float p = t.duration <= 0 ? 1 : Mathf.Min(t.elapsed / t.duration, 1), k = Curve(t.parms.ease, p);
			for (int i = 0; i < t.members.Length; i++)
			{
				// Only Vector3, Vector2 and values that Convert.ToSingle accepts are run here,
				// while HOTween also tweens colors, quaternions and other types.
				object from = t.from[i], to = t.parms.props[i].Value;
				if (from is Vector3) Set(t.target, t.members[i], (Vector3)from + ((Vector3)to - (Vector3)from) * k);
				else if (from is Vector2) Set(t.target, t.members[i], (Vector2)from + ((Vector2)to - (Vector2)from) * k);
				else { float f = Convert.ToSingle(from); Set(t.target, t.members[i], f + (Convert.ToSingle(to) - f) * k); }
			}
			if (p >= 1)
			{
				t.isComplete = true;
				t.Kill();
				if (t.parms.onComplete != null) t.parms.onComplete();
			}
		}
	}
}
