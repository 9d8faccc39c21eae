// Stand-in for the SimpleJSON library (not served by any registry): JSON.Parse, handing on to System.Text.Json.
using System;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Empty text gives no node (callers test the result against null); malformed text throws.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
                return null;
            JsonDocumentOptions options = new JsonDocumentOptions();
            options.AllowTrailingCommas = true;
            options.CommentHandling = JsonCommentHandling.Skip;
            using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }
}
