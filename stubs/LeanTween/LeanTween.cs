// Replacement for LeanTween: tweens on the engine stand-in's clock (ids, eases, loops, callbacks, cancel).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
	easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
	easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
	easeInCirc, easeOutCirc, easeInOutCirc, easeInBack, easeOutBack, easeInOutBack
}

public class LTDescr
{
	static int s_lastId;

	public readonly int id = ++s_lastId;
	public int uniqueId { get { return id; } }

	internal GameObject m_go;
	internal float m_time, m_passed;
	internal Func<Action<float>> m_begin;	// reads the start values when the tween starts; gives the setter
	internal Action<float> m_set;
	internal Func<float, float> m_ease = t => t;
	internal int m_loop;					// 0 once, 1 clamp (restart), 2 ping-pong
	internal bool m_done;
	internal Action m_onComplete;
	internal Action<Vector2> m_onUpdateVector2;

	public LTDescr setEase(LeanTweenType type) { m_ease = TweenEasing.ByName(type.ToString()); return this; }
	public LTDescr setEase(AnimationCurve curve) { if (curve != null) m_ease = curve.Evaluate; return this; }
	public LTDescr setOnComplete(Action onComplete) { m_onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<Vector2> onUpdate) { m_onUpdateVector2 = onUpdate; return this; }
	public LTDescr setLoopOnce() { m_loop = 0; return this; }
	public LTDescr setLoopClamp() { m_loop = 1; return this; }
	public LTDescr setLoopPingPong() { m_loop = 2; return this; }

	// Advances by dt; true when a non-looping tween has reached its end.
	internal bool Step(float dt)
	{
		if (m_set == null) m_set = m_begin();
		m_passed += dt;
		if (m_loop == 0 || m_time <= 0f)
		{
			float r = m_time > 0f ? Math.Min(m_passed / m_time, 1f) : 1f;
			m_set(m_ease(r));
			return r >= 1f;
		}
		float p = m_passed / m_time;
		int cycle = (int)p;
		m_set(m_ease(m_loop == 2 && cycle % 2 == 1 ? 1f - (p - cycle) : p - cycle));
		return false;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> s_tweens = new List<LTDescr>();
	static LeanTweenDriver s_driver;

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		Transform t = go.transform;
		return Add(go, time, () => { Vector3 from = t.position; return r => t.position = Vector3.LerpUnclamped(from, to, r); });
	}

	public static LTDescr moveX(GameObject go, float to, float time)
	{
		Transform t = go.transform;
		return Add(go, time, () =>
		{
			float from = t.position.x;
			return r => { Vector3 p = t.position; p.x = from + (to - from) * r; t.position = p; };
		});
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Transform t = go.transform;
		return Add(go, time, () => { Vector3 from = t.localScale; return r => t.localScale = Vector3.LerpUnclamped(from, to, r); });
	}

	public static LTDescr scaleX(GameObject go, float to, float time)
	{
		Transform t = go.transform;
		return Add(go, time, () =>
		{
			float from = t.localScale.x;
			return r => { Vector3 s = t.localScale; s.x = from + (to - from) * r; t.localScale = s; };
		});
	}

	public static LTDescr scaleY(GameObject go, float to, float time)
	{
		Transform t = go.transform;
		return Add(go, time, () =>
		{
			float from = t.localScale.y;
			return r => { Vector3 s = t.localScale; s.y = from + (to - from) * r; t.localScale = s; };
		});
	}

	// The object's own SpriteRenderer, or else every SpriteRenderer under it.
	public static LTDescr alpha(GameObject go, float to, float time)
	{
		return Add(go, time, () =>
		{
			SpriteRenderer own = go.GetComponent<SpriteRenderer>();
			SpriteRenderer[] rs = own != null ? new[] { own } : go.GetComponentsInChildren<SpriteRenderer>(true);
			float[] from = Array.ConvertAll(rs, s => s.color.a);
			return r =>
			{
				for (int k = 0; k < rs.Length; k++)
				{
					if (rs[k] == null) continue;
					Color c = rs[k].color;
					c.a = from[k] + (to - from[k]) * r;
					rs[k].color = c;
				}
			};
		});
	}

	public static LTDescr alphaCanvas(CanvasGroup group, float to, float time)
	{
		return Add(group.gameObject, time, () => { float from = group.alpha; return r => group.alpha = from + (to - from) * r; });
	}

	// Tweens the colour of the UI graphic on the RectTransform.
	public static LTDescr color(RectTransform rect, Color to, float time)
	{
		return Add(rect.gameObject, time, () =>
		{
			UnityEngine.UI.Graphic g = rect.GetComponent<UnityEngine.UI.Graphic>();
			Color from = g.color;
			return r => g.color = Color.LerpUnclamped(from, to, r);
		});
	}

	public static LTDescr value(GameObject go, Action<float> onUpdate, float from, float to, float time)
	{
		return Add(go, time, () => r => onUpdate(from + (to - from) * r));
	}

	// The values go to the setOnUpdate(Action<Vector2>) callback.
	public static LTDescr value(GameObject go, Vector2 from, Vector2 to, float time)
	{
		LTDescr d = null;
		d = Add(go, time, () => r => { if (d.m_onUpdateVector2 != null) d.m_onUpdateVector2(Vector2.LerpUnclamped(from, to, r)); });
		return d;
	}

	public static bool isTweening(GameObject go)
	{
		Prune();
		return s_tweens.Exists(d => d.m_go == go);
	}

	public static void cancel(int id)
	{
		Prune();
		foreach (LTDescr d in s_tweens.FindAll(x => x.id == id)) Remove(d);
	}

	public static void cancel(GameObject go)
	{
		Prune();
		foreach (LTDescr d in s_tweens.FindAll(x => x.m_go == go)) Remove(d);
	}

	// Stops every tween; with callComplete their onComplete callbacks run (values are left where they are).
	public static void cancelAll(bool callComplete)
	{
		Prune();
		// Here every tween is removed before any onComplete runs; LeanTween goes one tween at a
		// time and runs each tween's onComplete just before removing it.
		LTDescr[] all = s_tweens.ToArray();
		foreach (LTDescr d in all) Remove(d);
		if (!callComplete) return;
		foreach (LTDescr d in all)
			if (d.m_onComplete != null) d.m_onComplete();
	}

	static LTDescr Add(GameObject go, float time, Func<Action<float>> begin)
	{
		Prune();
		if (s_driver == null)
		{
			GameObject host = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(host);
			s_driver = host.AddComponent<LeanTweenDriver>();
		}
		LTDescr d = new LTDescr { m_go = go, m_time = time, m_begin = begin };
		s_tweens.Add(d);
		return d;
	}

	// The driver object is gone after EngineLoop.Reset: its tweens go with it.
	static void Prune()
	{
		if (s_driver == null) s_tweens.Clear();
	}

	static void Remove(LTDescr d)
	{
		d.m_done = true;
		s_tweens.Remove(d);
	}

	internal static void Tick(float dt)
	{
		foreach (LTDescr d in s_tweens.ToArray())
		{
			if (d.m_done) continue;
			if (d.m_go == null) { Remove(d); continue; }
			if (!d.Step(dt)) continue;
			Remove(d);
			if (d.m_onComplete != null) d.m_onComplete();
		}
	}
}

// Hidden driver on a DontDestroyOnLoad object: runs the tweens once per frame, on scaled time.
internal class LeanTweenDriver : MonoBehaviour
{
	void Update() { LeanTween.Tick(Time.deltaTime); }
}
