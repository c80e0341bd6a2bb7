// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with runtime listeners, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		List<Delegate> m_Calls;
		internal List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Calls.Add(call); }
		/// <summary>
		/// List.Remove drops only the first match, so a listener added twice still runs once;
		/// Unity's RemoveListener removes every copy.
		/// </summary>
		public void RemoveListener(UnityAction call) { Calls.Remove(call); }
		public void Invoke() { foreach (UnityAction a in Calls.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls.ToArray()) a(arg0); }
	}
}
