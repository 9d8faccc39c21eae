// Stand-in for the SimpleJSON library (not served by any registry): JSONNode over a System.Text.Json element.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        private static readonly JsonSerializerOptions TextOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly JsonElement mElement;
        private readonly bool mMissing;

        // A key that is not there reads as a node with an empty Value and no children.
        private JSONNode()
        {
            mMissing = true;
        }

        internal JSONNode(JsonElement element)
        {
            mElement = element;
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (!mMissing && mElement.ValueKind == JsonValueKind.Object && aKey != null && mElement.TryGetProperty(aKey, out child))
                    return new JSONNode(child);
                return new JSONNode();
            }
        }

        // The elements of an array, or the values of an object.
        public IEnumerable<JSONNode> Childs
        {
            get
            {
                if (mMissing)
                    yield break;
                if (mElement.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in mElement.EnumerateArray())
                        yield return new JSONNode(item);
                }
                else if (mElement.ValueKind == JsonValueKind.Object)
                {
                    foreach (JsonProperty prop in mElement.EnumerateObject())
                        yield return new JSONNode(prop.Value);
                }
            }
        }

        // The text of a string, number or literal; empty for objects, arrays and missing keys.
        public string Value
        {
            get
            {
                if (mMissing)
                    return string.Empty;
                switch (mElement.ValueKind)
                {
                    case JsonValueKind.String:
                        return mElement.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                    case JsonValueKind.Null:
                        return mElement.GetRawText();
                    default:
                        return string.Empty;
                }
            }
        }

        public int AsInt
        {
            get
            {
                double v;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return (int)v;
                return 0;
            }
        }

        // The node as JSON text: a string comes back quoted, an object or array as compact JSON.
        public override string ToString()
        {
            if (mMissing)
                return string.Empty;
            if (mElement.ValueKind == JsonValueKind.String)
                return JsonSerializer.Serialize(mElement.GetString(), TextOptions);
            if (mElement.ValueKind == JsonValueKind.Object || mElement.ValueKind == JsonValueKind.Array)
                return JsonSerializer.Serialize(mElement, TextOptions);
            return mElement.GetRawText();
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }
    }
}
