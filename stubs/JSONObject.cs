// Stand-in for the JSONObject library: a JSON value that parses text (handing the parsing to
// System.Text.Json), answers HasField, GetField, str, n, list and keys, grows with Add and
// AddField, and writes itself back with ToString.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

public class JSONObject
{
    /// <summary>
    /// The JSONObject library's Type also has BAKED, for an object that writes its stored text as
    /// it is; this stub has no such type.
    /// </summary>
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public bool b;

    public JSONObject()
    {
    }

    public JSONObject(string text)
    {
        using (JsonDocument doc = JsonDocument.Parse(text))
        {
            Read(doc.RootElement);
        }
    }

    public static JSONObject StringObject(string value)
    {
        return new JSONObject { type = Type.STRING, str = value };
    }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    JSONObject child = new JSONObject();
                    child.Read(p.Value);
                    keys.Add(p.Name);
                    list.Add(child);
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    JSONObject child = new JSONObject();
                    child.Read(item);
                    list.Add(child);
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = (float)e.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.GetBoolean();
                break;
        }
    }

    public bool HasField(string name)
    {
        return type == Type.OBJECT && keys.Contains(name);
    }

    public JSONObject GetField(string name)
    {
        int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
        return i < 0 ? null : list[i];
    }

    public void Add(string value)
    {
        Add(StringObject(value));
    }

    public void Add(JSONObject value)
    {
        type = Type.ARRAY;
        list.Add(value);
    }

    public void AddField(string name, string value)
    {
        AddField(name, StringObject(value));
    }

    public void AddField(string name, JSONObject value)
    {
        type = Type.OBJECT;
        keys.Add(name);
        list.Add(value);
    }

    public override string ToString()
    {
        switch (type)
        {
            case Type.STRING:
                return JsonSerializer.Serialize(str);
            case Type.NUMBER:
                return n.ToString(CultureInfo.InvariantCulture);
            case Type.BOOL:
                return b ? "true" : "false";
            case Type.ARRAY:
                List<string> items = new List<string>();
                foreach (JSONObject o in list) items.Add(o.ToString());
                return "[" + string.Join(",", items) + "]";
            case Type.OBJECT:
                List<string> fields = new List<string>();
                for (int i = 0; i < list.Count; i++) fields.Add(JsonSerializer.Serialize(keys[i]) + ":" + list[i]);
                return "{" + string.Join(",", fields) + "}";
            default:
                return "null";
        }
    }
}
