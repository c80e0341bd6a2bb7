// Stand-in for the Unity engine: Renderer, SpriteRenderer, TrailRenderer, LineRenderer (they hold the values set on them; nothing is drawn).
namespace UnityEngine
{
	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Shared = new Material[0];
		[SerializeField] bool m_Instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;

		public Material sharedMaterial
		{
			get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
			set { m_Shared = new[] { value }; m_Instanced = false; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Shared.Clone(); } set { m_Shared = (Material[])value.Clone(); m_Instanced = false; } }
		// Like Unity, the first read of material(s) gives this renderer its own copies.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; m_Instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return sharedMaterials; }
			set { sharedMaterials = value; m_Instanced = true; }
		}
		void Instance()
		{
			if (m_Instanced) return;
			for (int i = 0; i < m_Shared.Length; i++)
				if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
			m_Instanced = true;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;
		public SpriteDrawMode drawMode;
		[SerializeField] Vector2 m_Size;
		[SerializeField] bool m_SizeSet;

		public Vector2 size
		{
			get { return m_SizeSet || sprite == null ? m_Size : new Vector2(sprite.rect.width, sprite.rect.height) / sprite.pixelsPerUnit; }
			set { m_Size = value; m_SizeSet = true; }
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public bool emitting = true;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public float widthMultiplier = 1f;
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public void Clear() { }
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Pos = new Vector3[2];
		public float startWidth = 1f;
		public float endWidth = 1f;
		public float widthMultiplier = 1f;
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public bool useWorldSpace = true;

		public int positionCount { get { return m_Pos.Length; } set { System.Array.Resize(ref m_Pos, value); } }
		public void SetPosition(int i, Vector3 p) { m_Pos[i] = p; }
		public Vector3 GetPosition(int i) { return m_Pos[i]; }
		public void SetPositions(Vector3[] ps) { m_Pos = (Vector3[])ps.Clone(); }
	}
}
