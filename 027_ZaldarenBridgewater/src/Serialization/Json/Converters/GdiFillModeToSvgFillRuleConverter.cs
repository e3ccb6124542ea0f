/*
 * Writes a GDI+ FillMode as a lowercase WPF FillRule name, "nonzero" for Winding and "evenodd"
 * otherwise; reading throws.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Media;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    internal sealed class GdiFillModeToSvgFillRuleConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The nullable cast yields null for anything not a FillMode, so such values fall
            // through to "evenodd", as Alternate does.
            writer.WriteValue((value as FillMode?) == FillMode.Winding ? FillRule.Nonzero.ToString().ToLower() : FillRule.EvenOdd.ToString().ToLower());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(FillMode);
        }
    }
}
