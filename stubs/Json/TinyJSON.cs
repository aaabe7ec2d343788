// Stand-in for TinyJSON (a JSON library that fills objects by field name): JSON.Load/Dump/ToMap, Variant, EncodeOptions over System.Text.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace TinyJSON
{
    [Flags]
    public enum EncodeOptions
    {
        NoTypeHints = 1
    }

    public static class JSON
    {
        internal static readonly JsonSerializerOptions Options = CreateOptions();

        public static Variant Load(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Variant.From(doc.RootElement.Clone());
            }
        }

        public static string Dump(object data, EncodeOptions options)
        {
            // The options are ignored here and no type hints are ever written, unlike TinyJSON,
            // which writes them unless NoTypeHints is set.
            return JsonSerializer.Serialize(data, Options);
        }

        public static Dictionary<string, object> ToMap(object data)
        {
            if (data == null)
            {
                return null;
            }
            Dictionary<string, object> map = new Dictionary<string, object>();
            foreach (FieldInfo f in data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                map[f.Name] = f.GetValue(data);
            }
            return map;
        }

        private static JsonSerializerOptions CreateOptions()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                IncludeFields = true,
                NumberHandling = JsonNumberHandling.AllowReadingFromString,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                TypeInfoResolver = resolver
            };
            options.Converters.Add(new LenientStringConverter());
            return options;
        }

        private static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            // All properties are dropped here, even ones TinyJSON's Include attribute would keep.
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (info.Properties[i].AttributeProvider is PropertyInfo)
                {
                    info.Properties.RemoveAt(i);
                }
            }
            Type type = info.Type;
            if (!type.IsValueType && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) == null)
            {
                info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        private class LenientStringConverter : JsonConverter<string>
        {
            public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.String:
                        return reader.GetString();
                    case JsonTokenType.Null:
                        return null;
                    case JsonTokenType.True:
                        return "true";
                    case JsonTokenType.False:
                        return "false";
                    case JsonTokenType.Number:
                        using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
                        {
                            return doc.RootElement.GetRawText();
                        }
                    default:
                        throw new JsonException("Cannot read " + reader.TokenType + " as a string.");
                }
            }

            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value);
            }
        }
    }

    public class Variant
    {
        private readonly JsonElement element;

        private Variant(JsonElement e)
        {
            element = e;
        }

        internal static Variant From(JsonElement e)
        {
            return e.ValueKind == JsonValueKind.Null ? null : new Variant(e);
        }

        public Variant this[string key]
        {
            get { return From(element.GetProperty(key)); }
        }

        public T Make<T>()
        {
            return element.Deserialize<T>(JSON.Options);
        }

        public static explicit operator string(Variant v)
        {
            if (v == null)
            {
                return null;
            }
            return v.element.ValueKind == JsonValueKind.String ? v.element.GetString() : v.element.GetRawText();
        }
    }
}
