// Stand-in for the Unity engine: Physics2D (fixed-step integration, trigger messages, ray casts), RaycastHit2D, ContactFilter2D.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Vector2 point;
		public Vector2 normal;
		public float distance;
		public float fraction;
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public struct ContactFilter2D
	{
		public bool useTriggers;
		public bool useLayerMask;
		public LayerMask layerMask;
	}

	public static class Physics2D
	{
		const int AllLayers = ~0;
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers = true;

		internal static int s_NextId;
		internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
		static Dictionary<long, (Collider2D, Collider2D)> s_Contacts = new Dictionary<long, (Collider2D, Collider2D)>();

		static bool Live(Collider2D c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		public static bool Simulate(float step)
		{
			s_Bodies.RemoveAll(b => b == null);
			s_Colliders.RemoveAll(c => c == null);
			foreach (var b in s_Bodies.ToArray())
				if (b != null && b.simulated && b.gameObject.activeInHierarchy) b.Step(step);

			var live = new List<(Collider2D col, Shape2D shape)>();
			foreach (var c in s_Colliders) if (Live(c)) live.Add((c, c.GetShape()));
			var now = new Dictionary<long, (Collider2D, Collider2D)>();
			var events = new List<(string, Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i].col, b = live[j].col;
					// Every overlapping pair gets trigger messages, even when neither collider is
					// a trigger and neither has a Rigidbody2D. Unity sends OnTriggerEnter2D, Stay
					// and Exit only when one collider is a trigger and one has a body, sends
					// collision messages otherwise, and pushes solid colliders apart, which never
					// happens here.
					if (a.gameObject == b.gameObject || !live[i].shape.Overlaps(live[j].shape)) continue;
					Rigidbody2D ra = a.attachedRigidbody;
					if (ra != null && ra == b.attachedRigidbody) continue;
					long key = Key(a, b);
					now[key] = (a, b);
					events.Add((s_Contacts.ContainsKey(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", a, b));
				}
			foreach (var kv in s_Contacts)
				if (!now.ContainsKey(kv.Key)) events.Add(("OnTriggerExit2D", kv.Value.Item1, kv.Value.Item2));
			s_Contacts = now;
			foreach (var (msg, a, b) in events)
			{
				if (a != null && b != null && a.gameObject.activeInHierarchy) a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
				if (a != null && b != null && b.gameObject.activeInHierarchy) b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
			}
			return true;
		}

		static long Key(Collider2D a, Collider2D b)
		{
			int x = Mathf.Min(a.m_PhysId, b.m_PhysId), y = Mathf.Max(a.m_PhysId, b.m_PhysId);
			return ((long)x << 32) | (uint)y;
		}

		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 dir, float distance, int mask, bool triggers)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 d = dir.normalized;
			foreach (var c in s_Colliders)
			{
				if (!Live(c) || (c.isTrigger && !triggers) || (mask & (1 << c.gameObject.layer)) == 0) continue;
				Shape2D s = c.GetShape();
				float t = s.Ray(origin, d, out Vector2 n);
				if (t < 0f || t > distance) continue;
				Vector2 p = origin + d * t;
				hits.Add(new RaycastHit2D { point = p, normal = n, distance = t, collider = c,
					fraction = float.IsInfinity(distance) ? 0f : (distance > 0f ? t / distance : 0f) });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hits = Cast(origin, direction, distance, layerMask, queriesHitTriggers);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}
		public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D filter, RaycastHit2D[] results, float distance = Mathf.Infinity)
		{
			var hits = Cast(origin, direction, distance, filter.useLayerMask ? filter.layerMask.value : AllLayers, filter.useTriggers);
			int n = Mathf.Min(hits.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = hits[i];
			return n;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	// No 3D colliders exist in the stand-in, so 3D casts never hit.
	public static class Physics
	{
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { hit = new RaycastHit(); return false; }
	}
}
