/*
 * Writes the single transformed slide as a bare object instead of an array; Single throws when the
 * collection holds zero or several slides.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    public sealed class bwSingleSlideColletionJsonConverter : bwSlideCollectionJsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            TransformSlides(value, serializer).Single().WriteTo(writer);
        }
    }
}
