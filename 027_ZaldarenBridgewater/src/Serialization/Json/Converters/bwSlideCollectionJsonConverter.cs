/*
 * Writes a slide collection as a JSON array, reading throws, and subclasses reuse TransformSlides
 * to shape the output. Each slide token comes from the item converter when one has been set,
 * otherwise from the serializer. Listed audio/visual properties are then moved off the slide into
 * a new base layer inserted first in its "slideLayers" array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{

    public class bwSlideCollectionJsonConverter : JsonConverter, IJsonArrayConverter
    {
        private const string IsBaseLayerPropertyName = "isBaseLayer";
        private const string ResumePropertyName = "resume";

        /// <summary>
        /// Matched against slide property names case-insensitively; any match is removed from the
        /// slide and moved into the generated layer.
        /// </summary>
        private static readonly string[] AudioVisualPropertyNames = new string[]
        {
            "audiolib",
            "enableSeek",
            "enableReplay",
            "timeline",
            "timelineL10nRef",
            "objects",
            "startTime",
            "elapsedTimeMode",
            "animations",
            "useHandCursor"
        };

        /// <summary>
        /// Stays null until SetItemConverter is called, and then applies to every later write
        /// through this instance.
        /// </summary>
        private IJsonObjectConverter itemConverter;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            TransformSlides(value, serializer).WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            // Accepts any type assignable to IEnumerable<bwSlide>, such as List<bwSlide> or
            // bwSlide[].
            return typeof(IEnumerable<bwSlide>).IsAssignableFrom(objectType);
        }

        public void SetItemConverter(IJsonObjectConverter converter)
        {
            itemConverter = converter;
        }

        protected JArray TransformSlides(object value, JsonSerializer serializer)
        {
            var collection = (IEnumerable<bwSlide>)value;
            var result = new JArray();
            foreach (var slide in collection)
            {
                var slideToken = itemConverter?.CreateObject(slide, serializer) ?? JToken.FromObject(slide, serializer);
                TransformSlide(slideToken, serializer);
                result.Add(slideToken);
            }

            return result;
        }

        private void TransformSlide(JToken slideToken, JsonSerializer serializer)
        {
            PromoteAudioAndVisualDataToLayer(slideToken, serializer);
        }

        private void PromoteAudioAndVisualDataToLayer(JToken slideToken, JsonSerializer serializer)
        {
            // Join keeps the order of the outer name list, so the layer's properties follow
            // AudioVisualPropertyNames, not the slide's own property order.
            var foundProperties = AudioVisualPropertyNames.Join(
                    slideToken.Children<JProperty>(),
                    propName => propName,
                    jProperty => jProperty.Name,
                    (propName, jProperty) => jProperty,
                    StringComparer.OrdinalIgnoreCase)
                .ToList();

            // A slide holding none of the listed properties gets no layer, and its slideLayers is
            // left as it was.
            if (!foundProperties.Any())
                return;

            // When "slideLayers" is absent, an empty array is created and attached to the slide,
            // so the later Insert has a target.
            var slideLayers = (JArray)slideToken["slideLayers"] ?? (JArray)(slideToken["slideLayers"] = new JArray());

            var layer = new JObject();

            foreach (var foundProperty in foundProperties)
            {
                // Detaching first moves the property; Json.NET copies a token that already has a
                // parent, so without this the slide would keep its own copy.
                foundProperty.Remove();

                layer.Add(foundProperty);
            }

            // OK, building a default layer here is a bit awkward but who doesn't love JToken.FromObject?
            // It's easier than doing this:
            // https://stackoverflow.com/questions/17220390/json-net-how-to-build-a-jobject-dynamically-from-json-string
            layer.Add(ResumePropertyName, JToken.FromObject(slideToken[ResumePropertyName], serializer));
            // The "kind" and "isBaseLayer" entries mark this generated layer as the slide's base
            // layer.
            layer.Add("kind", JToken.FromObject("slidelayer", serializer));
            layer.Add(IsBaseLayerPropertyName, JToken.FromObject(true, serializer));
            
            // Inserting at index 0 places the base layer ahead of any layers the slide already
            // had.
            slideLayers.Insert(0, layer);
        }
    }
}
