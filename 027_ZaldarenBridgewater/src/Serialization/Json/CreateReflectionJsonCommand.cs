/*
 * Builds the reflection of a shape as a node that points to the shape by id, mirrors it and moves
 * it down, and fades it out through a gradient mask. The constructor looks up the current shape's
 * ShapeReferenceContainer through the passed function. It then builds a linear gradient definition
 * and a mask whose one rectangle is filled with that gradient's url. The gradient must exist
 * before the mask, and the mask before MaskReference, because each takes the other's Id. Both
 * definitions are kept so that a definitions section can collect them through GetDefinitions,
 * while this command carries only the shape href, the mask url and the transforms.
 */
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    [JsonNodeType(NodeType = NodeType.Use, UniqueElement = true)]
    internal sealed class CreateReflectionJsonCommand : IJsonCommandWithShadow, IJsonDefinitionProvider
    {
        /// <summary>
        /// Mask node whose only child is one rectangle painted with the reflection gradient, so the
        /// gradient's opacity decides how much of the reflected shape shows.
        /// </summary>
        [JsonNodeType(NodeType = NodeType.Mask, UniqueElement = true)]
        private sealed class ReflectionMaskDefinition : IJsonCommand
        {
            /// <summary>
            /// With objectBoundingBox units, X, Y, Width and Height are fractions of the masked
            /// shape's bounds: -0.1 plus 1.2 spans from -0.1 to 1.1, a tenth past each edge.
            /// </summary>
            [JsonNodeType(NodeType = NodeType.Rectangle)]
            private sealed class ReflectionMaskRectangle : IJsonCommand
            {
                public float Width { get; set; }
                public float Height { get; set; }
                public string Id { get; set; }
                public string Fill { get; set; }
                public float X { get; set; }
                public float Y { get; set; }
            }

            private readonly ReflectionMaskRectangle reflectionMaskRectangle;

            public string Id { get; }

            /// <summary>
            /// Builds a new one-element array on each read; the rectangle itself is shared.
            /// </summary>
            public IEnumerable<IJsonCommand> Children => new [] { reflectionMaskRectangle };

            public string MaskContentUnits => "objectBoundingBox";

            public ReflectionMaskDefinition(string id, string fill)
            {
                reflectionMaskRectangle = new ReflectionMaskRectangle
                {
                    X = -0.1f,
                    Y = -0.1f,
                    Id = JsonSerializationIdHelper.GenerateIdFromNodeType(NodeType.Rectangle),
                    Fill = fill,
                    Width = 1.2f,
                    Height = 1.2f
                };

                Id = id;
            }
        }

        [JsonProperty(PropertyName = "transform")]
        public List<FilterTransform> Transforms { get; }

        [JsonProperty(PropertyName = "xlink:href")]
        public string ShapeReference { get; }

        [JsonProperty(PropertyName = "mask")]
        public string MaskReference { get; }

        /// <summary>
        /// Always Reflection, written as the enum member's name by StringEnumConverter.
        /// </summary>
        [JsonProperty(PropertyName = "data-adornment-type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public GaussianBlurShadowType ShadowType => GaussianBlurShadowType.Reflection;

        /// <summary>
        /// Constant and left out of the JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsShapeShadow => false;

        /// <summary>
        /// Holds the gradient first and the mask second, in the order they were built.
        /// </summary>
        private readonly IJsonCommand[] definitions;

        public CreateReflectionJsonCommand(CreateReflection createReflection, Func<Type, object> additionalPropRetrievalFunc)
        {
            // The lookup is keyed by type, and the result is cast with as.
            var shapeReferenceContainer = additionalPropRetrievalFunc(typeof(ShapeReferenceContainer)) as ShapeReferenceContainer;
            var reflectionGradientDefinition = new LinearGradientDefinitions(
                ComputeGradientStops(createReflection),
                ComputeGradientTransforms(),
                GradientFillType.Mask,
                shapeReferenceContainer)
            {
                IsReflectionGradient = true
            };
            // The mask id comes from the shape id, so ShapeId "s1" gives "mask-s1".
            var reflectionMaskDefinition = new ReflectionMaskDefinition(
                $"mask-{shapeReferenceContainer.ShapeId}",
                JsonSerializationIdHelper.CreateUrlFromId(reflectionGradientDefinition.Id));

            definitions = new IJsonCommand[]
            {
                reflectionGradientDefinition,
                reflectionMaskDefinition
            };
            Transforms = ComputeReflectionTransforms(createReflection, additionalPropRetrievalFunc);
            ShapeReference = $"#{shapeReferenceContainer.ShapeId}";
            MaskReference = JsonSerializationIdHelper.CreateUrlFromId(reflectionMaskDefinition.Id);
        }

        /// <summary>
        /// Builds three white stops in this order: one from StopB, a ReflectionFillStop from
        /// Percent, and one from StopA. StopA and StopB are subtracted from 255 and Percent from
        /// 100. For example, StopB 0, Percent 30 and StopA 55 give stops 255, 70 and 200.
        /// </summary>
        private static IEnumerable<GradientFillStop> ComputeGradientStops(CreateReflection createReflection)
        {
            Func<int, int> toOpacitySpace = value => 255 - value;
            Func<int, int> percentToOpacitySpace = value => 100 - value;

            return new List<GradientFillStop>
            {
                new GradientFillStop
                {
                    Alpha = createReflection.AlphaB,
                    Color = 0xffffff,
                    Stop = toOpacitySpace.Invoke(createReflection.StopB)
                },
                new ReflectionFillStop
                {
                    Alpha = createReflection.AlphaB,
                    Color = 0xffffff,
                    Stop = percentToOpacitySpace.Invoke(createReflection.Percent)
                },
                new GradientFillStop
                {
                    Alpha = createReflection.AlphaA,
                    Color = 0xffffff,
                    Stop = toOpacitySpace.Invoke(createReflection.StopA)
                }
            };
        }

        /// <summary>
        /// The mask gradient gets one RotateTransform built with 90, 0.5 and 0.5.
        /// </summary>
        private static List<FilterTransform> ComputeGradientTransforms()
        {
            return new List<FilterTransform>
            {
                new RotateTransform(90, 0.5d, 0.5d)
            };
        }

        /// <summary>
        /// Read as an SVG transform list, the last entry applies first. Each y is flipped, moved
        /// down by twice the shape height, then by stroke width plus Distance. With ShapeHeight 50,
        /// Distance 4 and stroke 2, y 0 maps to 106 and y 50 maps to 56, so the mirror image starts
        /// 6 units below a shape spanning 0 to 50.
        /// </summary>
        private static List<FilterTransform> ComputeReflectionTransforms(CreateReflection createReflection, Func<Type, object> additionalPropRetrievalFunc)
        {
            // With no stroke width provider the lookup gives null, and the null-conditional call
            // with ?? makes the width 0.
            var strokeWidth = (additionalPropRetrievalFunc(typeof(IJsonStrokeWidthProvider)) as IJsonStrokeWidthProvider)?.GetStrokeWidth() ?? 0;

            return new List<FilterTransform>
            {
                new TranslateTransform(0, strokeWidth + createReflection.Distance),
                new TranslateTransform(0, 2 * createReflection.ShapeHeight),
                new ScaleTransform(1, -1)
            };
        }

        /// <summary>
        /// Hands out the gradient and mask definitions built in the constructor.
        /// </summary>
        IEnumerable<IJsonCommand> IJsonDefinitionProvider.GetDefinitions() => definitions;
    }
}
