// Stand-in for MiniJSON (MiniJSON.Json, Facebook.MiniJSON.Json) and the JSON helper classes (JSONConvert, JSONObject,
// JSONArray), handing on to System.Text.Json. Objects read as Dictionary<string, object>, arrays as List<object>,
// numbers as long (whole) or double, and strings, bools and null as themselves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public class JSONObject : Dictionary<string, object>
{
    public override string ToString() { return MiniJSON.Json.Serialize(this); }
}

public class JSONArray : List<object>
{
    public override string ToString() { return MiniJSON.Json.Serialize(this); }
}

public static class JSONConvert
{
    public static JSONObject DeserializeObject(string json) { return (JSONObject)JsonBridge.Parse(json, true); }
    public static JSONArray DeserializeArray(string json) { return (JSONArray)JsonBridge.Parse(json, true); }
}

public static class JsonBridge
{
    /// <summary>Parses json; typed: JSONObject/JSONArray, else Dictionary/List. Bad json gives null.</summary>
    public static object Parse(string json, bool typed)
    {
        if (json == null) return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement, typed);
        }
        catch (JsonException) { return null; }
    }

    static object Convert(JsonElement e, bool typed)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                IDictionary<string, object> d = typed ? new JSONObject() : new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value, typed);
                return d;
            case JsonValueKind.Array:
                IList l = typed ? new JSONArray() : new List<object>();
                foreach (JsonElement i in e.EnumerateArray()) l.Add(Convert(i, typed));
                return l;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number:
                long n;
                if (e.TryGetInt64(out n)) return n;
                return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string Write(object value)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, value);
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }

    static void Write(Utf8JsonWriter w, object v)
    {
        // Here any enumerable becomes an array and an enum becomes its number, whereas MiniJSON
        // takes only an IList as an array and writes an enum or other unlisted object as the
        // string of its ToString text.
        if (v == null) w.WriteNullValue();
        else if (v is string s) w.WriteStringValue(s);
        else if (v is bool b) w.WriteBooleanValue(b);
        else if (v is IDictionary d)
        {
            w.WriteStartObject();
            foreach (DictionaryEntry de in d) { w.WritePropertyName(de.Key.ToString()); Write(w, de.Value); }
            w.WriteEndObject();
        }
        else if (v is IEnumerable list)
        {
            w.WriteStartArray();
            foreach (object o in list) Write(w, o);
            w.WriteEndArray();
        }
        else if (v is char c) w.WriteStringValue(c.ToString());
        else if (v is float || v is double || v is decimal) w.WriteNumberValue(System.Convert.ToDouble(v, CultureInfo.InvariantCulture));
        else if (v is Enum) w.WriteNumberValue(System.Convert.ToInt64(v, CultureInfo.InvariantCulture));
        else if (v is IConvertible && !(v is DateTime)) w.WriteNumberValue(System.Convert.ToDecimal(v, CultureInfo.InvariantCulture));
        else w.WriteStringValue(v.ToString());
    }
}

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return JsonBridge.Parse(json, false); }
        public static string Serialize(object obj) { return JsonBridge.Write(obj); }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return JsonBridge.Parse(json, false); }
        public static string Serialize(object obj) { return JsonBridge.Write(obj); }
    }
}
