/*
 * Turns a SetGradientLineStyle into stroke attributes. A StartGradientFillJsonCommand of type
 * Stroke builds the gradient, and its Fill becomes the Stroke value. That gradient command is kept
 * so its definitions are passed on through GetDefinitions. The class also serves as
 * IJsonStrokeWidthProvider, which CreateReflectionJsonCommand uses to offset a reflection by the
 * stroke width. DrawLineJsonCommand checks whether this type is present to decide on nudging
 * straight lines.
 */
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    [JsonNodeType(
            AlwaysSerialize = true
        )]
    internal sealed class SetGradientLineStyleJsonCommand : IJsonDefinitionProvider, IJsonCommand, IJsonStrokeWidthProvider
    {
        private readonly IJsonDefinitionProvider jsonDefinitions;

        public string Stroke { get; }

        /// <summary>
        /// Include writes stroke-opacity even when the value is null, instead of leaving the key
        /// out.
        /// </summary>
        [JsonProperty(
                PropertyName = "stroke-opacity",
                NullValueHandling = NullValueHandling.Include
            )]
        public string Opacity { get; }

        [JsonProperty(PropertyName = "stroke-linecap")]
        [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
        public Player.Objects.Data.eLineCapType StrokeLineCap { get; }

        [JsonProperty(PropertyName = "stroke-linejoin")]
        [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
        public Player.Objects.Data.eLineJoinType StrokeLineJoin { get; }

        [JsonProperty(PropertyName = "stroke-width")]
        public int StrokeWidth { get; }

        public SetGradientLineStyleJsonCommand(SetGradientLineStyle setGradientLineStyle, Func<Type, object> additionalPropRetrievalFunc)
        {
            var startGradientFillCommand = new StartGradientFillJsonCommand(setGradientLineStyle, GradientFillType.Stroke, additionalPropRetrievalFunc);

            Stroke = startGradientFillCommand.Fill;
            StrokeLineCap = setGradientLineStyle.CapType;
            StrokeLineJoin = setGradientLineStyle.JoinType;
            StrokeWidth = setGradientLineStyle.LineWidth;

            // Kept so GetDefinitions can hand back the gradient definitions that the Stroke value
            // refers to.
            this.jsonDefinitions = startGradientFillCommand;
        }

        public int GetStrokeWidth() => StrokeWidth;

        IEnumerable<IJsonCommand> IJsonDefinitionProvider.GetDefinitions() => jsonDefinitions.GetDefinitions();
    }
}
