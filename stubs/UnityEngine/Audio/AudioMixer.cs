// Stand-in for the Unity engine: UnityEngine.Audio AudioMixer and AudioMixerGroup (they hold values; nothing is mixed).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return m_Params.TryGetValue(name, out value); }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer;
	}
}
