/*
 * Link target kinds serialised as lowercase "slide" or "action"; Slide is 0 and the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eLinkType
    {
        [System.Xml.Serialization.XmlEnum("slide")]
        Slide,

        [System.Xml.Serialization.XmlEnum("action")]
        Action
    }
}
