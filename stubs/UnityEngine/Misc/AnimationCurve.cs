// Stand-in for the Unity engine: AnimationCurve and Keyframe (Hermite evaluation over the keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();
		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
		}
		public int length { get { return m_Keys.Count; } }
		public Keyframe this[int i] { get { return m_Keys[i]; } }

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
			if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
			m_Keys.Insert(i, key);
			return i;
		}
		public void MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); AddKey(key); }
		public void RemoveKey(int index) { m_Keys.RemoveAt(index); }

		public static AnimationCurve Linear(float ts, float vs, float te, float ve)
		{
			if (ts == te) return new AnimationCurve(new Keyframe(ts, vs));
			float tan = (ve - vs) / (te - ts);
			return new AnimationCurve(new Keyframe(ts, vs, 0f, tan), new Keyframe(te, ve, tan, 0f));
		}
		public static AnimationCurve EaseInOut(float ts, float vs, float te, float ve)
		{
			return new AnimationCurve(new Keyframe(ts, vs), new Keyframe(te, ve));
		}
		public static AnimationCurve Constant(float ts, float te, float v)
		{
			return new AnimationCurve(new Keyframe(ts, v), new Keyframe(te, v));
		}

		public float Evaluate(float t)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			float t0 = m_Keys[0].time, t1 = m_Keys[n - 1].time;
			if (n == 1) return m_Keys[0].value;
			if (t < t0) t = Wrap(t, t0, t1, preWrapMode);
			else if (t > t1) t = Wrap(t, t0, t1, postWrapMode);
			if (t <= t0) return m_Keys[0].value;
			if (t >= t1) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < t) i++;
			Keyframe a = m_Keys[i - 1], b = m_Keys[i];
			float dt = b.time - a.time;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}

		static float Wrap(float t, float t0, float t1, WrapMode mode)
		{
			float len = t1 - t0;
			if (len <= 0f) return t0;
			if (mode == WrapMode.Loop) return t0 + Mathf.Repeat(t - t0, len);
			if (mode == WrapMode.PingPong) return t0 + Mathf.PingPong(t - t0, len);
			return t;
		}
	}
}
