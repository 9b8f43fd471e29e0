// Stand-in for the LeanTween tween library: tweens and delayed calls over the engine's simulated
// time, values going from start to end, callbacks at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad, easeOutCubic, easeInCirc, easeInOutBack, easeOutBounce }

public class LTDescr
{
	internal GameObject target;
	internal bool hasTarget;
	internal float time, passed;
	internal Action<float> apply;
	internal Action onComplete;
	internal LeanTweenType ease;

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

	internal static float Eased(LeanTweenType type, float t)
	{
		switch (type)
		{
		case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
		case LeanTweenType.easeInCirc: return 1 - (float)Math.Sqrt(1 - t * t);
		case LeanTweenType.easeInOutBack: return t < 0.5f ? 2 * t * t * (7.2f * t - 2.6f) : 1 + 2 * (t - 1) * (t - 1) * (7.2f * (t - 1) + 2.6f);
		case LeanTweenType.easeOutBounce:
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		default: return t;
		}
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween() { Host.OnFrame += update; }

	static void update(float dt)
	{
		foreach (var d in tweens.ToList())
		{
			if (!tweens.Contains(d)) continue;
			if (d.hasTarget && d.target == null) { tweens.Remove(d); continue; }
			d.passed += dt;
			float t = d.time <= 0 ? 1 : Math.Min(1, d.passed / d.time);
			if (d.apply != null) d.apply(LTDescr.Eased(d.ease, t));
			if (t < 1) continue;
			tweens.Remove(d);
			if (d.onComplete != null) Host.Guard(d.onComplete);
		}
	}

	static LTDescr add(GameObject target, float time, Action<float> apply)
	{
		var d = new LTDescr { target = target, hasTarget = !ReferenceEquals(target, null), time = time, apply = apply };
		tweens.Add(d);
		return d;
	}

	public static LTDescr delayedCall(float delayTime, Action callback) { return add(null, delayTime, null).setOnComplete(callback); }
	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) { return add(gameObject, delayTime, null).setOnComplete(callback); }

	static LTDescr moveTo(GameObject go, Func<Vector3, Vector3> to, float time)
	{
		Vector3 from = Vector3.zero, end = Vector3.zero;
		bool begun = false;
		return add(go, time, t => {
			if (!begun) { begun = true; from = go.transform.localPosition; end = to(from); }
			go.transform.localPosition = Vector3.Lerp(from, end, t);
		});
	}

	public static LTDescr moveLocalX(GameObject go, float to, float time) { return moveTo(go, p => new Vector3(to, p.y, p.z), time); }
	public static LTDescr moveLocalY(GameObject go, float to, float time) { return moveTo(go, p => new Vector3(p.x, to, p.z), time); }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return moveTo(go, p => to, time); }

	/// <summary>Moves through the path's points in turn, ending at the last one.</summary>
	public static LTDescr moveLocal(GameObject go, Vector3[] path, float time)
	{
		// This stub moves in straight lines from point to point. LeanTween reads the array as
		// bezier control points, four to a segment.
		return add(go, time, t => {
			float pos = t * (path.Length - 1);
			int i = Math.Min((int)pos, path.Length - 2);
			go.transform.localPosition = Vector3.Lerp(path[i], path[i + 1], pos - i);
		});
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Vector3 from = go.transform.localScale;
		return add(go, time, t => go.transform.localScale = Vector3.Lerp(from, to, t));
	}

	public static LTDescr rotateZ(GameObject go, float to, float time)
	{
		float from = go.transform.localEulerAngles.z;
		return add(go, time, t => { var e = go.transform.localEulerAngles; e.z = from + (to - from) * t; go.transform.localEulerAngles = e; });
	}

	public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
	{
		return add(go, time, t => callOnUpdate(from + (to - from) * t));
	}

	public static void cancel(GameObject go) { tweens.RemoveAll(d => ReferenceEquals(d.target, go)); }
	public static void cancelAll() { tweens.Clear(); }
}
