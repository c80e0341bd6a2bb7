// Stand-in for the Unity engine: UnityEngine.Audio AudioMixer, AudioMixerGroup, AudioMixerSnapshot (they hold values; nothing is mixed).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
		public AudioMixerGroup outputAudioMixerGroup;
		public AudioMixerSnapshot currentSnapshot { get; internal set; }

		public AudioMixer() { }
		public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return m_Params.TryGetValue(name, out value); }
		public bool ClearFloat(string name) { return m_Params.Remove(name); }
		public AudioMixerSnapshot FindSnapshot(string name) { return new AudioMixerSnapshot(this) { name = name }; }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer;
		public AudioMixerGroup() { }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;
		public AudioMixerSnapshot(AudioMixer mixer) { audioMixer = mixer; }
		public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
	}
}
