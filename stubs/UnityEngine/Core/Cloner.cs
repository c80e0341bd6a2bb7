// Stand-in for the Unity engine: Instantiate's copy (objects, components, serialized fields, references remapped into the clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Transform parent, bool worldStays, bool posed, Vector3 pos, Quaternion rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)src == null)
			{
				// Assets other than game objects and components get a shallow memberwise copy
				// here, so their arrays, lists and class-type fields stay shared with the
				// original. Unity copies the serialized data into the clone instead.
				Object asset = (Object)s_MemberwiseClone.Invoke(original, null);
				asset.m_InstanceId = new Object().m_InstanceId;
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map, 0);
			copy.name = src.name + "(Clone)";
			Transform t = copy.m_Transform, st = src.m_Transform;
			if (Object.Alive(parent)) t.RawSetParent(parent);
			if (posed) { t.position = pos; t.rotation = rot; }
			else if (!Object.Alive(parent) || worldStays)
			{
				t.position = st.position;
				t.rotation = st.rotation;
				if (Object.Alive(parent)) t.m_LocalScale = Vector3.Scale(st.lossyScale, new Vector3(1f / parent.lossyScale.x, 1f / parent.lossyScale.y, 1f / parent.lossyScale.z));
			}
			Life.HierarchyChanged(copy, false);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.m_ActiveSelf = src.m_ActiveSelf;
			g.tag = src.tag;
			g.layer = src.layer;
			if (src.m_Transform is RectTransform) g.m_Transform.ReplaceWithRect();
			g.m_Transform.CopyFrom(src.m_Transform);
			map[src] = g;
			map[src.m_Transform] = g.m_Transform;
			foreach (Component c in src.m_Comps)
			{
				if (c is Transform || !Object.Alive(c)) continue;
				Component n = g.Attach(c.GetType());
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				map[c] = n;
			}
			foreach (Transform child in src.m_Transform.m_Children) CopyTree(child.m_GameObject, map).m_Transform.RawSetParent(g.m_Transform);
			return g;
		}

		// Unity's rule: public or [SerializeField], not static/readonly/const/[NonSerialized], of a serializable type.
		static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
				}
			return s_Fields[type] = list.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
			string ns = t.Namespace ?? "";
			if (ns.StartsWith("System")) return false;
			return ns.StartsWith("UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool Element(Type e)
		{
			return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(type)) f.SetValue(to, Copy(f.GetValue(from), map, depth));
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
				return r;
			}
			if (v is IList list)
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object x in list) r.Add(Copy(x, map, depth));
				return r;
			}
			if (t.IsValueType && (t.Namespace ?? "").StartsWith("UnityEngine")) return v;
			if (depth >= 10) return null;
			object n = t.IsValueType ? s_MemberwiseClone.Invoke(v, null) : New(t);
			CopyFields(v, n, t, map, depth + 1);
			return n;
		}

		static object New(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}
