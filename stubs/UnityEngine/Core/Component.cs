// Stand-in for the Unity engine: Component, Behaviour (enabled) and MonoBehaviour (coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_EnabledState, m_Started;

		/// <summary>
		/// The gameObject is taken from GameObject.s_Attaching and that slot is then cleared, so a
		/// component made with new outside that handoff has no gameObject. Unity instead warns
		/// against making a MonoBehaviour with new.
		/// </summary>
		public Component() { m_GameObject = GameObject.s_Attaching; GameObject.s_Attaching = null; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.m_Transform; } }
		public override string name
		{
			get { return (object)m_GameObject != null ? m_GameObject.name : base.name; }
			set { if ((object)m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; Life.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, false); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine, null); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(this, null, routine); }
		public void StopAllCoroutines() { Coroutines.Stop(this, null, null); }
	}
}
