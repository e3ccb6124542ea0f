/*
 * Describes a text placement by reference: an Id, a position, a rotation and a shadow flag.
 * ToString packs these into a compact string led by "4". The nested converter writes the same data
 * as a JSON "use" node that points at the text by Id and carries the rotation as a transform. The
 * converter only writes; reading such JSON throws.
 */
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;
namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     AddText
    /// </summary>
    [JsonConverter(typeof(AddTextJsonConverter))]
    [JsonNodeType(UniqueElement = true)]
    public class AddText : VectorCommand, IJsonCommand
    {
        private const string CommandId = "4";

        [XmlAttribute("id")]
        public string Id
        {
            get;
            set;
        }

        [XmlAttribute("xpos")]
        public float XPos
        {
            get;
            set;
        }

        [XmlAttribute("ypos")]
        public float YPos
        {
            get;
            set;
        }

        [XmlAttribute("rot")]
        public float Rotation
        {
            get;
            set;
        }

        [XmlAttribute("shadow")]
        public bool Shadow
        {
            get;
            set;
        }

        /// <summary>
        /// Write the command out the compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Fields follow in a fixed order with no separators: Id as is, then X, Y and rotation
            // each through FBase10toN with 2, then "1" or "0" for the shadow.
            return CommandId
                + Id
                + FBase10toN(XPos, 2)
                + FBase10toN(YPos, 2)
                + FBase10toN(Rotation, 2)
                + (Shadow ? "1" : "0");
        }

        private sealed class AddTextJsonConverter : JsonConverter<AddText>
        {
            public override void WriteJson(
                JsonWriter writer,
                AddText value,
                JsonSerializer serializer)
            {
                // Rotation is written twice: as a RotateTransform here and as the plain
                // data-rotation value below.
                var transforms = new JArray
                {
                    JToken.FromObject(new RotateTransform(value.Rotation), serializer),
                };

                // The node's own id comes from JsonSerializationIdHelper for the Text node type;
                // the command's Id goes only into data-reference-id.
                var pathDataNode = new JObject
                {
                    new JProperty("nodeType", "use"),
                    new JProperty("transform", transforms),
                    new JProperty("id", JsonSerializationIdHelper.GenerateIdFromNodeType(NodeType.Text)),
                    new JProperty("data-reference-type", "text"),
                    new JProperty("data-reference-id", value.Id),
                    new JProperty("data-shadow", value.Shadow),
                    new JProperty("data-rotation", value.Rotation),
                    new JProperty("x", value.XPos),
                    new JProperty("y", value.YPos),
                };

                pathDataNode.WriteTo(writer, new NumericValueConverter());
            }

            /// <summary>
            /// Reading is not supported, so JSON produced by WriteJson cannot be turned back into
            /// an AddText.
            /// </summary>
            public override AddText ReadJson(
                JsonReader reader,
                Type objectType,
                AddText existingValue,
                bool hasExistingValue,
                JsonSerializer serializer)
                => throw new NotSupportedException();
        }
    }
}
