/*
 * Mutable input filled by the caller and read by both the shadow use node and its filter
 * definitions.
 */
namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal sealed class GaussianBlurShadowProperties
    {
        /// <summary>
        /// Multiplied by Strength to give a flood opacity capped at 100.
        /// </summary>
        public int Alpha { get; set; }
        /// <summary>
        /// Angle, Distance, SkewX, SkewY and StrokeWidth are optional here, but a Perspective
        /// shadow reads all of them with .Value.
        /// </summary>
        public float? Angle { get; set; }
        /// <summary>
        /// BlurX and BlurY set both the blur deviation and the filter region's margins.
        /// </summary>
        public int BlurX { get; set; }
        public int BlurY { get; set; }
        public int Color { get; set; }
        public float? Distance { get; set; }
        public bool IsShapeShadow { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public GaussianBlurShadowType ShadowType { get; set; }
        public float ShapeY { get; set; }
        public float ShapeHeight { get; set; }
        public string ShapeIdReference { get; set; }
        public float ShapeX { get; set; }
        public float ShapeWidth { get; set; }
        public float? SkewX { get; set; }
        public float? SkewY { get; set; }
        public int Strength { get; set; }
        public int? StrokeWidth { get; set; }
    }
}
