/*
 * Slide map link kinds slide, slidedraw and action, numbered 0 to 2.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.SlideMap
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eSlideMapLinkType
    {
        [XmlEnum(Name = "slide")]
        slide,
        [XmlEnum(Name = "slidedraw")]
        slidedraw,
        /// <summary>
        /// action is 2, the same number as slidebank in eSlideMapRefType.
        /// </summary>
        [XmlEnum(Name = "action")]
        action
    }
}
