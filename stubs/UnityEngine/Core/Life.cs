// Stand-in for the Unity engine: message dispatch by name (any access level) in Unity's order, starts, updates, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Life
	{
		internal sealed class Msgs { internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy; }

		static readonly Dictionary<Type, Msgs> s_Msgs = new Dictionary<Type, Msgs>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Found = new Dictionary<(Type, string, int), MethodInfo>();
		internal static readonly List<Component> s_Ticking = new List<Component>();
		internal static readonly List<(Object, double)> s_PendingDestroy = new List<(Object, double)>();
		static List<Component> s_StartQueue = new List<Component>();

		// A method of that name and parameter count, declared on the type or any base, at any access level.
		internal static MethodInfo Find(Type type, string name, int argc)
		{
			if (s_Found.TryGetValue((type, name, argc), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argc) { m = mi; break; }
			s_Found[(type, name, argc)] = m;
			return m;
		}

		internal static MethodInfo FindForArg(Type type, string name, object value)
		{
			MethodInfo m1 = Find(type, name, 1), m0 = Find(type, name, 0);
			if (value == null) return m0 ?? m1;
			return m1 != null && m1.GetParameters()[0].ParameterType.IsInstanceOfType(value) ? m1 : m0;
		}

		internal static Msgs Of(Type t)
		{
			if (s_Msgs.TryGetValue(t, out Msgs m)) return m;
			m = new Msgs
			{
				Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
				Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0), FixedUpdate = Find(t, "FixedUpdate", 0),
				OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
			};
			s_Msgs[t] = m;
			return m;
		}

		// Unity logs an exception thrown by a message and carries on.
		internal static object Call(Object target, MethodInfo m, object[] args = null)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		internal static void Register(Component c)
		{
			Msgs m = Of(c.GetType());
			// Updates run in the order components were registered. Unlike Unity, no script
			// execution order and no DefaultExecutionOrder attribute is applied.
			if (m.Update != null || m.LateUpdate != null || m.FixedUpdate != null) s_Ticking.Add(c);
		}

		static bool On(Component c)
		{
			return Object.Alive(c) && (!(c is Behaviour b) || b.m_Enabled) && c.m_GameObject.activeInHierarchy;
		}

		internal static void Wake(Component c)
		{
			if (!c.m_Awoken) { c.m_Awoken = true; Call(c, Of(c.GetType()).Awake); }
			if (On(c)) Enable(c);
		}

		static void Enable(Component c)
		{
			if (c.m_EnabledState) return;
			c.m_EnabledState = true;
			Call(c, Of(c.GetType()).OnEnable);
			if (!c.m_Started) s_StartQueue.Add(c);
		}

		static void Disable(Component c)
		{
			if (!c.m_EnabledState) return;
			c.m_EnabledState = false;
			Call(c, Of(c.GetType()).OnDisable);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			GameObject go = b.m_GameObject;
			if (!Object.Alive(b) || (object)go == null || go.m_Deferred || !go.activeInHierarchy) return;
			if (b.m_Enabled) Wake(b); else Disable(b);
		}

		internal static void WakeObject(GameObject go)
		{
			foreach (Component c in go.m_Comps.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (Object.Alive(c)) Wake(c);
			}
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (wasActive && !now) Deactivate(go);
			else if (!wasActive && now) Activate(go);
		}

		static void Activate(GameObject go)
		{
			if (go.m_Deferred || !go.activeInHierarchy) return;
			WakeObject(go);
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (Object.Alive(t) && t.m_GameObject.m_ActiveSelf && ReferenceEquals(t.m_Parent, go.m_Transform)) Activate(t.m_GameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Comps.ToArray())
			{
				Disable(c);
				if (c is MonoBehaviour mb) Coroutines.Stop(mb, null, null);
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf) Deactivate(t.m_GameObject);
		}

		internal static void RunStarts()
		{
			while (s_StartQueue.Count > 0)
			{
				List<Component> q = s_StartQueue;
				s_StartQueue = new List<Component>();
				foreach (Component c in q)
				{
					if (!Object.Alive(c) || c.m_Started || !c.m_EnabledState) continue;
					c.m_Started = true;
					if (Call(c, Of(c.GetType()).Start) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
				}
			}
		}

		internal enum Tick { Fixed, Update, Late }
		internal static void RunTick(Tick which)
		{
			int n = s_Ticking.Count;
			for (int i = 0; i < n; i++)
			{
				Component c = s_Ticking[i];
				if (c.m_Destroyed || !c.m_Started || !c.m_EnabledState) continue;
				Msgs m = Of(c.GetType());
				Call(c, which == Tick.Update ? m.Update : which == Tick.Late ? m.LateUpdate : m.FixedUpdate);
			}
		}

		internal static void RunDestroys()
		{
			(Object, double)[] due = s_PendingDestroy.FindAll(p => p.Item2 <= Time.s_Time + 1e-6).ToArray();
			s_PendingDestroy.RemoveAll(p => p.Item2 <= Time.s_Time + 1e-6);
			foreach ((Object o, double _) in due) DestroyNow(o);
			s_Ticking.RemoveAll(c => c.m_Destroyed);
			GameObject.s_All.RemoveAll(g => g.m_Destroyed);
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				CollectTree(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Comps.ToArray()) { Disable(c); if (c is MonoBehaviour mb) Coroutines.Stop(mb, null, null); }
				foreach (GameObject g in all)
					foreach (Component c in g.m_Comps.ToArray()) if (c.m_Awoken) Call(c, Of(c.GetType()).OnDestroy);
				foreach (GameObject g in all)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Comps) c.m_Destroyed = true;
				}
				go.m_Transform.RawSetParent(null);
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				Disable(c);
				if (c is MonoBehaviour mb) Coroutines.Stop(mb, null, null);
				if (c.m_Awoken) Call(c, Of(c.GetType()).OnDestroy);
				c.m_Destroyed = true;
				c.m_GameObject?.m_Comps.Remove(c);
			}
			else o.m_Destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.m_Transform.m_Children) CollectTree(t.m_GameObject, all);
		}

		internal static void SendToAll(string message, object[] args = null)
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (!Object.Alive(go) || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Comps.ToArray()) if (Object.Alive(c)) Call(c, Find(c.GetType(), message, args == null ? 0 : args.Length), args);
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in GameObject.s_All)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Comps) c.m_Destroyed = true;
			}
			GameObject.s_All.Clear();
			s_Ticking.Clear();
			s_PendingDestroy.Clear();
			s_StartQueue.Clear();
		}
	}
}
