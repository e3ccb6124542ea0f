/*
 * Transforms whose arguments use the high-precision numeric converter. The base overrides Args
 * once with that attribute, and the scale and translate subclasses each fill two values.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Serialization.Json.Converters;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal abstract class PreciseFilterTransform : FilterTransform
    {
        /// <summary>
        /// Sealed, so no subclass can override Args again and lose the precision attribute.
        /// </summary>
        [JsonNumericValueConverterOverride(NumericValueConverterBehavior.HighPrecision)]
        public sealed override IEnumerable<double> Args { get; protected set; }
    }

    internal sealed class PreciseScaleTransform : PreciseFilterTransform
    {
        public override string Type => "scale";

        public PreciseScaleTransform(double scaleX, double scaleY)
        {
            Args = new[] {scaleX, scaleY};
        }
    }

    internal sealed class PreciseTranslateTransform : PreciseFilterTransform
    {
        public override string Type => "translate";

        public PreciseTranslateTransform(double translateX, double translateY)
        {
            Args = new[] {translateX, translateY};
        }
    }
}
