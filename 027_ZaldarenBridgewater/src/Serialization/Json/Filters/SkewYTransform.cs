/*
 * Vertical skew whose only argument is the angle in degrees.
 */
namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal sealed class SkewYTransform : FilterTransform
    {
        public override string Type => "skewY";

        public SkewYTransform(double skewDegrees)
        {
            Args = new[] {skewDegrees};
        }
    }
}
