using System;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    /// <summary>
    /// Writes float, double and decimal values rounded: to 2 decimals by default, to 6 in high
    /// precision. A whole value is written without decimals.
    /// </summary>
    internal sealed class NumericValueConverter : JsonConverter
    {
        private const int DefaultDecimals = 2;
        private const int HighPrecisionDecimals = 6;

        private readonly NumericValueConverterBehavior behavior;

        public NumericValueConverter() : this(NumericValueConverterBehavior.Default)
        {
        }

        public NumericValueConverter(NumericValueConverterBehavior behavior)
        {
            this.behavior = behavior;
        }

        public static bool CanConvertType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(float) || type == typeof(double) || type == typeof(decimal);
        }

        /// <summary>
        /// Cuts a value to the high-precision decimals (towards zero).
        /// </summary>
        public static double TruncateHighPrecisionValue(double value)
        {
            var scale = Math.Pow(10, HighPrecisionDecimals);
            return Math.Truncate(value * scale) / scale;
        }

        public static float TruncateHighPrecisionValue(float value) => (float)TruncateHighPrecisionValue((double)value);

        public override bool CanConvert(Type objectType) => CanConvertType(objectType);

        public override bool CanRead => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            WriteNumber(writer, Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture), behavior);
        }

        internal static void WriteNumber(JsonWriter writer, double value, NumericValueConverterBehavior behavior)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                writer.WriteValue(value);
                return;
            }

            var rounded = Math.Round(value, behavior == NumericValueConverterBehavior.HighPrecision ? HighPrecisionDecimals : DefaultDecimals, MidpointRounding.AwayFromZero);
            if (rounded == Math.Truncate(rounded) && Math.Abs(rounded) < long.MaxValue)
            {
                writer.WriteValue((long)rounded);
            }
            else
            {
                writer.WriteValue(rounded);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
