using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    /// <summary>
    /// Writes a value whose type is known only at run time: floating-point numbers go through the
    /// numeric rounding, everything else is written as the serializer writes it.
    /// </summary>
    internal class JsonDynamicValueConverter : JsonConverter
    {
        protected virtual NumericValueConverterBehavior NumericBehavior => NumericValueConverterBehavior.Default;

        public override bool CanConvert(Type objectType) => true;

        public override bool CanRead => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            switch (value)
            {
                case null:
                    writer.WriteNull();
                    break;
                case float or double or decimal:
                    NumericValueConverter.WriteNumber(writer, Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture), NumericBehavior);
                    break;
                case JValue { Type: JTokenType.Float } jValue:
                    NumericValueConverter.WriteNumber(writer, jValue.Value<double>(), NumericBehavior);
                    break;
                default:
                    serializer.Serialize(writer, value);
                    break;
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
