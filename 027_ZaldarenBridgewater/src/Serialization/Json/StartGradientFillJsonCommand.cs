/*
 * Turns a gradient fill command into a fill url. The constructor copies the stops and computes
 * transforms from the fill and the current shape, which it fetches through the callback. It then
 * builds linear or radial definitions and points Fill at their id. The transforms describe the
 * gradient box relative to the shape bounds. When the fill's data matches those bounds, they
 * reduce to a centre rotation. The definitions are exposed only through the explicit
 * GetDefinitions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    [JsonNodeType(AlwaysSerialize = true)]
    internal sealed class StartGradientFillJsonCommand : IJsonStartFillCommand, IJsonDefinitionProvider
    {
        /// <summary>
        /// Set once in the constructor and returned by GetDefinitions, so Fill's url names the node
        /// that is emitted.
        /// </summary>
        private readonly GradientFillDefinitionsBase definitions;

        public StartGradientFillJsonCommand(StartGradientFill startGradientFill, GradientFillType gradientFillType,
            Func<Type, object> additionalPropRetrievalFunc)
        {
            var stops = startGradientFill.Stops.ToList();
            var transforms = ComputeTransforms(startGradientFill, additionalPropRetrievalFunc);
            // Any gradient type other than linear or radial throws, so the command is never built
            // for it.
            switch (startGradientFill.GradientType)
            {
                case eGradientType.linear:
                    definitions = new LinearGradientDefinitions(stops, transforms, gradientFillType);
                    break;
                case eGradientType.radial:
                    definitions = new RadialGradientDefinitions(stops, transforms, gradientFillType);
                    break;
                default:
                    throw new NotImplementedException(startGradientFill.GradientType.ToHumanReadableString() +
                                                      " not supported");
            }

            Fill = JsonSerializationIdHelper.CreateUrlFromId(definitions.Id);
        }

        /// <summary>
        /// Returns null for a missing fill or a zero width or height, which would otherwise divide
        /// by zero in the ratio.
        /// </summary>
        private static RotateTransform BuildCenterRotationTransform(StartGradientFill gradientFill)
        {
            if (gradientFill == null || gradientFill.Width == 0 || gradientFill.Height == 0)
            {
                return null;
            }

            // H × ratio / H reduces to ratio, so the angle is atan(tan(rotation) × H / W). For
            // example, rotation 45°, W 200 and H 100 give atan(0.5) ≈ 26.57°.
            double gradientRatio = (double) gradientFill.Height / (double) gradientFill.Width;
            var radians = Math.Atan(
                Math.Tan(ImagingHelper.Degree2Radian(gradientFill.Rotation)) *
                gradientFill.Height * gradientRatio / gradientFill.Height);

            // atan only returns angles between −90° and 90°, so rotations in (90°, 270°] get π
            // added. For example, 135° with a square fill gives atan(−1) = −45°, plus 180° = 135°.
            if (gradientFill.Rotation > 90f && gradientFill.Rotation <= 270f)
            {
                radians += Math.PI;
            }

            // Reduces only results above 2π; negative results are left as they are.
            while (radians > 2 * Math.PI)
            {
                radians -= 2 * Math.PI;
            }

            // Rotates about (0.5, 0.5), the centre of the gradient's unit box.
            return new RotateTransform(ImagingHelper.Radian2Degree(radians), 0.5, 0.5);
        }

        private static IEnumerable<FilterTransform> ComputeTransforms(StartGradientFill gradientFill,
            Func<Type, object> additionalPropRetrievalFunc)
        {
            var shapeBounds = RectangleF.Empty;
            // If the callback returns no shape command, shapeBounds stays empty and the fill
            // values are used unscaled.
            if (additionalPropRetrievalFunc.Invoke(typeof(IJsonCreateShapeCommand)) is IJsonCreateShapeCommand shape)
            {
                shapeBounds = ImagingHelper.NormalizeRectangle(shape.GetBounds());
                // When the fill's data matches the shape bounds, only the centre rotation is kept,
                // or none if it is null.
                if (GradientDataIsEqual(gradientFill, shapeBounds))
                {
                    var transform = BuildCenterRotationTransform(gradientFill);
                    if (transform == null)
                    {
                        return Enumerable.Empty<FilterTransform>();
                    }

                    return new List<FilterTransform> {transform};
                }
            }


            // At least 1, so a missing or tiny shape cannot cause a division by zero.
            float normalizedWidth = Math.Max(1f, shapeBounds.Width);
            float normalizedHeight = Math.Max(1f, shapeBounds.Height);

            // Example: bounds (0, 0, 200, 100) and a fill at X 50, Y 0, W 100, H 100 give
            // translate(0.25, 0) and then scale(0.5, 1).
            var transforms = new List<FilterTransform>
            {
                new PreciseTranslateTransform(
                    gradientFill.X / normalizedWidth,
                    gradientFill.Y / normalizedHeight),
                new PreciseScaleTransform(
                    gradientFill.Width / normalizedWidth,
                    gradientFill.Height / normalizedHeight)
            };

            var rotationTransform = BuildCenterRotationTransform(gradientFill);
            if (rotationTransform != null)
            {
                transforms.Add(rotationTransform);
            }

            // Inserted at index 1, so the shape's origin shift comes right after the fill
            // translate and before the scale. For example, X 20 with width 200 gives −0.1.
            if (shapeBounds.X != 0 || shapeBounds.Y != 0)
            {
                transforms.Insert(1, new PreciseTranslateTransform(-shapeBounds.X / normalizedWidth,
                    -shapeBounds.Y / normalizedHeight));
            }

            return transforms;
        }

        /// <summary>
        /// Compares Right and Bottom with the fill's Width and Height, using exact float equality.
        /// </summary>
        private static bool GradientDataIsEqual(StartGradientFill gradientFill, RectangleF shapeBounds)
        {
            return shapeBounds.X == gradientFill.X && shapeBounds.Y == gradientFill.Y &&
                   shapeBounds.Right == gradientFill.Width && shapeBounds.Bottom == gradientFill.Height;
        }

        /// <summary>
        /// Explicit, so the definitions are reachable only through the IJsonDefinitionProvider
        /// interface.
        /// </summary>
        IEnumerable<IJsonCommand> IJsonDefinitionProvider.GetDefinitions()
        {
            return new[] {definitions};
        }

        public string Fill { get; }
    }
}
