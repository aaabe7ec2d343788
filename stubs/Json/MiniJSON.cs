// Stand-in for MiniJSON (a small JSON reader/writer): Json.Deserialize over System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                {
                    return Convert(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        dict[p.Name] = Convert(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    // Integers that fit come back as int here, and a number with a fraction or
                    // exponent comes back as float, unlike MiniJSON, which gives long for integers
                    // and double for the rest.
                    if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0)
                    {
                        int i;
                        if (e.TryGetInt32(out i))
                        {
                            return i;
                        }
                        long l;
                        if (e.TryGetInt64(out l))
                        {
                            return l;
                        }
                    }
                    return (float)e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
