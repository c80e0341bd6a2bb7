// Stand-in for the Unity engine: coroutines and the yield instructions (scaled-time waits, end of frame, fixed step, async ops, custom).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_Until;
		public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	/// <summary>
	/// Only isDone and progress exist here; Unity's AsyncOperation also offers
	/// allowSceneActivation, priority and a completed event.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Progress; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal double m_Until;
		internal int m_MinFrame, m_MinStep;
		internal bool m_Done, m_Nested;
		internal Coroutine m_Waiter;
		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		internal enum Phase { Frame, Fixed, EndOfFrame }
		static readonly List<Coroutine> s_All = new List<Coroutine>();
		internal static int s_Step;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, bool nested)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null."); return null; }
			if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Nested = nested };
			s_All.Add(c);
			Step(c);
			// A routine that has already ended gives no handle (a nested one still lets its parent carry on).
			return c.m_Done && !nested ? null : c;
		}

		// Runs the routine to its next yield; a nested routine that ends at once lets its parent carry on at once.
		static void Step(Coroutine c)
		{
			while (true)
			{
				bool more;
				try { more = c.m_Routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (c.m_Done) return;
				if (!more) { Finish(c); return; }
				object y = c.m_Routine.Current;
				c.m_MinFrame = Time.frameCount + 1;
				c.m_MinStep = s_Step + 1;
				if (y is WaitForSeconds w) c.m_Until = Time.s_Time + w.m_Seconds;
				else if (y is IEnumerator e && !(y is CustomYieldInstruction)) y = Start(c.m_Owner, e, true);
				c.m_Wait = y;
				if (y is Coroutine child)
				{
					if (child.m_Done) continue;
					child.m_Waiter = c;
				}
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			Coroutine w = c.m_Waiter;
			if (w != null && !w.m_Done && ReferenceEquals(w.m_Wait, c) && Object.Alive(w.m_Owner) && w.m_Owner.gameObject.activeInHierarchy) Step(w);
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object y = c.m_Wait;
			if (phase == Phase.EndOfFrame) return y is WaitForEndOfFrame;
			if (phase == Phase.Fixed) return y is WaitForFixedUpdate && s_Step >= c.m_MinStep;
			if (y is WaitForEndOfFrame || y is WaitForFixedUpdate || y is Coroutine || Time.frameCount < c.m_MinFrame) return false;
			if (y is WaitForSeconds) return Time.s_Time >= c.m_Until - 1e-6;
			if (y is AsyncOperation op) return op.isDone;
			if (y is CustomYieldInstruction cy)
			{
				try { return !cy.keepWaiting; }
				catch (Exception e) { Debug.LogException(e); c.m_Done = true; return false; }
			}
			return true;
		}

		internal static void Pass(Phase phase)
		{
			int n = s_All.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = s_All[i];
				if (c.m_Done) continue;
				if (!Object.Alive(c.m_Owner) || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; continue; }
				if (Ready(c, phase)) Step(c);
			}
			if (phase == Phase.EndOfFrame) s_All.RemoveAll(c => c.m_Done);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine co)
		{
			if (co != null) { Halt(co); return; }
			foreach (Coroutine c in s_All)
				if (ReferenceEquals(c.m_Owner, owner) && (routine == null || ReferenceEquals(c.m_Routine, routine))) Halt(c);
		}

		static void Halt(Coroutine c)
		{
			c.m_Done = true;
			if (c.m_Wait is Coroutine child && child.m_Nested) Halt(child);
		}

		internal static void Reset() { s_All.Clear(); s_Step = 0; }
	}
}
