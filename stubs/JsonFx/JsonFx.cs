// Stand-in for the JsonFx JSON library: reading and writing handed on to the runtime's System.Text.Json, public fields included as JsonFx does.
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonSerializer.Deserialize<T>(value, JsonWriter.options);
        }
    }

    public static class JsonWriter
    {
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, options);
        }
    }
}
