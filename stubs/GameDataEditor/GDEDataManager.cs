// Stand-in for the Game Data Editor runtime's GDEDataManager: the items' fields come from a data
// file under Resources; the saved values are kept per item and field and written to a file under
// Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SimpleJSON;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        // The saved values' file, under Application.persistentDataPath.
        public const string SaveFileName = "gde_saved.json";

        // item key -> the item's fields (Dictionary<string, object>), from the data file and UpdateItem
        static Dictionary<string, object> dataDictionary = new Dictionary<string, object>();
        // schema -> the keys registered under it
        static Dictionary<string, List<string>> schemaKeys = new Dictionary<string, List<string>>();
        // item key -> field -> saved value (bool, int, float, string or a list)
        static Dictionary<string, Dictionary<string, object>> saved = new Dictionary<string, Dictionary<string, object>>();
        static string savePath;

        // Loads the data file and the saved values once; later calls return at once.
        public static bool Init(string dataFilePath, bool encrypted = false)
        {
            if (savePath != null)
                return true;
            string path = Path.Combine(Application.persistentDataPath ?? string.Empty, SaveFileName);

            TextAsset asset = Resources.Load<TextAsset>(dataFilePath);
            if (asset == null)
            {
                Debug.Log("GDEDataManager: no data file " + dataFilePath);
                return false;
            }
            dataDictionary = DictionaryExtensions.ParseJsonObjectToDict(JSON.Parse(asset.text));
            savePath = path;

            if (File.Exists(path))
            {
                foreach (var item in DictionaryExtensions.ParseJsonObjectToDict(JSON.Parse(File.ReadAllText(path))))
                    saved[item.Key] = item.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
            }
            return true;
        }

        // Writes the saved values to their file.
        public static bool Save()
        {
            if (savePath == null)
            {
                Debug.Log("GDEDataManager: Save before Init");
                return false;
            }
            string dir = Path.GetDirectoryName(savePath);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllText(savePath, Serialization.ToPrettyJson(saved));
            return true;
        }

        public static void RegisterItem(string schema, string key)
        {
            List<string> keys;
            if (!schemaKeys.TryGetValue(schema, out keys))
                schemaKeys[schema] = keys = new List<string>();
            if (!keys.Contains(key))
                keys.Add(key);
        }

        // The item's fields from the data file; null for a key with no entry (or before Init).
        public static bool Get(string key, out Dictionary<string, object> data)
        {
            object entry = null;
            if (key != null)
                dataDictionary.TryGetValue(key, out entry);
            data = entry as Dictionary<string, object>;
            return data != null;
        }

        // Puts the item's dictionary (SaveToDict) into the data under its key.
        public static void UpdateItem(object item, bool rebuildKeyList)
        {
            string key = KeyOf(item);
            var dict = (Dictionary<string, object>)item.GetType().GetMethod("SaveToDict").Invoke(item, null);
            dataDictionary[key] = dict;
            object schema;
            if (dict.TryGetValue("_gdeSchema", out schema))
                RegisterItem(Convert.ToString(schema, CultureInfo.InvariantCulture), key);
        }

        // Saves every field of an item's dictionary.
        public static void SetAll(string key, Dictionary<string, object> data, bool isRootItem, bool useDefault)
        {
            foreach (var field in data)
            {
                if (field.Key != "_gdeSchema")
                    SetSaved(key, field.Key, Plain(field.Value));
            }
        }

        // Drops a saved value, so the data file's value shows again.
        public static void ResetToDefault(string key, string field)
        {
            Dictionary<string, object> fields;
            if (saved.TryGetValue(key, out fields))
                fields.Remove(field);
        }

        public static bool GetBool(string key, string field, bool defaultVal)
        {
            object v;
            return TryGetSaved(key, field, out v) ? Convert.ToBoolean(v, CultureInfo.InvariantCulture) : defaultVal;
        }

        public static int GetInt(string key, string field, int defaultVal)
        {
            object v;
            return TryGetSaved(key, field, out v) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : defaultVal;
        }

        public static float GetFloat(string key, string field, float defaultVal)
        {
            object v;
            return TryGetSaved(key, field, out v) ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : defaultVal;
        }

        public static string GetString(string key, string field, string defaultVal)
        {
            object v;
            return TryGetSaved(key, field, out v) ? (v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture)) : defaultVal;
        }

        public static List<bool> GetBoolList(string key, string field, List<bool> defaultVal)
        {
            object v;
            return TryGetSaved(key, field, out v) ? DictionaryExtensions.ToBoolList(v) : defaultVal;
        }

        // A custom list is saved as its items' keys; each item is built back by its key constructor.
        public static List<T> GetCustomList<T>(string key, string field, List<T> defaultVal)
        {
            object v;
            return TryGetSaved(key, field, out v) ? DictionaryExtensions.ToCustomList<T>(v) : defaultVal;
        }

        public static void SetBool(string key, string field, bool value) { SetSaved(key, field, value); }
        public static void SetInt(string key, string field, int value) { SetSaved(key, field, value); }
        public static void SetFloat(string key, string field, float value) { SetSaved(key, field, value); }
        public static void SetString(string key, string field, string value) { SetSaved(key, field, value); }
        public static void SetBoolList(string key, string field, List<bool> value) { SetSaved(key, field, Plain(value)); }

        public static void SetCustomList<T>(string key, string field, List<T> value)
        {
            SetSaved(key, field, value == null ? null : value.ConvertAll(item => (object)KeyOf(item)));
        }

        static bool TryGetSaved(string key, string field, out object value)
        {
            value = null;
            Dictionary<string, object> fields;
            return key != null && saved.TryGetValue(key, out fields) && fields.TryGetValue(field, out value);
        }

        static void SetSaved(string key, string field, object value)
        {
            Dictionary<string, object> fields;
            if (!saved.TryGetValue(key, out fields))
                saved[key] = fields = new Dictionary<string, object>();
            fields[field] = value;
        }

        // A list is kept as a copy of its own, so later edits in place are not saved by themselves.
        static object Plain(object value)
        {
            if (value is IList)
            {
                var copy = new List<object>();
                foreach (object item in (IList)value)
                    copy.Add(item);
                return copy;
            }
            return value;
        }

        // The `key` property of an item (the generated classes' IGDEData base).
        internal static string KeyOf(object item)
        {
            return (string)item.GetType().GetProperty("key").GetValue(item);
        }
    }
}
