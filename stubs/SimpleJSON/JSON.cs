// Stand-in for the SimpleJSON library: JSON.Parse gives a JSONNode, the parsing is handed on to
// System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        // The parsed value, read by the Game Data Editor stand-in (DictionaryExtensions).
        internal JsonElement Element;

        internal JSONNode(JsonElement element)
        {
            Element = element;
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }
}
