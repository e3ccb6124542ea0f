/*
 * Names the four corners and the center of an object, serialized as lowercase text.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eObjectCorner
    {    
        [XmlEnum("topleft")]
        TopLeft,
        [XmlEnum("topright")]
        TopRight,
        [XmlEnum("bottomleft")]
        BottomLeft,
        [XmlEnum("bottomright")]
        BottomRight,
        /// <summary>
        /// Center is 4; the default is TopLeft (0).
        /// </summary>
        [XmlEnum("center")]
        Center
    }
}
