// Replacement for NGUI: EventDelegate, a callback or a target's public method called by name with parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		[NonSerialized] public Type expectedType = typeof(void);
		[NonSerialized] object mValue;

		public Parameter() { }
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter(object val) { mValue = val; }

		// The set value, else the named field or property of obj, else obj itself.
		public object value
		{
			get
			{
				if (mValue != null) return mValue;
				if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
				Type t = obj.GetType();
				FieldInfo f = t.GetField(this.field);
				if (f != null) return f.GetValue(obj);
				PropertyInfo p = t.GetProperty(this.field);
				return p != null ? p.GetValue(obj, null) : null;
			}
			set { mValue = value; }
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mParameters = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mParameters = null; } }

	// Sized to the named method's parameter count until set.
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = FindMethod(-1);
				mParameters = new Parameter[m != null ? m.GetParameters().Length : 0];
			}
			return mParameters;
		}
		set { mParameters = value; }
	}

	public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	MethodInfo FindMethod(int paramCount)
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		MethodInfo first = null;
		foreach (MethodInfo m in mTarget.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
		{
			if (m.Name != mMethodName) continue;
			if (paramCount < 0 || m.GetParameters().Length == paramCount) return m;
			if (first == null) first = m;
		}
		return first;
	}

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		Parameter[] ps = parameters;
		MethodInfo m = FindMethod(ps.Length);
		if (m == null || m.GetParameters().Length != ps.Length)
		{
			Debug.LogError("EventDelegate: no public method " + mTarget.GetType() + "." + mMethodName + " taking " + ps.Length + " parameters");
			return false;
		}
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; ++i) args[i] = ps[i] != null ? ps[i].value : null;
		try { m.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	// Runs each delegate in order; an exception is logged and the rest still run (as in a player).
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del == null) continue;
			try { del.Execute(); }
			catch (Exception e) { Debug.LogError(e.ToString()); }
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		Set(list, del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		// A null list throws in this stub; NGUI's Set leaves a null list alone.
		list.Clear();
		list.Add(del);
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		// List.Contains compares references here, so a second EventDelegate for the same target
		// and method is added again; NGUI's Add skips a delegate that matches by target and method
		// name or by callback.
		if (!list.Contains(del)) list.Add(del);
	}
}
