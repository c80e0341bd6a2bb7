// Stand-in for the Unity engine: ParticleSystem (play state and the main-module settings; nothing is emitted or drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float v) { return new MinMaxCurve(v); }
		}

		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
		}

		// Like Unity's, a copy of the module writes through to its system.
		public struct MainModule
		{
			readonly ParticleSystem m_Ps;
			internal MainModule(ParticleSystem ps) { m_Ps = ps; }
			public float duration { get { return m_Ps.m_Duration; } set { m_Ps.m_Duration = value; } }
			public bool loop { get { return m_Ps.m_Loop; } set { m_Ps.m_Loop = value; } }
			public bool playOnAwake { get { return m_Ps.m_PlayOnAwake; } set { m_Ps.m_PlayOnAwake = value; } }
			public MinMaxCurve startDelay { get { return m_Ps.m_StartDelay; } set { m_Ps.m_StartDelay = value; } }
			public MinMaxCurve startLifetime { get { return m_Ps.m_StartLifetime; } set { m_Ps.m_StartLifetime = value; } }
			public MinMaxCurve startSpeed { get { return m_Ps.m_StartSpeed; } set { m_Ps.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return m_Ps.m_StartSize; } set { m_Ps.m_StartSize = value; } }
			public MinMaxGradient startColor { get { return m_Ps.m_StartColor; } set { m_Ps.m_StartColor = value; } }
			public float simulationSpeed { get { return m_Ps.m_SimSpeed; } set { m_Ps.m_SimSpeed = value; } }
		}

		[SerializeField] float m_Duration = 5f;
		[SerializeField] bool m_Loop = true;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] MinMaxCurve m_StartDelay;
		[SerializeField] MinMaxCurve m_StartLifetime = 5f;
		[SerializeField] MinMaxCurve m_StartSpeed = 5f;
		[SerializeField] MinMaxCurve m_StartSize = 1f;
		[SerializeField] MinMaxGradient m_StartColor = Color.white;
		[SerializeField] float m_SimSpeed = 1f;
		bool m_Playing;
		bool m_Paused;
		float m_Started;
		float m_PausedAt;

		public MainModule main { get { return new MainModule(this); } }
		public float time { get { return m_Playing ? (m_Paused ? m_PausedAt : Time.time - m_Started) * m_SimSpeed : 0f; } }
		public bool isPlaying
		{
			get { return m_Playing && !m_Paused && (m_Loop || Time.time - m_Started < (m_StartDelay.constant + m_Duration + m_StartLifetime.constant) / m_SimSpeed); }
		}
		public bool isPaused { get { return m_Playing && m_Paused; } }
		public bool isStopped { get { return !isPlaying && !isPaused; } }
		public bool isEmitting { get { return isPlaying; } }

		ParticleSystem[] All(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var p in All(withChildren))
			{
				if (p.m_Paused) p.m_Started = Time.time - p.m_PausedAt;
				else if (!p.isPlaying) p.m_Started = Time.time;
				p.m_Playing = true;
				p.m_Paused = false;
			}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in All(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (var p in All(withChildren))
				if (p.m_Playing && !p.m_Paused) { p.m_PausedAt = Time.time - p.m_Started; p.m_Paused = true; }
		}
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
	}

	public class Animator : Behaviour
	{
		System.Collections.Generic.Dictionary<string, object> m_Params = new System.Collections.Generic.Dictionary<string, object>();
		public float speed = 1f;

		T Get<T>(string n) { return m_Params.TryGetValue(n, out object v) && v is T t ? t : default(T); }
		public void SetBool(string n, bool v) { m_Params[n] = v; }
		public bool GetBool(string n) { return Get<bool>(n); }
		public void SetFloat(string n, float v) { m_Params[n] = v; }
		public float GetFloat(string n) { return Get<float>(n); }
		public void SetTrigger(string n) { m_Params[n] = true; }
		public void ResetTrigger(string n) { m_Params.Remove(n); }
	}
}
