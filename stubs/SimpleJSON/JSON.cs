// Replacement for the SimpleJSON library (not its code), on System.Text.Json: only what the game
// calls.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>The document's root node, or null when the text does not parse.</summary>
        public static JSONNode Parse(string text)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text))
                    return new JSONNode(doc.RootElement.Clone());
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    public class JSONNode
    {
        private readonly JsonElement m_element;

        internal JSONNode(JsonElement element) { m_element = element; }

        /// <summary>The member of that key, or null when this is no object or has no such member.</summary>
        public JSONNode this[string key]
        {
            get
            {
                return m_element.ValueKind == JsonValueKind.Object && m_element.TryGetProperty(key, out JsonElement value)
                    ? new JSONNode(value) : null;
            }
        }

        /// <summary>A string's value; any other value as its JSON text.</summary>
        public static implicit operator string(JSONNode node)
        {
            if (node == null) return null;
            return node.m_element.ValueKind == JsonValueKind.String ? node.m_element.GetString() : node.m_element.GetRawText();
        }
    }
}
