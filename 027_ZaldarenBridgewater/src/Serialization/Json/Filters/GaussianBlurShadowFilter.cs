/*
 * Builds a use node that points at a shape by id and applies a generated shadow filter to it. The
 * constructor first creates the filter definitions node and stores a url to its id in Filter. It
 * then copies the shape metadata and builds the transform list for the shadow type. GetDefinitions
 * returns that same definitions node, so the filter the url names is emitted alongside this node.
 * Perspective shadows carry no data-* sizes, and shadow types without a transform case get a null
 * Transforms list.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.Use, UniqueElement = true)]
    internal sealed class GaussianBlurShadowFilter : IJsonCommandWithShadow
    {
        /// <summary>
        /// Created once in the constructor and shared: Filter holds its id as a url, and
        /// GetDefinitions returns it.
        /// </summary>
        private readonly GaussianBlurShadowFilterDefinitions definitions;

        public GaussianBlurShadowFilter(GaussianBlurShadowProperties properties)
        {
            definitions = new GaussianBlurShadowFilterDefinitions(properties);
            Filter = JsonSerializationIdHelper.CreateUrlFromId(definitions.Id);
            IsShapeShadow = properties.IsShapeShadow;
            ShadowType = properties.ShadowType;
            ShapeReference = "#" + properties.ShapeIdReference;

            // Perspective shadows leave Angle, Distance, Height, Scale and Width null. Every other
            // type copies them from the properties.
            if (ShadowType != GaussianBlurShadowType.Perspective)
            {
                Angle = properties.Angle;
                Distance = properties.Distance;
                Height = properties.ShapeHeight;
                Scale = properties.ScaleX;
                Width = properties.ShapeWidth;
            }

            // Order is important!  Transforms will be applied in the order supplied!
            Transforms = ConstructorFilterTransforms(properties);
        }

        /// <summary>
        /// Null for shadow types that ConstructorFilterTransforms has no case for, such as Inner.
        /// </summary>
        [JsonProperty(PropertyName = "transform")]
        public List<FilterTransform> Transforms { get; }

        [JsonProperty(PropertyName = "xlink:href")]
        public string ShapeReference { get; }

        public string Filter { get; }

        [JsonProperty(PropertyName = "data-angle")]
        public float? Angle { get; }

        [JsonProperty(PropertyName = "data-distance")]
        public float? Distance { get; }

        [JsonProperty(PropertyName = "data-height")]
        public float? Height { get; }

        [JsonProperty(PropertyName = "data-scale")]
        public float? Scale { get; }

        [JsonProperty(PropertyName = "data-adornment-type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public GaussianBlurShadowType ShadowType { get; }

        [JsonProperty(PropertyName = "data-width")]
        public float? Width { get; }

        [JsonIgnore] public bool IsShapeShadow { get; }

        /// <summary>
        /// Returns the definitions node whose id Filter references, so the caller can write the
        /// filter next to this use node.
        /// </summary>
        public IEnumerable<IJsonCommand> GetDefinitions()
        {
            return new[] {definitions};
        }

        private static List<FilterTransform> ConstructorFilterTransforms(GaussianBlurShadowProperties properties)
        {
            switch (properties.ShadowType)
            {
                // Outer: the translate shifts by half the size change, so the scaled shape keeps
                // its centre. For example, width 100 and ScaleX 1.2 give (1 − 1.2) × 100 / 2 =
                // −10, which balances the extra 20 units of width.
                case GaussianBlurShadowType.Outer:
                    return new List<FilterTransform>
                    {
                        new TranslateTransform(ScaleFromCenter(properties.ShapeWidth, properties.ScaleX),
                            ScaleFromCenter(properties.ShapeHeight, properties.ScaleY)),
                        // Scale Up
                        new ScaleTransform(properties.ScaleX, properties.ScaleY)
                    };
                // Angle, Distance, SkewX, SkewY and StrokeWidth must all have values here.
                // Otherwise .Value throws InvalidOperationException.
                case GaussianBlurShadowType.Perspective:
                    var offsets = OffsetsFromAngle(properties.Angle.Value, properties.Distance.Value);
                    // Takes the tangent of each skew value and converts that result from radians
                    // to degrees before it is used as the skew angle.
                    var skewX = ImagingHelper.Radian2Degree(Math.Tan(properties.SkewX.Value));
                    var skewY = ImagingHelper.Radian2Degree(Math.Tan(properties.SkewY.Value));
                    // In order, the steps are: lift by the stroke width, shift by the
                    // angle/distance offset, centre-scale using twice the shape height, then skewX
                    // and skewY, each followed by its compensating translation.
                    return new List<FilterTransform>
                    {
                        new TranslateTransform(0, -properties.StrokeWidth.Value),
                        new TranslateTransform(offsets.offsetX, offsets.offsetY),

                        new TranslateTransform(ScaleFromCenter(properties.ShapeWidth, properties.ScaleX),
                            ScaleFromCenter(2f * properties.ShapeHeight, properties.ScaleY)),
                        new ScaleTransform(properties.ScaleX, properties.ScaleY),

                        new SkewXTransform(skewX),
                        BuildSkewXTranslationTransform(properties.ShapeHeight, skewX),

                        new SkewYTransform(skewY),
                        BuildSkewYTranslationTransform(properties.ShapeWidth, skewY)
                    };
            }

            // Inner shadows, and any type without a case above, get no transforms.
            return null;
        }

        /// <summary>
        /// Converts a polar offset to x/y. For example, angle 90 and distance 10 give roughly (0,
        /// 10). Angle 0 gives (10, 0).
        /// </summary>
        private static (double offsetX, double offsetY) OffsetsFromAngle(double angle, double distance)
        {
            var radians = ImagingHelper.Degree2Radian(angle);
            var offsetX = distance * Math.Cos(radians);
            var offsetY = distance * Math.Sin(radians);
            return (offsetX, offsetY);
        }

        /// <summary>
        /// Offset that keeps a dimension centred when scaled. For example, dimension 100 and scale
        /// 0.8 give (1 − 0.8) × 100 / 2 = 10.
        /// </summary>
        private static double ScaleFromCenter(double dimension, double scale)
        {
            return (1 - scale) * dimension / 2;
        }

        /// <summary>
        /// Moves x by −(shapeHeight × tan skew), which is the horizontal shift a skewX of that
        /// angle produces at a height of shapeHeight. For example, height 50 and 45° give −50.
        /// </summary>
        private static FilterTransform BuildSkewXTranslationTransform(double shapeHeight, double skewXDegrees)
        {
            return new TranslateTransform(-(shapeHeight * Math.Tan(ImagingHelper.Degree2Radian(skewXDegrees))), 0f);
        }

        /// <summary>
        /// Same idea as the skewX helper on the other axis: width 40 and 45° give a y shift of −40.
        /// </summary>
        private static FilterTransform BuildSkewYTranslationTransform(double shapeWidth, double skewYDegrees)
        {
            var offsetY = -(shapeWidth * Math.Tan(ImagingHelper.Degree2Radian(skewYDegrees)));
            return new TranslateTransform(0, offsetY);
        }
    }
}
