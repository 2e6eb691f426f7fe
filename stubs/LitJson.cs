// Stand-in for LitJson: JsonData (read-only: this[string], this[int], Count, ToString) and
// JsonMapper.ToObject(string), the parts the game uses to read its texts and the more-games list.
// The parsing is done by System.Text.Json. As in LitJson, a missing key throws
// KeyNotFoundException and a JSON null reads as a null JsonData.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        private readonly JsonElement element;

        internal JsonData(JsonElement element)
        {
            this.element = element;
        }

        public JsonData this[string key]
        {
            get
            {
                JsonElement value;
                if (element.ValueKind != JsonValueKind.Object)
                {
                    throw new InvalidOperationException("Instance of JsonData is not a dictionary");
                }
                if (!element.TryGetProperty(key, out value))
                {
                    throw new KeyNotFoundException("The given key '" + key + "' was not present in the dictionary.");
                }
                return Wrap(value);
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Array)
                {
                    if (index < 0 || index >= element.GetArrayLength())
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }
                    return Wrap(element[index]);
                }
                if (element.ValueKind == JsonValueKind.Object)
                {
                    return Wrap(element.EnumerateObject().ElementAt(index).Value);
                }
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        public int Count
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Array)
                {
                    return element.GetArrayLength();
                }
                if (element.ValueKind == JsonValueKind.Object)
                {
                    return element.EnumerateObject().Count();
                }
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        // A JSON string gives its value; numbers, booleans, objects and arrays give their JSON text.
        public override string ToString()
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        }

        private static JsonData Wrap(JsonElement value)
        {
            return value.ValueKind == JsonValueKind.Null ? null : new JsonData(value);
        }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return new JsonData(doc.RootElement.Clone());
            }
        }
    }
}
