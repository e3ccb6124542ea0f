/*
 * Horizontal skew whose only argument is the angle in degrees.
 */
namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal sealed class SkewXTransform : FilterTransform
    {
        public override string Type => "skewX";

        public SkewXTransform(double skewDegrees)
        {
            Args = new[] {skewDegrees};
        }
    }
}
