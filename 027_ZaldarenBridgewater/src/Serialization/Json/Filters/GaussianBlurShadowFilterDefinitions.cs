/*
 * Builds the filter node that a shadow use node references. The constructor generates an id and
 * picks the inner or the outer primitive chain. It then sets a filter region in user space that is
 * enlarged around the shape by the blur. The static helpers supply the flood colour, flood opacity
 * and blur deviation that both chains share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;


using Zaldaren.Drawing;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.Filter)]
    internal sealed class GaussianBlurShadowFilterDefinitions : IJsonCommand
    {
        /// <summary>
        /// The region extends 2.25 blur units past the shape on each side. The doubled value covers
        /// both sides of the width and height.
        /// </summary>
        private const float BlurMultiplier = 2.25f;
        private const float DoubleBlurMultiplier = BlurMultiplier * 2;
        private const float GaussianMultiplier = 0.35f;
        private const float PerspectiveGaussianMultiplier = 1f;

        public GaussianBlurShadowFilterDefinitions(GaussianBlurShadowProperties properties)
        {
            Id = JsonSerializationIdHelper.GenerateIdFromObjectNodeType(this);
            // Only Inner uses the inner chain. Outer and Perspective both use the outer chain.
            Children = properties.ShadowType == GaussianBlurShadowType.Inner
                ? CreateInnerShadow(properties)
                : CreateOuterShadow(properties);

            // Example: ShapeX 10, ShapeWidth 100 and BlurX 4 give X = 10 − 9 = 1 and Width = 100 +
            // 18 = 118. That is a 9-unit margin on each side.
            X = properties.ShapeX - (properties.BlurX * BlurMultiplier);
            Y = properties.ShapeY - (properties.BlurY * BlurMultiplier);

            Width = properties.ShapeWidth + (properties.BlurX * DoubleBlurMultiplier);
            Height = properties.ShapeHeight + (properties.BlurY * DoubleBlurMultiplier);
        }

        public string Id { get; }
        public IEnumerable<IJsonCommand> Children { get; }
        /// <summary>
        /// Fixed to userSpaceOnUse, so X, Y, Width and Height are in the same coordinates as the
        /// ShapeX and ShapeWidth values they are derived from.
        /// </summary>
        public string FilterUnits { get; } = "userSpaceOnUse";

        // Sizes:
        public float X { get; }
        public float Y { get; }
        public float Width { get; }
        public float Height { get; }

        /// <summary>
        /// With K2 = −1 and K3 = 1, the arithmetic composite gives SourceAlpha minus the blurred,
        /// offset input, named shadowDiff. The flood is then clipped to shadowDiff and drawn under
        /// the SourceGraphic.
        /// </summary>
        private static IEnumerable<IJsonCommand> CreateInnerShadow(GaussianBlurShadowProperties properties)
        {
            // Order is important!  Filters will be applied in the order supplied!
            return new IJsonCommand[]
            {
                // Select the inside borders of the path
                new GaussianBlurFilterPrimitive
                {
                    // No input is named, so this blur works on the filter's default input.
                    StdDeviation = ComputeStandardDeviation(properties)
                },
                new OffsetFilterPrimitive(),
                new CompositeFilterPrimitive
                {
                    In2 = "SourceAlpha",
                    Result = "shadowDiff",
                    Operator = "arithmetic",
                    K2 = -1,
                    K3 = 1
                },
                new FloodFilterPrimitive
                {
                    FloodColor = RemoveAlpaFromColor(properties.Color),
                    FloodOpacity = CreateFloodOpacity(properties)
                },
                new CompositeFilterPrimitive {In2 = "shadowDiff", Operator = "in"},
                new CompositeFilterPrimitive {In2 = "SourceGraphic", Operator = "over"}
            };
        }

        /// <summary>
        /// The flood writes floodOut, and the blur of SourceAlpha writes gaussOut. The final
        /// composite keeps the flood colour only where the blurred alpha is present.
        /// </summary>
        private static IEnumerable<IJsonCommand> CreateOuterShadow(GaussianBlurShadowProperties properties)
        {
            // Order is important!  Filters will be applied in the order supplied!
            return new IJsonCommand[]
            {
                new FloodFilterPrimitive
                {
                    FloodColor = RemoveAlpaFromColor(properties.Color),
                    FloodOpacity = CreateFloodOpacity(properties)
                },
                new GaussianBlurFilterPrimitive
                {
                    Result = "gaussOut",
                    In = "SourceAlpha",
                    StdDeviation = ComputeStandardDeviation(properties)
                },
                new CompositeFilterPrimitive {In = "floodOut", In2 = "gaussOut", Operator = "in"}
            };
        }

        /// <summary>
        /// Example: Alpha 40 and Strength 3 give 120, which is capped to 100. Alpha 20 and Strength
        /// 2 give 40.
        /// </summary>
        private static int CreateFloodOpacity(GaussianBlurShadowProperties properties)
        {
            return Math.Min(100, properties.Alpha * properties.Strength);
        }

        /// <summary>
        /// Perspective blurs use the full blur value, and other types use 0.35 of it. For example,
        /// BlurX 10 gives a deviation of 10 or 3.5.
        /// </summary>
        private static List<float> ComputeStandardDeviation(GaussianBlurShadowProperties properties)
        {
            var gaussianMultipier = properties.ShadowType == GaussianBlurShadowType.Perspective
                ? PerspectiveGaussianMultiplier
                : GaussianMultiplier;
            return new List<float> {properties.BlurX * gaussianMultipier, properties.BlurY * gaussianMultipier};
        }

        /// <summary>
        /// The packed ARGB value goes through Color.FromArgb and ToRgb. Opacity is written
        /// separately through FloodOpacity.
        /// </summary>
        private static int RemoveAlpaFromColor(int value)
        {
            return Color.FromArgb(value).ToRgb();
        }
    }
}
