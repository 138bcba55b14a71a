// Stand-in for SimpleJSON, the JSON reader (outside code that can't be had here): a small working
// replacement over System.Text.Json with the members the game calls.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement? m_element;

        JSONNode(JsonElement? element) { m_element = element; }

        public static JSONNode Parse(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            return new JSONNode(document.RootElement.Clone());
        }

        /// <summary>A missing key gives a node that casts to null.</summary>
        public virtual JSONNode this[string key]
        {
            get
            {
                if (m_element.HasValue && m_element.Value.ValueKind == JsonValueKind.Object && m_element.Value.TryGetProperty(key, out JsonElement child))
                    return new JSONNode(child);
                return new JSONNode(null);
            }
        }

        public static implicit operator string(JSONNode n)
        {
            if (ReferenceEquals(n, null) || !n.m_element.HasValue || n.m_element.Value.ValueKind == JsonValueKind.Null) return null;
            JsonElement e = n.m_element.Value;
            return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        }
    }
}
