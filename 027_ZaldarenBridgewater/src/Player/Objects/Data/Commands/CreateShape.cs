using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     CreateShape
    /// </summary>
    [JsonConverter(typeof(CreateShapeJsonConverter))]
    public class CreateShape : VectorCommand, IJsonCommand
    {
        /// <summary>
        /// Scale is only written to JSON when it differs from this value.
        /// </summary>
        private const float DefaultScale = 1f;

        private const string CommandId = "0";

        /// <summary>
        ///     Gets or sets a value indicating whether [hot area].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [hot area]; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute("hot")]
        public bool HotArea
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the scale.
        /// </summary>
        /// <value>
        ///     The scale.
        /// </value>
        [XmlAttribute("scale")]
        public float Scale
        {
            get;
            set;
        } = 1f;

        /// <summary>
        /// The comparison is exact, so any difference from 1, however small, causes the scale to be
        /// serialized.
        /// </summary>
        public bool ShouldSerializeScale() => Math.Abs(this.Scale - DefaultScale) > 0;

        /// <summary>
        /// Writes the command in the format used in the standard vector drawing format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the hot-area flag is written here; Scale appears only in the JSON output.
            return CommandId
                + (this.HotArea ? "1" : "0");
        }

        private sealed class CreateShapeJsonConverter : JsonConverter<CreateShape>
        {
            public override void WriteJson(
                JsonWriter writer,
                CreateShape? value,
                JsonSerializer serializer)
            {
                // When Scale is 1 nothing at all is written, so the caller must cope with an empty
                // token.
                if (value!.ShouldSerializeScale())
                {
                    var jObject = new JObject
                    {
                        new JProperty(
                            "transform",
                            new JArray
                            {
                                JObject.FromObject(new ScaleTransform(value.Scale), serializer),
                            }),
                    };

                    jObject.WriteTo(writer);
                }
            }

            /// <summary>
            /// The converter only writes; deserializing a CreateShape always throws.
            /// </summary>
            public override CreateShape ReadJson(
                JsonReader reader,
                Type objectType,
                CreateShape? existingValue,
                bool hasExistingValue,
                JsonSerializer serializer)
                => throw new NotSupportedException();
        }
    }
}
