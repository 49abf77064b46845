// Stand-in for the JSONObject package's JSONObject: a JSON tree read from text and printed back
// compactly; the parsing and printing are handed on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    enum Kind { Null, String, Number, Bool, Array, Object }

    Kind kind;
    List<string> keys;

    public string str;
    public float n;
    public bool b;
    public List<JSONObject> list;

    public JSONObject() { }

    /// <summary>
    /// Empty or malformed text makes Newtonsoft's reader throw a JsonReaderException here, whereas
    /// the package's JSONObject logs a warning and gives a null-typed object.
    /// </summary>
    public JSONObject(string text) : this(Parse(text)) { }

    JSONObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                kind = Kind.Object;
                keys = new List<string>();
                list = new List<JSONObject>();
                foreach (JProperty p in ((JObject)token).Properties())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JTokenType.Array:
                kind = Kind.Array;
                list = token.Select(t => new JSONObject(t)).ToList();
                break;
            case JTokenType.String:
                kind = Kind.String;
                str = (string)token;
                break;
            case JTokenType.Integer:
            case JTokenType.Float:
                kind = Kind.Number;
                n = (float)token;
                break;
            case JTokenType.Boolean:
                kind = Kind.Bool;
                b = (bool)token;
                break;
        }
    }

    static JToken Parse(string text)
    {
        using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            return JToken.ReadFrom(reader);
    }

    public float f { get { return n; } }

    public bool IsNull { get { return kind == Kind.Null; } }

    public int Count { get { return list == null ? 0 : list.Count; } }

    public JSONObject this[int index] { get { return list[index]; } }

    /// <summary>The field's value, or null when the object has no such field.</summary>
    public JSONObject this[string key]
    {
        get
        {
            int i = keys == null ? -1 : keys.IndexOf(key);
            return i < 0 ? null : list[i];
        }
    }

    public bool HasField(string key) { return keys != null && keys.Contains(key); }

    public void AddField(string key, string value) { AddField(key, new JSONObject { kind = Kind.String, str = value }); }

    public void AddField(string key, float value) { AddField(key, new JSONObject { kind = Kind.Number, n = value }); }

    /// <summary>Adding a field makes an empty value an object.</summary>
    void AddField(string key, JSONObject value)
    {
        if (kind != Kind.Object)
        {
            kind = Kind.Object;
            keys = new List<string>();
            list = new List<JSONObject>();
        }
        keys.Add(key);
        list.Add(value);
    }

    JToken ToToken()
    {
        switch (kind)
        {
            case Kind.String: return new JValue(str);
            case Kind.Number: return n == (long)n ? new JValue((long)n) : new JValue(n);
            case Kind.Bool: return new JValue(b);
            case Kind.Array: return new JArray(list.Select(v => v.ToToken()));
            case Kind.Object:
                var o = new JObject();
                for (int i = 0; i < keys.Count; i++) o[keys[i]] = list[i].ToToken();
                return o;
            default: return JValue.CreateNull();
        }
    }

    /// <summary>Compact JSON text: strings are quoted, whole numbers print without a fraction.</summary>
    public override string ToString() { return ToToken().ToString(Formatting.None); }
}
