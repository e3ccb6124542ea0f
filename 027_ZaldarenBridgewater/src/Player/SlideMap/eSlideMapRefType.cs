/*
 * Slide map reference kinds slide, slidedraw and slidebank, numbered 0 to 2.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.SlideMap
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eSlideMapRefType
    {
        [XmlEnum(Name = "slide")]
        slide,
        [XmlEnum(Name = "slidedraw")]
        slidedraw,
        /// <summary>
        /// Casting slidebank (2) to eSlideMapLinkType gives action.
        /// </summary>
        [XmlEnum(Name = "slidebank")]
        slidebank
    }
}
