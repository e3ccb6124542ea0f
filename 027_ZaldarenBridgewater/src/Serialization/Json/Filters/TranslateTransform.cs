/*
 * Translation by x and y offsets, written without the high-precision behaviour of the precise
 * variant.
 */
namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal sealed class TranslateTransform : FilterTransform
    {
        public override string Type => "translate";

        public TranslateTransform(double translateX, double translateY)
        {
            Args = new[] {translateX, translateY};
        }
    }
}
