// Stand-in for the Unity engine: Material, Shader, Texture, Texture2D, Sprite, Font (assets that only hold values).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader() { }
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = -1;
		Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_Props = new Dictionary<string, object>(source.m_Props);
			name = source.name;
		}

		T Get<T>(string n, T def) { return m_Props.TryGetValue(n, out object v) && v is T t ? t : def; }
		public bool HasProperty(string n) { return m_Props.ContainsKey(n); }
		public void SetFloat(string n, float v) { m_Props[n] = v; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetInt(string n, int v) { m_Props[n] = (float)v; }
		public int GetInt(string n) { return (int)Get(n, 0f); }
		public void SetColor(string n, Color v) { m_Props[n] = v; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		public void SetTexture(string n, Texture v) { m_Props[n] = v; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;

		public Sprite() { }
		public Sprite(string name) { this.name = name; }

		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public int fontSize;
		public bool dynamic = true;
	}
}
