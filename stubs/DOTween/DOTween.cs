// Replacement for DOTween (DG.Tweening): tweens and sequences on the engine stand-in's clock.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Runs only from Linear to the Back eases; the real DOTween Ease enum also has Elastic, Bounce
	/// and Flash eases.
	/// </summary>
	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack
	}

	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public abstract class Tween
	{
		internal object m_target;
		internal float m_pos;
		internal bool m_active = true, m_playing = true;	// tweens play on their own once made
		internal Func<float, float> m_ease = TweenEasing.ByName("OutQuad");
		internal TweenCallback m_onComplete;

		internal abstract float Duration { get; }
		internal abstract void Goto(float pos);

		public bool IsPlaying() { return m_active && m_playing; }
		/// <summary>
		/// Returns nothing here; in DOTween, Play is an extension method that returns the tween for
		/// chaining.
		/// </summary>
		public void Play() { if (m_active) m_playing = true; }
	}

	public class Tweener : Tween
	{
		internal float m_duration;
		internal Func<Action<float>> m_begin;	// reads the start value when the tween starts; gives the setter
		Action<float> m_set;

		internal override float Duration { get { return m_duration; } }

		internal override void Goto(float pos)
		{
			if (m_set == null) m_set = m_begin();
			m_set(m_ease(m_duration > 0f ? Math.Min(pos / m_duration, 1f) : 1f));
		}
	}

	public sealed class Sequence : Tween
	{
		class Entry { public float at; public Tween tween; public TweenCallback call; public bool done; }
		readonly List<Entry> m_entries = new List<Entry>();

		internal override float Duration
		{
			get { return m_entries.Count == 0 ? 0f : m_entries.Max(e => e.at + (e.tween != null ? e.tween.Duration : 0f)); }
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			m_entries.Add(new Entry { at = Duration, call = callback });
			return this;
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.Remove(t);
			t.m_active = true;
			m_entries.Add(new Entry { at = atPosition, tween = t });
			return this;
		}

		internal override void Goto(float pos)
		{
			foreach (Entry e in m_entries.OrderBy(x => x.at).ToList())
			{
				if (e.done || pos < e.at) continue;
				if (e.call != null) { e.done = true; e.call(); continue; }
				float local = pos - e.at;
				e.done = local >= e.tween.Duration;
				e.tween.Goto(Math.Min(local, e.tween.Duration));
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> s_tweens = new List<Tween>();
		static DOTweenDriver s_driver;

		public static Sequence Sequence() { return Add(new Sequence()); }

		public static bool IsTweening(object target)
		{
			Prune();
			return s_tweens.Exists(t => Equals(t.m_target, target));
		}

		public static int Kill(object target)
		{
			Prune();
			List<Tween> hit = s_tweens.FindAll(t => Equals(t.m_target, target));
			foreach (Tween t in hit) Remove(t);
			return hit.Count;
		}

		internal static T Add<T>(T t) where T : Tween
		{
			Prune();
			if (s_driver == null)
			{
				GameObject host = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(host);
				s_driver = host.AddComponent<DOTweenDriver>();
			}
			s_tweens.Add(t);
			return t;
		}

		internal static Tweener AddTweener(object target, float duration, Func<Action<float>> begin)
		{
			return Add(new Tweener { m_target = target, m_duration = duration, m_begin = begin });
		}

		internal static void Remove(Tween t)
		{
			t.m_active = false;
			s_tweens.Remove(t);
		}

		// The driver object is gone after EngineLoop.Reset: its tweens go with it.
		static void Prune()
		{
			if (s_driver == null) s_tweens.Clear();
		}

		internal static void Tick(float dt)
		{
			foreach (Tween t in s_tweens.ToArray())
			{
				if (!t.m_active || !t.m_playing) continue;
				UnityEngine.Object o = t.m_target as UnityEngine.Object;
				if (t.m_target != null && o == null) { Remove(t); continue; }
				t.m_pos += dt;
				float d = t.Duration;
				t.Goto(Math.Min(t.m_pos, d));
				if (t.m_pos < d || !t.m_active) continue;
				Remove(t);
				if (t.m_onComplete != null) t.m_onComplete();
			}
		}
	}

	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			return DOTween.AddTweener(null, duration, () => r => onVirtualUpdate(from + (to - from) * r));
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(target, () => target.position, v => target.position = v, endValue, duration, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
		}

		static Tweener Move(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, bool snapping)
		{
			return DOTween.AddTweener(target, duration, () =>
			{
				Vector3 from = get();
				return r =>
				{
					Vector3 p = Vector3.LerpUnclamped(from, endValue, r);
					set(snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)) : p);
				};
			});
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.m_ease = TweenEasing.ByName((ease == Ease.Unset ? Ease.OutQuad : ease).ToString());
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.m_onComplete = action;
			return t;
		}
	}

	// Hidden driver on a DontDestroyOnLoad object: runs the tweens once per frame, on scaled time.
	internal class DOTweenDriver : MonoBehaviour
	{
		void Update() { DOTween.Tick(Time.deltaTime); }
	}
}

namespace DG.Tweening.Plugins.Options
{
	// Named by a using line only (B2_30Mod_StageMaker); this keeps the namespace.
	public struct VectorOptions { }
}
