// Stand-in for the Localization Editor runtime's LEManager: the strings of each locale come from
// a data file under Resources ("le_strings": { "en-US": { "key": "text", ... }, ... }).
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace LocalizationEditor
{
    public static class LEManager
    {
        public const string DataFile = "le_strings";

        public static string CurrentLocSet = "en-US";

        static Dictionary<string, Dictionary<string, string>> locSets;

        // The key's text in the current locale; empty (and logged) when there is none.
        public static string Get(string key)
        {
            if (locSets == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(DataFile);
                locSets = asset == null
                    ? new Dictionary<string, Dictionary<string, string>>()
                    : JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(asset.text);
            }
            Dictionary<string, string> set;
            string text;
            if (locSets.TryGetValue(CurrentLocSet, out set) && set.TryGetValue(key, out text))
                return text;
            Debug.Log("LEManager: no text for " + key + " in " + CurrentLocSet);
            return string.Empty;
        }

        public static string GetLocString(string key)
        {
            return Get(key);
        }
    }
}
