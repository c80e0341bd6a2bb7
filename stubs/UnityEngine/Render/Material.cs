// Stand-in for the Unity engine: Material, Shader, Sprite, Font (assets that only hold values).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; m_Floats = new Dictionary<string, float>(source.m_Floats); name = source.name; }

		public void SetFloat(string n, float v) { m_Floats[n] = v; }
		public float GetFloat(string n) { return m_Floats.TryGetValue(n, out float v) ? v : 0f; }
	}

	public class Sprite : Object
	{
		public Sprite() { }
		/// <summary>
		/// Unlike Unity, where Sprite.Create makes sprites, new works here and sets only the name.
		/// </summary>
		public Sprite(string name) { this.name = name; }
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public class Font : Object
	{
	}
}
