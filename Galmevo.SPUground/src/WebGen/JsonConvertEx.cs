/*
 * Serializes a value to compact JSON, using the default serializer and an invariant-culture string
 * writer.
 */
using Newtonsoft.Json;
using System.Globalization;
using System.IO;
using System.Text;

namespace Galmevo.SPUground.WebGen
{
    public static class JsonConvertEx
    {
        public static string SerializeObject<T>(T value)
        {
            var sb = new StringBuilder(256);
            var sw = new StringWriter(sb, CultureInfo.InvariantCulture);
            var jsonSerializer = JsonSerializer.CreateDefault();
            using (JsonTextWriter jsonWriter = new JsonTextWriter(sw))
            {
                jsonWriter.Formatting = Formatting.None;

                jsonSerializer.Serialize(jsonWriter, value, typeof(T));
            }
            // The text is read after the using block has disposed the JSON writer.
            return sw.ToString();
        }
    }
}
