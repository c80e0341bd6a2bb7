// Stand-in for the Unity engine: JsonUtility with Unity's field rules; Newtonsoft.Json does the parsing and printing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class JsonUtility
	{
		const int MaxDepth = 10;

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			JObject o = WriteObject(obj, 0);
			if (!prettyPrint) return o.ToString(Formatting.None);
			var sw = new StringWriter(CultureInfo.InvariantCulture);
			using (var w = new JsonTextWriter(sw) { Formatting = Formatting.Indented, Indentation = 4 }) o.WriteTo(w);
			return sw.ToString();
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
			object obj = Activator.CreateInstance(type, true);
			ReadObject(Parse(json), obj, 0);
			return obj;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
			ReadObject(Parse(json), objectToOverwrite, 0);
		}

		static JObject Parse(string json)
		{
			if (string.IsNullOrEmpty(json)) return new JObject();
			try
			{
				using (var r = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
					return JObject.Load(r);
			}
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
		}

		// Unity's rules: public or [SerializeField], not static/const/readonly/[NonSerialized]; base class fields first.
		static List<FieldInfo> Fields(Type t)
		{
			var chain = new List<Type>();
			for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
			{
				if (typeof(Object).IsAssignableFrom(b) && b.Namespace != null && b.Namespace.StartsWith("UnityEngine")) break;
				chain.Insert(0, b);
			}
			var list = new List<FieldInfo>();
			foreach (Type b in chain)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType, true))
						list.Add(f);
			return list;
		}

		static bool IsSimple(Type t) { return t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr) || t == typeof(string) || t.IsEnum; }
		static bool IsComposite(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum && t != typeof(string)
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}
		static Type ElementType(Type t)
		{
			if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}
		static bool CanSerialize(Type t, bool allowList)
		{
			if (IsSimple(t) || IsComposite(t)) return true;
			Type e = ElementType(t);
			return allowList && e != null && CanSerialize(e, false);
		}

		static JObject WriteObject(object obj, int depth)
		{
			var o = new JObject();
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				JToken v = WriteValue(f.GetValue(obj), f.FieldType, depth + 1);
				if (v != null) o[f.Name] = v;
			}
			return o;
		}

		static JToken WriteValue(object v, Type t, int depth)
		{
			if (t == typeof(string)) return new JValue((string)v ?? "");
			if (t.IsEnum) return new JValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			if (t.IsPrimitive) return new JValue(v);
			Type e = ElementType(t);
			if (e != null)
			{
				var a = new JArray();
				if (v != null)
					foreach (object item in (IEnumerable)v)
					{
						JToken j = WriteValue(item, e, depth);
						if (j != null) a.Add(j);
					}
				return a;
			}
			if (depth > MaxDepth) return null;
			if (v == null)
			{
				try { v = Activator.CreateInstance(t, true); } catch (MissingMethodException) { return new JObject(); }
			}
			return WriteObject(v, depth);
		}

		static void ReadObject(JObject o, object obj, int depth)
		{
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				JToken tok = o[f.Name];
				if (tok == null) continue;
				object cur = f.GetValue(obj);
				bool ok;
				object nv = ReadValue(tok, f.FieldType, cur, depth + 1, out ok);
				if (ok) f.SetValue(obj, nv);
			}
		}

		static object ReadValue(JToken tok, Type t, object cur, int depth, out bool ok)
		{
			ok = true;
			try
			{
				if (t == typeof(string)) return tok.Type == JTokenType.Null ? "" : (string)tok;
				if (t.IsEnum)
				{
					if (tok.Type == JTokenType.String) return Enum.Parse(t, (string)tok);
					return Enum.ToObject(t, Convert.ToInt64(((JValue)tok).Value, CultureInfo.InvariantCulture));
				}
				if (t == typeof(bool) && tok.Type != JTokenType.Boolean) return Convert.ToDouble(((JValue)tok).Value, CultureInfo.InvariantCulture) != 0;
				if (t.IsPrimitive) return Convert.ChangeType(((JValue)tok).Value, t, CultureInfo.InvariantCulture);
				Type e = ElementType(t);
				if (e != null)
				{
					var arr = (JArray)tok;
					IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
					foreach (JToken item in arr)
					{
						object x = ReadValue(item, e, null, depth, out bool iok);
						list.Add(iok ? x : (e.IsValueType ? Activator.CreateInstance(e) : null));
					}
					if (!t.IsArray) return list;
					Array a = Array.CreateInstance(e, list.Count);
					list.CopyTo(a, 0);
					return a;
				}
				if (depth > MaxDepth || !(tok is JObject jo)) { ok = false; return cur; }
				object target = cur ?? Activator.CreateInstance(t, true);
				ReadObject(jo, target, depth);
				return target;
			}
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is MissingMethodException)
			{
				ok = false;
				return cur;
			}
		}
	}
}
