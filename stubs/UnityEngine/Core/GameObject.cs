// Stand-in for the Unity engine: GameObject (components, activation, tag, layer, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal static GameObject s_Attaching;
		internal readonly List<Component> m_Comps = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Deferred;
		internal SceneData m_Scene;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			s_All.Add(this);
			SceneManager.OnCreated(this);
			m_Transform = (Transform)Attach(typeof(Transform));
			if (components != null) foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is taken as a tag here, whereas Unity throws when a tag is set that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as a layer here, whereas Unity accepts only 0 to 31 and logs an error
		/// for other values.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			Life.HierarchyChanged(this, was);
		}

		internal Component Attach(Type t)
		{
			s_Attaching = this;
			Component c = (Component)Activator.CreateInstance(t, true);
			s_Attaching = null;
			c.m_GameObject = this;
			m_Comps.Add(c);
			Life.Register(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			if (typeof(Transform).IsAssignableFrom(t))
			{
				if (t == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.ReplaceWithRect();
				return m_Transform;
			}
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
			Component c = Attach(t);
			if (!m_Deferred && activeInHierarchy) Life.Wake(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in m_Comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (Component c in m_Comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in m_Comps) if (c is T t) l.Add(t); return l.ToArray(); }

		// As in current Unity: the calling object is always searched; a child (with its subtree) only when it is active
		// itself, unless includeInactive.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in m_Transform.m_Children)
			{
				if (!includeInactive && !child.m_GameObject.m_ActiveSelf) continue;
				found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool includeInactive)
		{
			l.AddRange(GetComponents<T>());
			foreach (Transform child in m_Transform.m_Children)
				if (includeInactive || child.m_GameObject.m_ActiveSelf) child.m_GameObject.Collect(l, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (t != m_Transform && !t.m_GameObject.activeInHierarchy) continue;
				T found = t.m_GameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_Comps.ToArray())
				{
					if (!Alive(c)) continue;
					MethodInfo m = Life.FindForArg(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object arg = value ?? (ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
					Life.Call(c, m, ps.Length == 0 ? null : new[] { arg });
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only; a name with '/' is a path (leading '/' means from a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (GameObject go in s_All)
			{
				if (!Alive(go) || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.m_Parent;
					if ((object)t == null || t.name != parts[i]) break;
				}
				if (i < 0 && (!name.StartsWith("/") || (object)t.m_Parent == null)) return go;
			}
			return null;
		}
	}
}
