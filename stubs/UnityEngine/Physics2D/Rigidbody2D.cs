// Stand-in for the Unity engine: Rigidbody2D (plain integration done by Physics2D.Simulate).
namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool simulated = true;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		internal Vector2 m_Force;
		internal float m_Torque;

		public Rigidbody2D() { Physics2D.s_Bodies.Add(this); }

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (bodyType != RigidbodyType2D.Dynamic) return;
			if (mode == ForceMode2D.Impulse) velocity += force / mass;
			else m_Force += force;
		}
		public void AddForceAtPosition(Vector2 force, Vector2 pos, ForceMode2D mode)
		{
			AddForce(force, mode);
			Vector2 r = pos - position;
			float torque = (r.x * force.y - r.y * force.x) * Mathf.Rad2Deg;
			if (bodyType != RigidbodyType2D.Dynamic) return;
			// Torque changes angularVelocity by dividing by mass, where Unity divides by the
			// body's rotational inertia, so spin from the same force differs from Unity's.
			if (mode == ForceMode2D.Impulse) angularVelocity += torque / mass;
			else m_Torque += torque;
		}

		internal void Step(float dt)
		{
			if (bodyType == RigidbodyType2D.Static) { m_Force = Vector2.zero; m_Torque = 0f; return; }
			if (bodyType == RigidbodyType2D.Dynamic)
			{
				velocity += (Physics2D.gravity * gravityScale + m_Force / mass) * dt;
				velocity *= 1f / (1f + dt * drag);
				angularVelocity += m_Torque / mass * dt;
				angularVelocity *= 1f / (1f + dt * angularDrag);
			}
			m_Force = Vector2.zero;
			m_Torque = 0f;
			if (velocity != Vector2.zero) position += velocity * dt;
			if (angularVelocity != 0f) rotation += angularVelocity * dt;
		}
	}
}
