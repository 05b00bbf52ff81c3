// Stand-in for the service clients' enum converter: enums are read from their names as the string
// converter does, and a name the enum lacks reads as the enum's default (null for a nullable enum)
// instead of failing.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Galmevo.SPCosmos.Classes
{
    public class UnknownStringEnumConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                Type nullable = Nullable.GetUnderlyingType(objectType);
                return nullable != null ? null : Activator.CreateInstance(objectType);
            }
        }
    }
}
