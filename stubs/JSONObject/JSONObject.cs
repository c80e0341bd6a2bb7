// Replacement for JSONObject (v1 API): a JSON tree; Newtonsoft.Json parses and prints it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;		// a string's text as written between its quotes, escapes kept
	public double n;
	public long i;			// set for integer literals only; a number with a fraction leaves it 0
	public bool b;
	bool m_isInt;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY) list = new List<JSONObject>();
		if (t == Type.OBJECT) keys = new List<string>();
	}

	// Text that is not JSON gives a NULL object (Count -1).
	public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		// maxDepth, storeExcessLevels and strict are ignored in this stub, and the whole text is
		// parsed to full depth; JSONObject uses them to bound nesting depth and to parse strictly.
		if (string.IsNullOrEmpty(text)) return;
		JToken token;
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(text));
			reader.DateParseHandling = DateParseHandling.None;
			reader.FloatParseHandling = FloatParseHandling.Double;
			token = JToken.ReadFrom(reader);
		}
		catch (JsonException) { return; }
		From(token);
	}

	JSONObject(JToken token) { From(token); }

	void From(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
				foreach (JProperty p in ((JObject)token).Properties()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
				break;
			case JTokenType.Array:
				type = Type.ARRAY; list = token.Select(c => new JSONObject(c)).ToList();
				break;
			case JTokenType.String:
				type = Type.STRING; str = JsonConvert.ToString((string)token); str = str.Substring(1, str.Length - 2);
				break;
			case JTokenType.Integer:
				type = Type.NUMBER; m_isInt = true; i = (long)token; n = i;
				break;
			case JTokenType.Float:
				type = Type.NUMBER; n = (double)token;
				break;
			case JTokenType.Boolean:
				type = Type.BOOL; b = (bool)token;
				break;
		}
	}

	public bool IsNull { get { return type == Type.NULL; } }
	public int Count { get { return list == null ? -1 : list.Count; } }
	public JSONObject this[int index] { get { return list[index]; } }

	public JSONObject GetField(string name)
	{
		int k = keys == null ? -1 : keys.IndexOf(name);
		return k < 0 ? null : list[k];
	}

	public void SetField(string name, JSONObject value)
	{
		// When keys is null (any type but OBJECT), this throws in this stub; JSONObject's SetField
		// first turns a NULL or ARRAY object into an OBJECT.
		int k = keys.IndexOf(name);
		if (k >= 0) { list[k] = value; return; }
		keys.Add(name);
		list.Add(value);
	}

	public static implicit operator bool(JSONObject o) { return (object)o != null; }

	public override string ToString() { return ToToken().ToString(Formatting.None); }

	JToken ToToken()
	{
		switch (type)
		{
			case Type.OBJECT:
				JObject o = new JObject();
				for (int k = 0; k < list.Count; k++) o[keys[k]] = list[k].ToToken();
				return o;
			case Type.ARRAY: return new JArray(list.Select(x => x.ToToken()));
			case Type.STRING: return new JRaw("\"" + str + "\"");
			case Type.NUMBER: return m_isInt ? new JValue(i) : new JValue(n);
			case Type.BOOL: return new JValue(b);
			default: return JValue.CreateNull();
		}
	}
}
