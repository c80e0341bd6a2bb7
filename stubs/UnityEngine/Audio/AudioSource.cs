// Stand-in for the Unity engine: AudioSource and AudioClip (they hold state and time playback on the unscaled clock; nothing is heard).
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField] int m_Samples;
		[SerializeField] int m_Frequency = 44100;

		public AudioClip() { }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
		}
		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		/// <summary>
		/// Never read here, so a source never starts by itself; Unity plays the clip when the
		/// source awakes.
		/// </summary>
		public bool playOnAwake = true;
		public AudioMixerGroup outputAudioMixerGroup;

		bool m_Playing;
		bool m_Paused;
		float m_Start;      // unscaled time at which position 0 would have played
		float m_Pos;        // position while stopped or paused
		readonly List<float> m_OneShotEnds = new List<float>();

		static float Now { get { return Time.unscaledTime; } }
		float Length { get { return clip != null ? clip.length : 0f; } }
		/// <summary>
		/// Zero pitch runs at normal speed here and negative pitch runs forwards; in Unity zero
		/// halts the clip and negative plays it backwards.
		/// </summary>
		float Pitch { get { return pitch != 0f ? System.Math.Abs(pitch) : 1f; } }
		bool Running
		{
			get
			{
				if (m_Playing && !m_Paused && !loop && (clip == null || (Now - m_Start) * Pitch >= Length)) { m_Playing = false; m_Pos = 0f; }
				return m_Playing && !m_Paused;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled) return false;
				m_OneShotEnds.RemoveAll(e => e <= Now);
				return Running || m_OneShotEnds.Count > 0;
			}
		}

		public float time
		{
			get
			{
				if (!Running) return m_Pos;
				float pos = (Now - m_Start) * Pitch;
				return loop && Length > 0f ? pos % Length : pos;
			}
			set
			{
				if (Running) m_Start = Now - value / Pitch;
				else m_Pos = value;
			}
		}

		public void Play()
		{
			m_Start = Now - m_Pos / Pitch;
			m_Pos = 0f;
			m_Playing = true;
			m_Paused = false;
		}
		public void Stop() { m_Playing = false; m_Paused = false; m_Pos = 0f; m_OneShotEnds.Clear(); }
		public void Pause()
		{
			if (Running) { m_Pos = (Now - m_Start) * Pitch; m_Paused = true; }
		}
		public void UnPause()
		{
			if (m_Playing && m_Paused) Play();
		}
		public void PlayOneShot(AudioClip c)
		{
			if (c != null && c.length > 0f) m_OneShotEnds.Add(Now + c.length / Pitch);
		}
	}
}
