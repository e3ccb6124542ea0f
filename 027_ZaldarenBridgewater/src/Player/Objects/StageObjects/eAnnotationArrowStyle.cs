/*
 * Lists annotation arrow styles, none through arrowround, each written in XML under its member
 * name.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Bridgewater.Player.Animations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eAnnotationArrowStyle
    {
        /// <summary>
        /// none is 0 and the default, and the four arrow members follow at 3 to 6.
        /// </summary>
        [XmlEnum(Name = "none")]
        none,
        [XmlEnum(Name = "check")]
        check,
        [XmlEnum(Name = "cross")]
        cross,
        [XmlEnum(Name = "arrowsquare")]
        arrowsquare,
        [XmlEnum(Name = "arrowv")]
        arrowv,
        [XmlEnum(Name = "arrowtriangle")]
        arrowtriangle,
        [XmlEnum(Name = "arrowround")]
        arrowround
    }
}
