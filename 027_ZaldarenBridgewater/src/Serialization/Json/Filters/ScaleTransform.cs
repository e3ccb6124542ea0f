/*
 * Scale transform on the high-precision base, taking either one factor or separate x and y
 * factors.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal sealed class ScaleTransform : PreciseFilterTransform
    {
        public override string Type => "scale";

        public ScaleTransform(double scale)
        {
            Args = new[] {scale};
        }

        public ScaleTransform(double scaleX, double scaleY)
        {
            Args = new[] {scaleX, scaleY};
        }
    }
}
