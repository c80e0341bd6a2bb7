// Stand-in for the Unity engine: Collider2D and its Box/Circle/Polygon shapes (world shape from position, offset and lossyScale; rotation ignored).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal readonly int m_PhysId;

		public Collider2D() { m_PhysId = ++Physics2D.s_NextId; Physics2D.s_Colliders.Add(this); }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		public Bounds bounds
		{
			get { Rect r = GetShape().box; return new Bounds(new Vector3(r.center.x, r.center.y, transform.position.z), new Vector3(r.width, r.height, 0f)); }
		}

		internal Vector2 WorldPoint(Vector2 local)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return new Vector2(p.x + (offset.x + local.x) * s.x, p.y + (offset.y + local.y) * s.y);
		}
		internal virtual Shape2D GetShape() { return Shape2D.Poly(new List<Vector2[]>()); }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Shape2D GetShape()
		{
			float hx = size.x / 2f, hy = size.y / 2f;
			return Shape2D.Poly(new List<Vector2[]> { new[] { WorldPoint(new Vector2(-hx, -hy)), WorldPoint(new Vector2(hx, -hy)),
				WorldPoint(new Vector2(hx, hy)), WorldPoint(new Vector2(-hx, hy)) } });
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape2D GetShape()
		{
			Vector3 s = transform.lossyScale;
			return Shape2D.Circle(WorldPoint(Vector2.zero), radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)));
		}
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		[SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = (Vector2[])value.Clone(); } }

		internal override Shape2D GetShape()
		{
			var w = new Vector2[m_Points.Length];
			for (int i = 0; i < w.Length; i++) w[i] = WorldPoint(m_Points[i]);
			return Shape2D.Poly(new List<Vector2[]> { w });
		}
	}
}
