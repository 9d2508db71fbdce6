// Small working replacement of the JSONObject library, with only the members the scripts call;
// parsing is handed to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY }

	Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float f;
	public long i;
	bool isInteger;

	public JSONObject() { }

	public JSONObject(string json) : this(JsonDocument.Parse(json).RootElement) { }

	JSONObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject()) SetField(p.Name, new JSONObject(p.Value));
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = e.EnumerateArray().Select(x => new JSONObject(x)).ToList();
				break;
			case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				isInteger = e.TryGetInt64(out i);
				f = isInteger ? i : e.GetSingle();
				if (!isInteger) i = (long)f;
				break;
		}
	}

	static JSONObject Number(float v, bool integer) => new JSONObject { type = Type.NUMBER, f = v, i = (long)v, isInteger = integer };

	public int Count => list.Count;

	/// <summary>Null when the field is absent.</summary>
	public JSONObject GetField(string name)
	{
		int k = keys.IndexOf(name);
		return type == Type.OBJECT && k >= 0 ? list[k] : null;
	}

	/// <summary>A node that is not an object becomes one.</summary>
	public void SetField(string name, JSONObject v)
	{
		if (type != Type.OBJECT) { type = Type.OBJECT; list.Clear(); keys.Clear(); }
		int k = keys.IndexOf(name);
		if (k >= 0) list[k] = v;
		else { keys.Add(name); list.Add(v); }
	}
	public void SetField(string name, string v) { SetField(name, new JSONObject { type = Type.STRING, str = v }); }
	public void SetField(string name, float v) { SetField(name, Number(v, false)); }
	public void SetField(string name, int v) { SetField(name, Number(v, true)); }
	public void AddField(string name, JSONObject v) { SetField(name, v); }
	public void AddField(string name, string v) { SetField(name, v); }
	public void AddField(string name, float v) { SetField(name, v); }
	public void AddField(string name, int v) { SetField(name, v); }
	public JSONObject this[string name] { set { SetField(name, value); } }

	/// <summary>An empty node becomes an array.</summary>
	public void Add(JSONObject v)
	{
		if (type != Type.ARRAY) { type = Type.ARRAY; list.Clear(); keys.Clear(); }
		list.Add(v);
	}

	/// <summary>Compact JSON with invariant numbers.</summary>
	public override string ToString()
	{
		switch (type)
		{
			case Type.OBJECT: return "{" + string.Join(",", keys.Select((k, n) => JsonSerializer.Serialize(k) + ":" + list[n])) + "}";
			case Type.ARRAY: return "[" + string.Join(",", list) + "]";
			case Type.STRING: return JsonSerializer.Serialize(str);
			case Type.NUMBER: return isInteger ? i.ToString(CultureInfo.InvariantCulture) : f.ToString(CultureInfo.InvariantCulture);
			default: return "null";
		}
	}
}
