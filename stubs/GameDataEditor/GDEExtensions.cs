// Stand-in for the Game Data Editor runtime's extension methods and JSON helpers, as the
// generated data classes call them: SchemaName, ToGDEDict, Merge, TryGet*,
// DictionaryExtensions.ParseJsonObjectToDict and Serialization (System.Text.Json inside).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using SimpleJSON;

namespace GameDataEditor
{
    public static class GDEExtensionMethods
    {
        // GDEGameDataData -> "GameData"
        public static string SchemaName(this object item)
        {
            string name = item.GetType().Name;
            if (name.StartsWith("GDE"))
                name = name.Substring(3);
            if (name.EndsWith("Data"))
                name = name.Substring(0, name.Length - 4);
            return name;
        }

        public static Dictionary<string, object> ToGDEDict(this bool value, string key) { return One(key, value); }
        public static Dictionary<string, object> ToGDEDict(this int value, string key) { return One(key, value); }
        public static Dictionary<string, object> ToGDEDict(this float value, string key) { return One(key, value); }
        public static Dictionary<string, object> ToGDEDict(this string value, string key) { return One(key, value); }
        public static Dictionary<string, object> ToGDEDict(this List<bool> value, string key)
        {
            return One(key, value == null ? null : new List<bool>(value));
        }

        // A custom list is written as its items' keys.
        public static Dictionary<string, object> ToGDEDict<T>(this List<T> value, string key)
        {
            return One(key, value == null ? null : value.ConvertAll(item => GDEDataManager.KeyOf(item)));
        }

        static Dictionary<string, object> One(string key, object value)
        {
            var dict = new Dictionary<string, object>();
            dict.Add(key, value);
            return dict;
        }
    }

    public static class DictionaryExtensions
    {
        public static void Merge(this Dictionary<string, object> dict, Dictionary<string, object> other)
        {
            foreach (var pair in other)
                dict[pair.Key] = pair.Value;
        }

        // Each TryGet gives the type's default (false, 0, null) when the dictionary or the field is missing.
        public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
        {
            object v;
            value = Find(dict, key, out v) && Convert.ToBoolean(v, CultureInfo.InvariantCulture);
            return v != null;
        }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
        {
            object v;
            value = Find(dict, key, out v) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : 0;
            return v != null;
        }

        public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value)
        {
            object v;
            value = Find(dict, key, out v) ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : 0f;
            return v != null;
        }

        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
        {
            object v;
            value = Find(dict, key, out v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;
            return v != null;
        }

        public static bool TryGetBoolList(this Dictionary<string, object> dict, string key, out List<bool> value)
        {
            object v;
            value = Find(dict, key, out v) ? ToBoolList(v) : null;
            return v != null;
        }

        // The field holds item keys; each item is built by its type's key constructor.
        public static bool TryGetCustomList<T>(this Dictionary<string, object> dict, string key, out List<T> value)
        {
            object v;
            value = Find(dict, key, out v) ? ToCustomList<T>(v) : null;
            return v != null;
        }

        public static Dictionary<string, object> ParseJsonObjectToDict(JSONNode node)
        {
            return FromJson(node.Element) as Dictionary<string, object>;
        }

        internal static List<bool> ToBoolList(object list)
        {
            if (list == null)
                return null;
            var result = new List<bool>();
            foreach (object item in (IEnumerable)list)
                result.Add(Convert.ToBoolean(item, CultureInfo.InvariantCulture));
            return result;
        }

        internal static List<T> ToCustomList<T>(object keys)
        {
            if (keys == null)
                return null;
            var result = new List<T>();
            foreach (object key in (IEnumerable)keys)
                result.Add((T)Activator.CreateInstance(typeof(T), Convert.ToString(key, CultureInfo.InvariantCulture)));
            return result;
        }

        static bool Find(Dictionary<string, object> dict, string key, out object value)
        {
            value = null;
            return dict != null && dict.TryGetValue(key, out value) && value != null;
        }

        // JSON to plain values: objects, lists, bool, int (or long, double), string, null.
        static object FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        dict[p.Name] = FromJson(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(FromJson(item));
                    return list;
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    int i;
                    long l;
                    if (e.TryGetInt32(out i)) return i;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                default:
                    return null;
            }
        }
    }

    public static class Serialization
    {
        static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

        public static string ToCompactJson(object value)
        {
            return JsonSerializer.Serialize(value, Compact);
        }

        public static string ToPrettyJson(object value)
        {
            return JsonSerializer.Serialize(value, Pretty);
        }
    }
}
