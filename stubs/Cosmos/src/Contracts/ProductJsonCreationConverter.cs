// Stand-in for the product contracts' JSON converter: a product is read as the class its "type"
// field names; it is written as the product's own properties.
using System;
using Cosmos.Products.Contracts.Get;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Cosmos.Products.Contracts.Serialization
{
    public class ProductJsonCreationConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) => objectType == typeof(Product);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            JObject json = JObject.Load(reader);
            JToken type = json.GetValue("type", StringComparison.OrdinalIgnoreCase);
            if (type == null)
                throw new JsonSerializationException("A product has no type.");
            Product product = Create(type.Type == JTokenType.Integer ? (ProductType)type.Value<int>() : (ProductType)Enum.Parse(typeof(ProductType), type.Value<string>(), true));
            using (JsonReader fields = json.CreateReader())
                serializer.Populate(fields, product);
            return product;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        static Product Create(ProductType type)
        {
            switch (type)
            {
                case ProductType.Bulk: return new Bulk();
                case ProductType.Packaged: return new Packaged();
                case ProductType.Booster: return new Booster();
                case ProductType.CombinationDetonator: return new CombinationDetonator();
                case ProductType.DetonatingCord: return new DetonatingCord();
                case ProductType.Detonator: return new Detonator();
                case ProductType.HarnessWire: return new HarnessWire();
                case ProductType.Msc: return new Msc();
                case ProductType.SurfaceConnector: return new SurfaceConnector();
                case ProductType.WirelessAssembly: return new WirelessAssembly();
                case ProductType.Air: return new Air();
                case ProductType.Stemming: return new Stemming();
            }
            throw new JsonSerializationException("Unknown product type " + type + ".");
        }
    }
}
