// Replacement for NGUI: NGUITools, the file and hierarchy helpers the game calls.
using System.IO;
using UnityEngine;

public static class NGUITools
{
	// Writes bytes to fileName under Application.persistentDataPath (null bytes delete it).
	public static bool Save(string fileName, byte[] bytes)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		try
		{
			if (bytes == null) { if (File.Exists(path)) File.Delete(path); }
			else File.WriteAllBytes(path, bytes);
			return true;
		}
		catch (System.Exception e) { Debug.LogError(e.Message); return false; }
	}

	// The bytes of fileName under Application.persistentDataPath, or null when it does not exist.
	public static byte[] Load(string fileName)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}

	public static GameObject AddChild(GameObject parent, int layer)
	{
		GameObject go = new GameObject("GameObject");
		Attach(go, parent, layer);
		return go;
	}

	// Instantiates prefab under parent, keeping the prefab's name.
	public static GameObject AddChild(GameObject parent, GameObject prefab, int layer)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		Attach(go, parent, layer);
		return go;
	}

	static void Attach(GameObject go, GameObject parent, int layer)
	{
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		go.layer = layer;
	}

	// Detaches and destroys every child of t.
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount > 0)
		{
			Transform child = t.GetChild(0);
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}
	}

	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}
}
