// Stand-in for the Unity engine: Renderer and SpriteRenderer (they hold the values set on them; nothing is drawn).
namespace UnityEngine
{
	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Shared;
		[SerializeField] bool m_Instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Instanced = false; } }
		// Like Unity, the first read of material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (!m_Instanced && m_Shared != null) m_Shared = new Material(m_Shared) { name = m_Shared.name + " (Instance)" };
				m_Instanced = true;
				return m_Shared;
			}
			set { m_Shared = value; m_Instanced = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public SpriteDrawMode drawMode;
		public Vector2 size;
	}
}
