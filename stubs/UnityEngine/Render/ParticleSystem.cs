// Stand-in for the Unity engine: ParticleSystem (play state and main-module timing; nothing is emitted or drawn) and Animator (holds its parameters).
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

		// Like Unity's, a copy of the module writes through to its system.
		public struct MainModule
		{
			readonly ParticleSystem m_Ps;
			internal MainModule(ParticleSystem ps) { m_Ps = ps; }
			public float duration { get { return m_Ps.m_Duration; } set { m_Ps.m_Duration = value; } }
			public bool loop { get { return m_Ps.m_Loop; } set { m_Ps.m_Loop = value; } }
			public MinMaxCurve startDelay { get { return m_Ps.m_StartDelay; } set { m_Ps.m_StartDelay = value; } }
			public MinMaxCurve startLifetime { get { return m_Ps.m_StartLifetime; } set { m_Ps.m_StartLifetime = value; } }
		}

		[SerializeField] float m_Duration = 5f;
		[SerializeField] bool m_Loop = true;
		[SerializeField] MinMaxCurve m_StartDelay;
		[SerializeField] MinMaxCurve m_StartLifetime = 5f;
		bool m_Playing;
		float m_Started;

		public MainModule main { get { return new MainModule(this); } }
		public bool isPlaying
		{
			// Since nothing is emitted, a non-looping system counts as playing only until
			// startDelay, duration and startLifetime (constants only) have passed; Unity waits for
			// its last particle to die.
			get { return m_Playing && (m_Loop || Time.time - m_Started < m_StartDelay.constant + m_Duration + m_StartLifetime.constant); }
		}

		ParticleSystem[] All(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var p in All(withChildren))
			{
				if (!p.isPlaying) p.m_Started = Time.time;
				p.m_Playing = true;
			}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in All(withChildren)) p.m_Playing = false; }
	}

	public class Animator : Behaviour
	{
		System.Collections.Generic.Dictionary<string, bool> m_Bools = new System.Collections.Generic.Dictionary<string, bool>();

		public void SetBool(string n, bool v) { m_Bools[n] = v; }
		public bool GetBool(string n) { return m_Bools.TryGetValue(n, out bool v) && v; }
	}
}
