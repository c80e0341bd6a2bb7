// Stand-in for the Unity engine: world-space 2D shapes for the plain physics (circle or polygons) with overlap and ray tests.
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class Shape2D
	{
		public bool circle;
		public Vector2 c;
		public float r;
		public List<Vector2[]> polys;
		public Rect box;

		public static Shape2D Circle(Vector2 c, float r)
		{
			return new Shape2D { circle = true, c = c, r = r, box = new Rect(c.x - r, c.y - r, 2f * r, 2f * r) };
		}
		public static Shape2D Poly(List<Vector2[]> polys)
		{
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (var p in polys) foreach (var v in p) { x0 = Mathf.Min(x0, v.x); y0 = Mathf.Min(y0, v.y); x1 = Mathf.Max(x1, v.x); y1 = Mathf.Max(y1, v.y); }
			return new Shape2D { polys = polys, box = x0 > x1 ? new Rect() : new Rect(x0, y0, x1 - x0, y1 - y0) };
		}

		public bool Contains(Vector2 p)
		{
			if (circle) return (p - c).sqrMagnitude <= r * r;
			bool inside = false;
			foreach (var poly in polys)
				for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
					if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
						p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
						inside = !inside;
			return inside;
		}

		IEnumerable<Vector2> Points() { foreach (var p in polys) foreach (var v in p) yield return v; }
		IEnumerable<(Vector2, Vector2)> Edges()
		{
			foreach (var p in polys)
				for (int i = 0, j = p.Length - 1; i < p.Length; j = i++) yield return (p[j], p[i]);
		}

		public bool Overlaps(Shape2D o)
		{
			if (box.xMax < o.box.xMin || o.box.xMax < box.xMin || box.yMax < o.box.yMin || o.box.yMax < box.yMin) return false;
			if (circle && o.circle) return (c - o.c).sqrMagnitude < (r + o.r) * (r + o.r);
			if (o.circle) return o.Overlaps(this);
			if (circle)
			{
				if (o.Contains(c)) return true;
				foreach (var (a, b) in o.Edges()) if (SegDistSq(c, a, b) < r * r) return true;
				return false;
			}
			foreach (var v in Points()) if (o.Contains(v)) return true;
			foreach (var v in o.Points()) if (Contains(v)) return true;
			foreach (var (a, b) in Edges())
				foreach (var (p, q) in o.Edges())
					if (SegHit(a, b - a, p, q, 1f, out _)) return true;
			return false;
		}

		// Entry distance of the ray o + t*d (d unit length) into the shape, or -1.
		public float Ray(Vector2 o, Vector2 d, out Vector2 normal)
		{
			normal = -d;
			if (Contains(o)) return 0f;
			float best = -1f;
			if (circle)
			{
				Vector2 m = o - c;
				float b = Vector2.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
				if (disc < 0f) return -1f;
				float t = -b - Mathf.Sqrt(disc);
				if (t < 0f) return -1f;
				normal = (o + d * t - c).normalized;
				return t;
			}
			foreach (var (a, b) in Edges())
			{
				if (SegHit(o, d, a, b, float.PositiveInfinity, out float t) && (best < 0f || t < best))
				{
					best = t;
					Vector2 e = b - a, n = new Vector2(e.y, -e.x).normalized;
					normal = Vector2.Dot(n, d) > 0f ? -n : n;
				}
			}
			return best;
		}

		// o + t*d (0 <= t <= maxT) against the segment a-b.
		static bool SegHit(Vector2 o, Vector2 d, Vector2 a, Vector2 b, float maxT, out float t)
		{
			t = 0f;
			Vector2 e = b - a;
			float den = d.x * e.y - d.y * e.x;
			if (Mathf.Abs(den) < 1e-12f) return false;
			Vector2 w = a - o;
			t = (w.x * e.y - w.y * e.x) / den;
			float u = (w.x * d.y - w.y * d.x) / den;
			return t >= 0f && t <= maxT && u >= 0f && u <= 1f;
		}

		static float SegDistSq(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 e = b - a;
			float l = e.sqrMagnitude, t = l > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, e) / l) : 0f;
			return (a + e * t - p).sqrMagnitude;
		}
	}
}
