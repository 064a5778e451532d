/*
 * Wraps System.Text.Json's JsonElement: Parse builds the root node, the indexers step into arrays
 * and objects by wrapping child elements, and Count and AsInt read the current element without
 * throwing on missing members.
 */
using System.Linq;
using System.Text.Json;

namespace CalnoFen.SimpleJSON
{
    /// <summary>
    /// A read-only view of parsed JSON; a missing member reads as an empty node whose AsInt is 0.
    /// </summary>
    public class JSONNode
    {
        JsonElement element;

        /// <summary>
        /// Private, so nodes come only from Parse and the indexers.
        /// </summary>
        JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public static JSONNode Parse(string text)
        {
            return new JSONNode(JsonDocument.Parse(text).RootElement);
        }

        public int Count
        {
            get
            {
                // Array length, number of object members, or 0 for any other kind, including a
                // missing member.
                switch (element.ValueKind)
                {
                    case JsonValueKind.Array: return element.GetArrayLength();
                    case JsonValueKind.Object: return element.EnumerateObject().Count();
                    default: return 0;
                }
            }
        }

        public JSONNode this[int index]
        {
            // JsonElement's int indexer throws when the element is not an array or the index is
            // out of range; no empty node is given here.
            get { return new JSONNode(element[index]); }
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement value;
                // A missing key, or a lookup on something that is not an object, gives
                // default(JsonElement), whose kind is Undefined, so chained lookups on it keep
                // giving empty nodes with Count 0 and AsInt 0.
                return new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out value) ? value : default(JsonElement));
            }
        }

        public int AsInt
        {
            get
            {
                int value;
                // GetInt32 throws for numbers that are not whole or do not fit in an int, such as
                // 1.5.
                if (element.ValueKind == JsonValueKind.Number) return element.GetInt32();
                // A numeric string such as "42" gives 42; "abc", true, null and missing values
                // give 0.
                return element.ValueKind == JsonValueKind.String && int.TryParse(element.GetString(), out value) ? value : 0;
            }
        }
    }
}
